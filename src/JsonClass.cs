/*
 * Serializable containers that wrap arrays or lists of item, prop, eye, outer and color data, so
 * each set can be handled as a single object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Items
{
    public FirItem[] FirItems;
}

[Serializable]
public class JsonPropData
{
	public List<PropData> PropDataList = new List<PropData>();
	public List<EyeData> EyeDataList = new List<EyeData>();
	public List<OuterData> OuterDataList = new List<OuterData>();
}
[Serializable]
public class Lumps
{
    public List<ColorRes> LumpList = new List<ColorRes>();
}

/*
 * List of item packs, which starts empty rather than null.
 */
using System.Collections.Generic;

public class PropPacks
{
    public List<PropPack> PropPackList = new List<PropPack>();
}

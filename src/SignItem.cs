using System.Collections.Generic;
using UnityEngine;

// 单项签到数据结构
public class SignItem
{
    public string Id; // 完成任务标志
    public string Name; // 签到道具名称
    public int Value; // 奖励金币量
    public ESignItemCategory Category; // 类别
    public int Round; // 签到循环周期 limit
}

public class SignItems
{
    /// <summary>
    /// 读取的是 SignItem 的json 字符串
    /// </summary>
    public List<SignItem> SignItemList = new List<SignItem>();
}

public class SignSysServer
{
    public List<SignItem> SignItemList = new List<SignItem>();
}

public class SignItemInfo : MonoBehaviour
{
    public SignItem Info;
}

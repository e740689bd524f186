using UnityEngine;

/// <summary>
/// Prop table keyed by row id.
/// </summary>
public class PropTypeData : IData<PropTypeData>
{
	public PropTypeData()
	{
		InitData("PropTypeData");
	}

    /// <summary>
    /// 得到道具名
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
	public string GetName(int Id)
	{
        return GetProperty("Name", Id);
	}

    /// <summary>
    /// 得到道具类型
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public PropType GetPropType(int Id)
    {
        // The Type cell must name a PropType member or hold a number, or Enum.Parse throws.
        return (PropType)System.Enum.Parse(typeof(PropType), GetProperty("Type", Id));
    }

    /// <summary>
    /// 得到道具图标名
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public string GetPropIconName(int Id)
    {
        return GetProperty("IconName", Id);
    }
}

/// <summary>
/// StraightRoad is 0 and therefore the default road type.
/// </summary>
public enum RoadType
{
    /// <summary> 直线道路 </summary>
    StraightRoad,
    /// <summary> 单车道 </summary>
    SingleLaneRoad,
}

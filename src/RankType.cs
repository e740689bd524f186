public enum RankType
{
    /// <summary>
    /// Hight is 0, so it is the default rank type.
    /// </summary>
    Hight,//最高分
    Season,//赛季分
}

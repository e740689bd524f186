/// <summary>
/// City to City5 are 0 to 4 and backgrounds 100 to 104. default(SceneType) is City, not Null
/// (1000).
/// </summary>
public enum SceneType
{
    /// <summary> 城市第一版 </summary>
    City,
    /// <summary> 城市第二版 </summary>
    City2,
    /// <summary> 城市第三版 </summary>
    City3,
    /// <summary> 城市第四版 </summary> 
    City4,
    /// <summary> 城市第五版 </summary>
    City5,

    /// <summary> 城市背景1 </summary>
    CityBG1 = 100,
    /// <summary> 城市背景2 </summary>
    CityBG2 = 101,
    /// <summary> 城市背景3 </summary>
    CityBG3 = 102,
    /// <summary> 城市背景4 </summary>
    CityBG4 = 103,
    /// <summary> 城市背景5 </summary>
    CityBG5 = 104,

    Null = 1000,
    Normal = 10000,
}

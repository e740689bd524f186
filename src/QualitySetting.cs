using UnityEngine;

public class QualitySetting : SingletonBase<QualitySetting>
{
    private DeviceQualityLevel curDeviceQualityLevel = DeviceQualityLevel.Null;

    public DeviceQualityLevel CurDeviceQualityLevel
    {
        get { return curDeviceQualityLevel; }
        set { curDeviceQualityLevel = value; }
    }

    public bool IsHighQuality
    {
        get { return curDeviceQualityLevel == DeviceQualityLevel.High; }
    }

    public bool IsLowQuality
    {
        get { return curDeviceQualityLevel == DeviceQualityLevel.Low; }
    }

    /// <summary>
    /// The level the player chose wins; until one is chosen the device's own level is used.
    /// </summary>
    public void Init()
    {
        DeviceQualityLevel level = SingletonBase<PlayerData>.Instance.GetQualityLevel();
        if (level == DeviceQualityLevel.Null)
        {
            level = GetQualityLevel();
        }
        CurDeviceQualityLevel = level;
    }

    /// <summary>
    /// The device's level by its memory: under 2 GB Low, under 4 GB Middle, otherwise High.
    /// </summary>
    public DeviceQualityLevel GetQualityLevel()
    {
        int memorySize = SystemInfo.systemMemorySize;
        if (memorySize < 2048)
        {
            return DeviceQualityLevel.Low;
        }
        if (memorySize < 4096)
        {
            return DeviceQualityLevel.Middle;
        }
        return DeviceQualityLevel.High;
    }
}

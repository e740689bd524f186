/*
 * Wraps a saved player profile in typed getters and setters. Each value is read with GetProperty
 * and written with SetProperty, addressed either by one key or by a section name plus a key, and
 * then cast or parsed to its C# type. Lists are kept as '|'-joined strings, enums as their names
 * and treasure items as nested JSON, so most updates read the whole value, change one element and
 * write it back. Setters for props, score, treasure, buildings, quality and language raise the
 * matching Action field after storing, so listeners see the new value. Only some setters call
 * SaveData themselves.
 */
using UnityEngine;
using System;
using System.Security.AccessControl;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections.Concurrent;

/// <summary>
/// GetProperty, SetProperty, SaveData, InitData and the static Instance used below are inherited
/// from the IJsonData&lt;PlayerData&gt; base, not declared here.
/// </summary>
public class PlayerData : IJsonData<PlayerData>
{
    /// <summary>
    /// Change notifications, each invoked with the new value right after the matching setter stores
    /// it. They are plain delegate fields, so assigning with = replaces every earlier subscriber,
    /// while += adds one.
    /// </summary>
    public Action<int> EnergyChangeEvent;
    public Action<int> CrystalChangeEvent;
    public Action<int> KeyChangeEvent;
    public Action<int> MagnetChangeEvent;
    public Action<int> ShieldChangeEvent;
    public Action<int> CloakChangeEvent;
    public Action<int> DoubleScoreChangeEvent;
    public Action<int> DoubleEnergyChangeEvent;
    /// <summary>
    /// Raised by SetScoreHistoryRecord with the stored score.
    /// </summary>
    public Action<int> ScoreChangeEvent;
    /// <summary>
    /// Raised by SetScoreMultiple, and so also by AddScoreMultiple with the summed value.
    /// </summary>
    public Action<int> ScoreMultipleChangeEvent;
    public Action<int> NormalTreasureCountChangeEvent;
    /// <summary>
    /// Raised by SetNormalTreasureState, including when SetNormalTreasureCount opens the first
    /// chest on its own.
    /// </summary>
    public Action<NormalTreasureState> NormalTreasureStateChangeEvent;
    /// <summary>
    /// Raised by SetSecondNormalTreasureState, including when SetNormalTreasureCount reaches 2 and
    /// opens the second chest.
    /// </summary>
    public Action<NormalTreasureState> SecondNormalTreasureStateChangeEvent;
    public Action<FreeTreasureState> FreeTreasureStateChangeEvent;
    /// <summary>
    /// Receives the same array reference that SetBuildUnitUnlockState has just joined and stored.
    /// </summary>
    public Action<int[]> BuildUnitStateChangeEvent;
    public Action<DeviceQualityLevel> QualityLevelChangeEvent;
    public Action<LanguageType> LanguageChangeEvent;

    public PlayerData()
    {
        // Binds this object to the data set named PlayerData through InitData, so every accessor
        // below works on that set from construction on.
        InitData("PlayerData", true, true);
    }

    /// <summary>
    /// Resets 14 of the 17 delegates. ScoreMultipleChangeEvent,
    /// SecondNormalTreasureStateChangeEvent and FreeTreasureStateChangeEvent keep their subscribers
    /// after this call.
    /// </summary>
    public void ClearPlayerDataChangeEvent()
    {
        EnergyChangeEvent = null;
        CrystalChangeEvent = null;
        KeyChangeEvent = null;
        MagnetChangeEvent = null;
        ShieldChangeEvent = null;
        CloakChangeEvent = null;
        DoubleScoreChangeEvent = null;
        ScoreChangeEvent = null;
        DoubleEnergyChangeEvent = null;
        NormalTreasureCountChangeEvent = null;
        BuildUnitStateChangeEvent = null;
        QualityLevelChangeEvent = null;
        LanguageChangeEvent = null;
        NormalTreasureStateChangeEvent = null;
    }

    #region 游戏基本属性

    #region 是否是第一次进入游戏状态

    public void SetIsFirstEnterGame(bool state)
    {
        // These top-level keys sit outside any section, so they take the single-key overloads of
        // SetProperty and GetProperty.
        SetProperty("IsFirstEnterGame", state);
    }

    public bool GetIsFirstEnterGame()
    {
        // The unboxing cast succeeds only if the stored object is a boxed bool. A stored string
        // such as "true" throws InvalidCastException, unlike the bool.Parse reads used elsewhere
        // in this class.
        return (bool) GetProperty("IsFirstEnterGame");
    }
    #endregion

    #region 商店信息

    public string GetPlatformType()
    {
        // ToString turns whatever object is stored into text, so this getter works whether the
        // value was saved as a string or as another type.
        return GetProperty("PlatformType").ToString();
    }

    public void SetPlatformType(string platform)
    {
        SetProperty("PlatformType", platform);
    }

    public string GetChannelType()
    {
        return GetProperty("ChannelType").ToString();
    }

    public void SetChannelType(string channel)
    {
        SetProperty("ChannelType", channel);
    }

    public string GetPayVersionType()
    {
        return GetProperty("PayVersionType").ToString();
    }

    public void SetPayVersionType(string ver)
    {
        SetProperty("PayVersionType", ver);
    }
    #endregion
    #endregion

    #region 游戏界面信息

    public void SetPlayBreathingEffectState(bool state)
    {
        SetProperty("PlayBreathingEffect", state);
    }

    public bool GetPlayBreathingEffectState()
    {
        // Going through ToString and bool.Parse accepts either a stored bool or the text
        // "True"/"false" in any case, so this read does not depend on the stored object's type.
        return bool.Parse(GetProperty("PlayBreathingEffect").ToString());
    }

    public void SetPlayFingerGuideState(bool state)
    {
        SetProperty("PlayFingerGuide", state);
    }

    public bool GetPlayFingerGuideState()
    {
        return bool.Parse(GetProperty("PlayFingerGuide").ToString());
    }

    #endregion

    #region 游戏角色状态

    public int GetSelectedModel()
    {
        // The (int) unboxing cast requires a boxed int exactly. A stored long or double throws
        // InvalidCastException rather than converting.
        return (int)GetProperty("PlayerState", "SelectedModel");
    }

    public void SetSelectedModel(int modelId)
    {
        SetProperty("PlayerState", "SelectedModel", modelId);
    }

    public bool GetIsNewPlayer()
    {
        return (bool)GetProperty("PlayerState", "IsNewPlayer");
    }

    public void SetIsNewPlayer(bool state)
    {
        SetProperty("PlayerState", "IsNewPlayer", state);
        // Writes to storage right away, unlike SetSelectedModel just above, which leaves saving to
        // a later SaveData call.
        SaveData();
    }

    public int[] GetCharacterState()
    {
        // CharacterState is a '|'-joined int list. Slot i holds the model ID last written for the
        // hundred-range (i+1)*100 by SetCharacterState(int).
        string texArray = GetProperty("PlayerState", "CharacterState").ToString();
        int[] array = ConvertTool.StringToAnyTypeArray<int>(texArray, '|');
        return array;
    }

    public void SetCharacterState(string state)
    {
        // Replaces the whole list with a caller-built string, for example "100|200|300". No format
        // check is done, so a malformed string only fails on the next read.
        SetProperty("PlayerState", "CharacterState", state);
    }

    public void SetCharacterState(int ModelId)
    {
        // Accepts IDs from 100 to 600 inclusive. Anything else is logged and nothing is written.
        if (ModelId > 600 || ModelId < 100)
        {
            Debug.LogError("SetCharacterState Id is error");
            return;
        }
        int[] array = GetCharacterState();
        // The hundreds digit picks the slot: 100 goes to 0, 350 to 2 and 600 to 5. The slot then
        // stores the ID itself. The stored list must have at least ModelId/100 entries, or the
        // index throws.
        array[ModelId / 100 - 1] = ModelId;
        SetCharacterState(ConvertTool.AnyTypeArrayToString<int>(array, "|"));
    }

    /// <summary>
    /// 获取飞机升级状态
    /// </summary>
    public int[] GetCharacterPopLevel(int modelId)
    {
        // Out-of-range IDs are logged and produce null, not an empty array.
        if(modelId > 600 || modelId < 100)
        {
            Debug.LogError("GetCharacterPopLevel Id is error");
            return null;
        }
        // Util.GetModelIndex maps the ID to the key used under the UpgradePropLevel section,
        // written as decimal text. The stored value is a '|'-joined list of upgrade levels.
        int index = Util.GetModelIndex(modelId);
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("UpgradePropLevel", index.ToString()).ToString(), '|');
    } 

    public int GetCharacterPopLevel(int modelId, int upgradePropIndex)
    {
        // upgradePropIndex above 3 is logged and yields 0, so upgrade slots run from 0 to 3.
        if (upgradePropIndex > 3 || modelId < 0)
        {
            Debug.LogError("GetCharacterPopLevel index is error");
            return 0;
        }
        // Goes through the array overload, which applies the 100–600 model-ID range.
        int[] popLevelArray = GetCharacterPopLevel(modelId);
        return popLevelArray[upgradePropIndex];
    }

    /// <summary>
    /// 设置飞机升级状态
    /// </summary>
    public void SetCharacterPopLevel(int modelId, int upgradePropIndex, int propLevel)
    {
        // Both guards must pass before anything is read. A rejected call leaves storage untouched
        // and does not save.
        if(modelId > 600 || modelId < 100)
        {
            Debug.LogError("SetCharacterPopLevel id is error");
            return;
        }
        if(upgradePropIndex > 3 || modelId < 0)
        {
            Debug.LogError("SetCharacterPopLevel index is error");
            return;
        }
        // Read-modify-write. The level list is fetched, one slot is replaced and the list is
        // rejoined under the same key. For example, stored "1|2|0|0" with upgradePropIndex 2 and
        // propLevel 3 becomes "1|2|3|0".
        int[] array = GetCharacterPopLevel(modelId);
        array[upgradePropIndex] = propLevel;
        int index = Util.GetModelIndex(modelId);
        SetProperty("UpgradePropLevel", index.ToString(), ConvertTool.AnyTypeArrayToString<int>(array, "|"));
        // Saves immediately after each single-slot change.
        SaveData();
    }

    #endregion

    #region 选择的场境信息


    public int GetSelectScene()
    {
        return (int)GetProperty("PlayerState", "SelectScene");
    }

    public void SetSelectScene(int sceneIndex)
    {
        // Values outside 1–6 are only logged. The index is still stored and saved afterwards.
        if (sceneIndex < 1 || sceneIndex > 6)
        {
            Debug.LogError("sceneIdex is error");
        }
        SetProperty("PlayerState", "SelectScene", sceneIndex);
        // Saves through PlayerData.Instance rather than this, so it saves whichever object
        // Instance refers to.
        PlayerData.Instance.SaveData();
    }

    /// <summary>
    ///场境状态
    /// </summary>
    /// <returns>0-nolock/1-unlock/2-locking</returns>
    public int[] GetSceneState()
    {
        // One code per scene, in scene order: scene 1 is slot 0.
        string texArray = GetProperty("PlayerState", "SceneState").ToString();
        return ConvertTool.StringToAnyTypeArray<int>(texArray, '|');
    }

    private void SetSceneState(int[] stateArray)
    {
        // Exactly five entries are required, one per scene 1–5. Any other length is logged and
        // nothing is written.
        if (stateArray.Length != 5)
        {
            Debug.LogError("stateArray length is error");
            return;
        }
        SetProperty("PlayerState", "SceneState", ConvertTool.AnyTypeArrayToString<int>(stateArray, "|"));
    }

    public void SetSceneState(int sceneIndex, int state)
    {
        // Scene indices 1–5 map to slots 0–4.
        if (sceneIndex < 1 || sceneIndex > 5)
        {
            Debug.LogError("sceneIdex is error");
            return;
        }
        int[] array = GetSceneState();
        // Clamping limits this overload to writing 0 or 1. Calling with sceneIndex 3 and state 2
        // stores 1 in slot 2, and a state of -1 stores 0.
        state = Mathf.Clamp(state, 0, 1);
        array[sceneIndex - 1] = state;
        SetSceneState(array);
    }
    #endregion

    #region 道具相关

    public int GetPropNum(PropType type)
    {
        // The key is the enum member's name: PropType.Energy reads "Prop"/"Energy".
        return (int)GetProperty("Prop", type.ToString());
    }

    public void SetPropNum(PropType type, int num)
    {
        // The count is stored as given, with no lower or upper bound, before any listener is told.
        SetProperty("Prop", type.ToString(), num);
        // The switch has no default. A PropType without a case below is stored but raises no
        // event.
        switch (type)
        {
            case PropType.Energy:
                if (EnergyChangeEvent != null) EnergyChangeEvent(num);
                break;
            case PropType.Crystal:
                if (CrystalChangeEvent != null) CrystalChangeEvent(num);
                break;
            case PropType.Key:
                if (KeyChangeEvent != null) KeyChangeEvent(num);
                break;
            case PropType.Magnet:
                if (MagnetChangeEvent != null) MagnetChangeEvent(num);
                break;
            case PropType.Shield:
                if (ShieldChangeEvent != null) ShieldChangeEvent(num);
                break;
            // The Aircraft prop reports through CloakChangeEvent. No field is named after it.
            case PropType.Aircraft:
                if (CloakChangeEvent != null) CloakChangeEvent(num);
                break;
            case PropType.DoubleScore:
                if (DoubleScoreChangeEvent != null) DoubleScoreChangeEvent(num);
                break;
            case PropType.DoubleEnergy:
                if (DoubleEnergyChangeEvent != null) DoubleEnergyChangeEvent(num);
                break;
        }
    }

    public void AddPropNum(PropType type, int num)
    {
        // Routed through SetPropNum, so the matching change event reports the new total rather
        // than the delta.
        int _num = GetPropNum(type);
        SetPropNum(type, _num + num);
    }

    public void ReducePropNum(PropType type, int num)
    {
        int _num = GetPropNum(type);
        // Nothing stops the result going below zero: a count of 3 reduced by 5 is stored as -2.
        SetPropNum(type, _num - num);
    }
    #endregion

    #region 分数

    public void SetScoreHistoryRecord(int score)
    {
        // Overwrites the record whatever its old value, then notifies. Any check that the new
        // score is higher has to be done by the caller.
        SetProperty("Score", "HistoryRecord", score);
        if (ScoreChangeEvent != null) ScoreChangeEvent(score);
    }

    public int GetScoreHistoryRecord()
    {
        return (int)GetProperty("Score", "HistoryRecord");
    }

    public void SetScoreMultiple(int multiple)
    {
        SetProperty("Score", "Multiple", multiple);
        if (ScoreMultipleChangeEvent != null) ScoreMultipleChangeEvent(multiple);
    }

    public int GetScoreMultiple()
    {
        return (int)GetProperty("Score", "Multiple");
    }
    public void AddScoreMultiple(int multiple)
    {
        // Adds a delta through SetScoreMultiple: a multiple of 2 plus 1 stores 3, and
        // ScoreMultipleChangeEvent receives 3.
        int _multiple = GetScoreMultiple();
        SetScoreMultiple(_multiple + multiple);
    }

    public void SetSeasonNumber(int seasonNumber)
    {
        // Season number and season score are plain stores that raise no event.
        SetProperty("Score", "SeasonNumber", seasonNumber);
    }

    public int GetSeasonNumber()
    {
        return (int)GetProperty("Score", "SeasonNumber");
    }

    public void SetSeasonScore(int seasonScore)
    {
        SetProperty("Score", "SeasonScore", seasonScore);
    }

    public int GetSeasonScore()
    {
        return (int)GetProperty("Score", "SeasonScore");
    }
    #endregion

    #region 设置界面相关

    public bool GetSoundState()
    {
        // Reads the sound flag through bool.Parse, which accepts either a stored bool or its text
        // form.
        return bool.Parse(GetProperty("Setting", "SoundOn").ToString());
    }

    public void SetSoundState(bool state)
    {
        SetProperty("Setting", "SoundOn", state);
    }

    public bool GetMusicState()
    {
        return bool.Parse(GetProperty("Setting", "MusicOn").ToString());
    }

    public void SetMusicState(bool state)
    {
        SetProperty("Setting", "MusicOn", state);
    }

    public float GetSoundVolume()
    {
        // float.Parse on the ToString text accepts a stored number or a numeric string, parsed
        // under the current culture.
        return float.Parse(GetProperty("Setting", "SoundVolume").ToString());
    }
    public void SetSoundVolume(float volume)
    {
        SetProperty("Setting", "SoundVolume", volume);
    }

    public float GetMusicVolume()
    {
        return float.Parse(GetProperty("Setting", "MusicVolume").ToString());
    }
    public void SetMusicVolume(float volume)
    {
        SetProperty("Setting", "MusicVolume", volume);
    }

    public void SetQualityLevel(DeviceQualityLevel qualityLevel)
    {
        // Stored as the enum name. The live QualitySetting singleton is updated before
        // QualityLevelChangeEvent runs, so listeners already see the new level there.
        SetProperty("Setting", "QualityLevel", qualityLevel.ToString());
        QualitySetting.Instance.CurDeviceQualityLevel = qualityLevel;
        if (QualityLevelChangeEvent != null) QualityLevelChangeEvent(qualityLevel);
    }

    public DeviceQualityLevel GetQualityLevel()
    {
        // Enum.Parse throws ArgumentException if the stored text is not a DeviceQualityLevel
        // member name.
        return (DeviceQualityLevel)Enum.Parse(typeof(DeviceQualityLevel), GetProperty("Setting", "QualityLevel").ToString());
    }

    public void SetLanguageType(LanguageType type)
    {
        // Stored by name, like the quality level. The language listeners run after the write, with
        // no singleton to update first.
        SetProperty("Setting", "LanguageType", type.ToString());
        if (LanguageChangeEvent != null) LanguageChangeEvent(type);
    }

    public LanguageType GetLanguageType()
    {
        return (LanguageType)Enum.Parse(typeof(LanguageType), GetProperty("Setting", "LanguageType").ToString());
    }

    public int[] GetSettingItemState()
    {
        // ItemState is a '|'-joined int list, one entry per settings item.
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("Setting", "ItemState").ToString(), '|');
    }

    public void SetSettingItemState(string str)
    {
        SetProperty("Setting", "ItemState", str);
    }

    public void SetSettingItemState(int index, int value)
    {
        int[] states = GetSettingItemState();
        // The bounds come from the stored list, so this overload can change entries but never add
        // one. The length is set by whatever string SetSettingItemState(string) last wrote.
        if (index < 0 || index >= states.Length)
        {
            Debug.LogError("SetSettingItemState index is error");
            return;
        }
        states[index] = value;
        SetSettingItemState(ConvertTool.AnyTypeArrayToString<int>(states, "|"));
    }
    #endregion

    #region 任务相关

    public void SetCurrentTaskCompleteCount(int count)
    {
        SetProperty("Task", "CurrentTaskCompleteCount", count);
    }

    public int GetCurrentTaskCompleteCount()
    {
        return (int)GetProperty("Task", "CurrentTaskCompleteCount");
    }

    public void ClearCurrentTaskCompleteCount()
    {
        // Resetting is just a store of 0, so it raises no event and does not save.
        SetCurrentTaskCompleteCount(0);
    }


    public void SetCurrentTaskIds(int[] ids)
    {
        // Task IDs are joined with '|'. An empty array is stored as whatever ConvertTool produces
        // for it.
        SetProperty("Task", "CurrentTaskIds", ConvertTool.AnyTypeArrayToString<int>(ids, "|"));
    }

    public int[] GetCurrentTaskIds()
    {
        string idStr = GetProperty("Task", "CurrentTaskIds").ToString();
        // An empty stored string gives null rather than an empty array, so callers must check for
        // null before indexing.
        if (string.IsNullOrEmpty(idStr))
            return null;
        return ConvertTool.StringToAnyTypeArray<int>(idStr, '|');
    }

    public void SetCurrentTaskIds(int index, int id)
    {
        // Needs a non-empty stored list and an index inside it, since the array is indexed
        // directly. The new ID replaces one entry and the whole list is written back.
        int[] ids = GetCurrentTaskIds();
        ids[index] = id;
        SetCurrentTaskIds(ids);
    }

    public void SetCurrentTaskIdsIndex(int index)
    {
        // This position into the task-ID list is stored as its own key, apart from the list.
        SetProperty("Task", "CurrentTaskIdIndex", index);
    }

    public int GetCurrentTaskIdsIndex()
    {
        return (int)GetProperty("Task", "CurrentTaskIdIndex");
    }

    public void SetCurrentTaskFinishState(bool state)
    {
        SetProperty("Task", "CurrentTaskState", state);
    }

    public bool GetCurrentTaskFinishState()
    {
        return (bool)GetProperty("Task", "CurrentTaskState");
    }

    public void SetAllTaskFinishState(bool state)
    {
        SetProperty("Task", "AllTaskFinishState", state);
    }

    public bool GetAllTaskFinishState()
    {
        return (bool)GetProperty("Task", "AllTaskFinishState");
    }

    public void SetTaskCreatDate(string createDate)
    {
        // The date text is stored verbatim. Its format is whatever the caller passes.
        SetProperty("Task", "CreatDate", createDate);
    }

    public string GetTaskCreatDate()
    {
        return GetProperty("Task", "CreatDate").ToString();
    }

    public void SetCurrentTaskTargetCount(int count)
    {
        SetProperty("Task", "CurrentTaskTargetCount", count);
    }

    public int GetCurrentTaskTargetCount()
    {
        return (int)GetProperty("Task", "CurrentTaskTargetCount");
    }

    public void SetIsGetedSupperReward(bool state)
    {
        SetProperty("Task", "IsGetedSupperReward", state);
    }

    public bool GetIsGetedSupperReward()
    {
        return (bool)GetProperty("Task", "IsGetedSupperReward");
    }
    #endregion

    #region 建筑

    /// <summary>
    ///建筑物状态
    /// </summary>
    /// <returns>0-nolock/1-unlock/2-locking</returns>
    public int[] GetBuildingUnitItemState(int unitModelIndex)
    {
        // unitModelIndex, as decimal text, is the key inside the Building section. The value is a
        // '|'-joined int list of per-unit codes.
        string texArray = GetProperty("Building", unitModelIndex.ToString()).ToString();
        int[] array = ConvertTool.StringToAnyTypeArray<int>(texArray, '|');
        return array;
    }

    public int GetBuildingUnitItemState(int unitModelIndex, int index)
    {
        string texArray = GetProperty("Building", unitModelIndex.ToString()).ToString();
        int[] array = ConvertTool.StringToAnyTypeArray<int>(texArray, '|');
        // An out-of-range index is logged and returns 0, which looks the same as the "nolock" code
        // in the summary above.
        if (index < 0 || index >= array.Length)
        {
            Debug.LogError("GetBuildingItemLevel index error");
            return 0;
        }
        return array[index];
    }

    public void SetBuildingUnitItemState(int unitModelIndex, int[] itamLevelArray)
    {
        // Replaces the building's whole list with the joined array and raises no event.
        string texArray = ConvertTool.AnyTypeArrayToString(itamLevelArray, "|");
        SetProperty("Building", unitModelIndex.ToString(), texArray);
    }

    public void SetBuildingUnitItemState(int buildUnitId)
    {
        // Util maps the unit ID to its building key and slot. The slot then receives the unit ID
        // itself, not a 0/1/2 state code. The list is written back without saving.
        int[] buildUnitArray = GetBuildingUnitItemState(Util.GetBuildingIndexByUnitId(buildUnitId));
        buildUnitArray[Util.GetUnitIndex(buildUnitId)] = buildUnitId;
        SetBuildingUnitItemState(Util.GetBuildingIndexByUnitId(buildUnitId), buildUnitArray);
    }

    /// <summary>
    /// 三个建筑栏位的解锁状态
    /// </summary>
    /// <returns>0-nolock/1-unlock</returns>
    public int[] GetBuildUnitUnlockState()
    {
        // UnlockState lives in the same Building section as the numbered per-building keys, as a
        // '|'-joined int list.
        string texArray = GetProperty("Building", "UnlockState").ToString();
        return ConvertTool.StringToAnyTypeArray<int>(texArray, '|');
    }

    public int GetBuildUnitUnlockState(int unitModelIndex)
    {
        // An out-of-range index is logged and returns 0.
        int[] array = GetBuildUnitUnlockState();
        if(unitModelIndex < 0 || unitModelIndex >= array.Length)
        {
            Debug.LogError("GetBuildUnitUnlockState unitModelIndex error");
            return 0;
        }
        return array[unitModelIndex];
    }

    public void SetBuildUnitUnlockState(int[] buildUnitState)
    {
        // Stores first, then hands the same array to BuildUnitStateChangeEvent.
        string txtArray = ConvertTool.AnyTypeArrayToString(buildUnitState, "|");
        SetProperty("Building", "UnlockState", txtArray);
        if (BuildUnitStateChangeEvent != null) BuildUnitStateChangeEvent(buildUnitState);
    }

    public void SetBuildUnitUnlockState(int unitModelIndex, int state)
    {
        // The Unlock_equip collect event is chosen by unitModelIndex 1–4 (switch values 2–5) and
        // sent before the bounds check. It is sent whatever state is passed, even when the index
        // is then rejected. Index 0 sends nothing.
        switch(unitModelIndex+1)
        {
            case 2:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Unlock_equip, "name", "复仇者");
                break;
            case 3:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Unlock_equip, "name", "救赎者_光明之翼");
                break;
            case 4:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Unlock_equip, "name", "幻影_烈阳天羽");
                break;
            case 5:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Unlock_equip, "name", "钢铁之心_龙渊晶翼");
                break;
        }


        // Read-modify-write through the array overload, which also raises
        // BuildUnitStateChangeEvent with the full updated array.
        int[] array = GetBuildUnitUnlockState();
        if (unitModelIndex < 0 || unitModelIndex >= array.Length)
        {
            Debug.LogError("SetBuildUnitUnlockState unitModelIndex error");
            return;
        }
        array[unitModelIndex] = state;
        SetBuildUnitUnlockState(array);
    }
    #endregion

    #region 宝箱相关
    public List<MainTreasureItemData> GetMainTreasureItemDatas()
    {
        // The value is a MiniJSON array of strings. Each string is the JsonUtility JSON of one
        // MainTreasureItemData.
        string str = GetProperty("MainTreasure", "MainTreasureItemDatas").ToString();
        // A never-written or empty value gives a fresh empty list rather than null.
        if (string.IsNullOrEmpty(str))
            return new List<MainTreasureItemData>();
        // The outer decode yields a List<object> whose elements are the inner JSON strings. Each
        // one is then decoded separately.
        List<object> objList = MiniJSON.Json.Deserialize(str) as List<object>;
        List<MainTreasureItemData> list = new List<MainTreasureItemData>();
        for (int i = 0; i < objList.Count; i++)
        {
            // ToString on each element returns the inner JSON text itself, which JsonUtility turns
            // back into an item.
            MainTreasureItemData data = JsonUtility.FromJson<MainTreasureItemData>(objList[i].ToString());
            list.Add(data);
        }
        return list;
    }

    public void SetMainTreasureItemDatas(List<MainTreasureItemData> itemDatas)
    {
        // Mirrors the two-level format of the getter. Each item becomes JsonUtility JSON, and the
        // string list is then wrapped by MiniJSON.
        List<string> dataTexList = new List<string>();
        for (int i = 0; i < itemDatas.Count; i++)
        {
            dataTexList.Add(JsonUtility.ToJson(itemDatas[i]));
        }
        SetProperty("MainTreasure", "MainTreasureItemDatas", MiniJSON.Json.Serialize(dataTexList));
    }

    public void SetIsDataConvert(bool DataConvert)
    {
        SetProperty("MainTreasure", "DataConvert", DataConvert);
    }

    public bool GetIsDataConvert()
    {
        return (bool)GetProperty("MainTreasure", "DataConvert");
    }


    public int GetNormalTreasureCount()
    {
        // The unboxing cast needs a stored boxed int. The count is kept in 0 to
        // TreasurePanel.maxNormalTreasureCount by the setter below.
        return (int)GetProperty("Treasure", "NormalTreasureCount");
    }

    public void SetNormalTreasureCount(int num)
    {
        // Values above TreasurePanel.maxNormalTreasureCount store that maximum, and negatives
        // store 0.
        num = Mathf.Clamp(num, 0, TreasurePanel.maxNormalTreasureCount);
        SetProperty("Treasure", "NormalTreasureCount", num);
        // Listeners hear the clamped count before any chest state below changes.
        if (NormalTreasureCountChangeEvent != null) NormalTreasureCountChangeEvent(num);

        // Reaching exactly 1 opens the first chest only if it is in Buy and the second chest is
        // neither Get nor RemianingTimeBuy. With the first in Buy and the second in Buy, the first
        // becomes Open. If the second is Get, nothing changes.
        if(num == 1)
        {
            var state = GetSecondNormalTreasureState();
            if (GetNormalTreasureState() == NormalTreasureState.Buy && 
                state != NormalTreasureState.Get && 
                state != NormalTreasureState.RemianingTimeBuy)
            {
                // Goes through PlayerData.Instance. That setter raises
                // NormalTreasureStateChangeEvent and saves on its own.
                PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Open);
            }
        }
        else if(num == 2)
        {
            // Reaching 2 opens only the second chest, and only from Buy. The first chest's state
            // is left as it is.
            if (GetSecondNormalTreasureState() == NormalTreasureState.Buy)
            {
                PlayerData.Instance.SetSecondNormalTreasureState(NormalTreasureState.Open);
            }
        }

        // Saves once more after any chest change, so the clamped count is always written out.
        SaveData();
    }

    public void AddNormalTreasureCount(int num)
    {
        int _int = GetNormalTreasureCount();
        // Routed through SetNormalTreasureCount, so clamping and chest opening apply to the sum. A
        // count of 0 plus 1 gives 1 and runs the first-chest check.
        SetNormalTreasureCount(_int + num);
    }

    public string GetPreOpneNormalTreasureTime()
    {
        return GetProperty("Treasure", "PreOpneNormalTreasureTime").ToString();
    }

    public void SetPreOpneNormalTreasureTime(string time)
    {
        // The timestamp text is stored as given and saved immediately.
        SetProperty("Treasure", "PreOpneNormalTreasureTime", time);
        SaveData();
    }

    public NormalTreasureState GetNormalTreasureState()
    {
        // Chest states are stored as enum names. Enum.Parse throws if the text is not a
        // NormalTreasureState member.
        return (NormalTreasureState)Enum.Parse(typeof(NormalTreasureState), GetProperty("Treasure", "NormalTreasureState").ToString());
    }

    public void SetNormalTreasureState(NormalTreasureState state)
    {
        // Order is store, notify, save. Listeners that read the state back already get the new
        // value.
        SetProperty("Treasure", "NormalTreasureState", state.ToString());
        if (NormalTreasureStateChangeEvent != null) NormalTreasureStateChangeEvent(state);
        SaveData();
    }

    public string GetPreOpneSecondNormalTreasureTime()
    {
        return GetProperty("Treasure", "PreOpneSecondNormalTreasureTime").ToString();
    }

    public void SetPreOpneSecondNormalTreasureTime(string time)
    {
        SetProperty("Treasure", "PreOpneSecondNormalTreasureTime", time);
        SaveData();
    }

    public NormalTreasureState GetSecondNormalTreasureState()
    {
        // The second chest uses its own keys but the same NormalTreasureState names as the first.
        return (NormalTreasureState)Enum.Parse(typeof(NormalTreasureState), GetProperty("Treasure", "SecondNormalTreasureState").ToString());
    }

    public void SetSecondNormalTreasureState(NormalTreasureState state)
    {
        SetProperty("Treasure", "SecondNormalTreasureState", state.ToString());
        if (SecondNormalTreasureStateChangeEvent != null) SecondNormalTreasureStateChangeEvent(state);
        SaveData();
    }

    public string GetPreOpneFreeTreasureTime()
    {
        return GetProperty("Treasure", "PreOpneFreeTreasureTime").ToString();
    }

    public void SetPreOpneFreeTreasureTime(string time)
    {
        SetProperty("Treasure", "PreOpneFreeTreasureTime", time);
        SaveData();
    }

    public FreeTreasureState GetFreeTreasureState()
    {
        // The free chest has its own FreeTreasureState enum, parsed from the stored name.
        return (FreeTreasureState)Enum.Parse(typeof(FreeTreasureState), GetProperty("Treasure", "FreeTreasureState").ToString());
    }

    public void SetFreeTreasureState(FreeTreasureState state)
    {
        SetProperty("Treasure", "FreeTreasureState", state.ToString());
        if (FreeTreasureStateChangeEvent != null) FreeTreasureStateChangeEvent(state);
        SaveData();
    }
    #endregion

    #region 礼包
    #region 新手礼包
    public bool GetNewPlayerGiftState()
    {
        // Gift flags are read through bool.Parse, so either a stored bool or its text works.
        return bool.Parse(GetProperty("Gift", "NewPlayerGift").ToString());
    }

    public void SetNewPlayerGiftState(bool state)
    {
        SetProperty("Gift", "NewPlayerGift", state);
    }

    #endregion
    #region 新手引导

    public void SetUIGuideFirstStarGameState(bool state)
    {
        SetProperty("UIGuide", "FirstStarGameState", state);
    }

    public bool GetUIGuideFirstStarGameState()
    {
        // UIGuide flags use a direct unboxing cast, so each one must be stored as a boxed bool.
        return (bool)GetProperty("UIGuide", "FirstStarGameState");
    }

    public void SetUIGuideBuildUpgradeState(bool state)
    {
        SetProperty("UIGuide", "BuildUpgradeState", state);
    }

    public bool GetUIGuideBuildUpgradeState()
    {
        return (bool)GetProperty("UIGuide", "BuildUpgradeState");
    }

    public void SetUIGuideEnterTreasureState(bool state)
    {
        SetProperty("UIGuide", "EnterTreasureState", state);
    }

    public bool GetUIGuideEnterTreasureState()
    {
        return (bool)GetProperty("UIGuide", "EnterTreasureState");
    }

    public void SetUIGuideOpenTreasureState(bool state)
    {
        SetProperty("UIGuide", "OpenTreasureState", state);
    }

    public bool GetUIGuideOpenTreasureState()
    {
        return (bool)GetProperty("UIGuide", "OpenTreasureState");
    }

    public void SetUIGuideNowOpenTreasureState(bool state)
    {
        SetProperty("UIGuide", "NowOpenTreasureState", state);
    }

    public bool GetUIGuideNowOpenTreasureState()
    {
        return (bool)GetProperty("UIGuide", "NowOpenTreasureState");
    }

    public void SetUIGuideCharacterUpgradeState(bool state)
    {
        SetProperty("UIGuide", "CharacterUpgradeState", state);
    }

    public bool GetUIGuideCharacterUpgradeState()
    {
        return (bool)GetProperty("UIGuide", "CharacterUpgradeState");
    }

    public void SetUIGuideRankingState(bool state)
    {
        SetProperty("UIGuide", "RankingState", state);
    }

    public bool GetUIGuideRankingState()
    {
        return (bool)GetProperty("UIGuide", "RankingState");
    }

    public void SetUIGuideRankingRuleState(bool state)
    {
        SetProperty("UIGuide", "RankingRuleState", state);
    }

    public bool GetUIGuideRankingRuleState()
    {
        return (bool)GetProperty("UIGuide", "RankingRuleState");
    }

    public void SetUIGuideRankingDanState(bool state)
    {
        SetProperty("UIGuide", "RankingDanState", state);
    }

    public bool GetUIGuideRankingDanState()
    {
        return (bool)GetProperty("UIGuide", "RankingDanState");
    }

    public void SetGuideEquipmentState(bool state)
    {
        SetProperty("UIGuide", "EquipmentState", state);
    }

    public bool GetGuideEquipmentState()
    {
        return (bool)GetProperty("UIGuide", "EquipmentState");
    }

    #endregion
    #region 礼品包

    #region 主界面礼包

    public void SetIsATypeBagState(bool var)
    {
        SetProperty("Gift", "IsATypeBag", var);
    }

    public bool GetIsATypeBagState()
    {
        return bool.Parse(GetProperty("Gift", "IsATypeBag").ToString());
    }

    public void SetIsBTypeBagState(bool var)
    {
        SetProperty("Gift", "IsBTypeBag", var);
    }

    public bool GetIsBTypeBagState()
    {
        return bool.Parse(GetProperty("Gift", "IsBTypeBag").ToString());
    }

    public void SetIsCTypeBagState(bool var)
    {
        SetProperty("Gift", "IsCTypeBag", var);
    }

    public bool GetIsCTypeBagState()
    {
        return bool.Parse(GetProperty("Gift", "IsCTypeBag").ToString());
    }

    public void SetATypeBagPayCode(int payCode)
    {
        SetProperty("Gift", "ATypeBagPayCode", payCode);
    }

    public int GetATypeBagPayCode()
    {
        // int.Parse on the ToString text accepts a boxed int or numeric text. Anything else throws
        // FormatException.
        return int.Parse(GetProperty("Gift", "ATypeBagPayCode").ToString());
    }

    public void SetBTypeBagPayCode(int payCode)
    {
        SetProperty("Gift", "BTypeBagPayCode", payCode);
    }

    public int GetBTypeBagPayCode()
    {
        return int.Parse(GetProperty("Gift", "BTypeBagPayCode").ToString());
    }

    public void SetCTypeBagPayCode(int payCode)
    {
        SetProperty("Gift", "CTypeBagPayCode", payCode);
    }

    public int GetCTypeBagPayCode()
    {
        return int.Parse(GetProperty("Gift", "CTypeBagPayCode").ToString());
    }

    #endregion
    #region 通关礼包

    public void SetIsPassBagState(bool var)
    {
        SetProperty("Gift", "IsPassBag", var);
    }

    public bool GetIsPassBagState()
    {
        return bool.Parse(GetProperty("Gift", "IsPassBag").ToString());
    }

    public void SetPasseBagPayCode(int payCode)
    {
        SetProperty("Gift", "PasseBagPayCode", payCode);
    }

    public int GetPasseBagPayCode()
    {
        return int.Parse(GetProperty("Gift", "PasseBagPayCode").ToString());
    }

    public void SetIsCheckPointBagState(bool var)
    {
        SetProperty("Gift", "IsCheckPointBag", var);
    }

    public bool GetIsCheckPointBagState()
    {
        return bool.Parse(GetProperty("Gift", "IsCheckPointBag").ToString());
    }

    public void SetCheckPointBagPayCode(int payCode)
    {
        SetProperty("Gift", "CheckPointBagPayCode", payCode);
    }

    public int GetCheckPointBagPayCode()
    {
        return int.Parse(GetProperty("Gift", "CheckPointBagPayCode").ToString());
    }

    public void SetFreeCheckPointGiftState(bool state)
    {
        SetProperty("Gift", "FreeCheckPointGiftState", state);
    }

    public bool GetFreeCheckPointGiftState()
    {
        return bool.Parse(GetProperty("Gift", "FreeCheckPointGiftState").ToString());
    }

    #endregion
    #region 角色礼包

    public void SetIsCharacterBagState(bool var)
    {
        SetProperty("Gift", "IsCharacterBag", var);
    }

    public bool GetIsCharacterBagState()
    {
        return bool.Parse(GetProperty("Gift", "IsCharacterBag").ToString());
    }

    public void SetCharacterBagPayCode(int payCode)
    {
        SetProperty("Gift", "CharacterBagPayCode", payCode);
    }

    public int GetCharacterBagPayCode()
    {
        return int.Parse(GetProperty("Gift", "CharacterBagPayCode").ToString());
    }

    #endregion
    #region 建筑礼包

    public void SetIsBuildingBagState(bool var)
    {
        SetProperty("Gift", "IsBuildingBag", var);
    }

    public bool GetIsBuildingBagState()
    {
        return bool.Parse(GetProperty("Gift", "IsBuildingBag").ToString());
    }

    public void SetBuildingBagPayCode(int payCode)
    {
        SetProperty("Gift", "BuildingBagPayCode", payCode);
    }

    public int GetBuildingBagPayCode()
    {
        return int.Parse(GetProperty("Gift", "BuildingBagPayCode").ToString());
    }

    #endregion

    #region 宝箱礼包

    public void SetIsTreasureBagState(bool var)
    {
        SetProperty("Gift", "IsTreasureBag", var);
    }

    public bool GetIsTreasureBagState()
    {
        return bool.Parse(GetProperty("Gift", "IsTreasureBag").ToString());
    }

    public void SetTreasureBagPayCode(int payCode)
    {
        SetProperty("Gift", "TreasureBagPayCode", payCode);
    }

    public int GetTreasureBagPayCode()
    {
        return int.Parse(GetProperty("Gift", "TreasureBagPayCode").ToString());
    }

    #endregion
    #region A,B,C 购买状态

    public bool GetATypeBagState()
    {
        return bool.Parse(GetProperty("Gift", "ATypeBagState").ToString());
    }

    public void SetATypeBagState(bool var)
    {
        SetProperty("Gift", "ATypeBagState", var);
    }

    public bool GetBTypeBagState()
    {
        return bool.Parse(GetProperty("Gift", "BTypeBagState").ToString());
    }

    public void SetBTypeBagState(bool var)
    {
        SetProperty("Gift", "BTypeBagState", var);
    }

    public bool GetCTypeBagState()
    {
        return bool.Parse(GetProperty("Gift", "CTypeBagState").ToString());
    }

    public void SetCTypeBagState(bool var)
    {
        SetProperty("Gift", "CTypeBagState", var);
    }

    #endregion

    #endregion
    #endregion

    #region 兑换码
    public void SetExchangeCode(string code)
    {
        // Replaces the whole code list with a caller-built '|'-joined string.
        SetProperty("ExchangeCode", code);
    }

    public string[] GetExchangeCode()
    {
        // Empty storage yields null. Otherwise the text is split on '|', one code per element.
        string str = GetProperty("ExchangeCode").ToString();
        if (string.IsNullOrEmpty(str))
            return null;
        string[] array = str.Split('|');
        return array;
    }

    public void AddExchangeCode(string code)
    {
        // Appends the new code to the end of the existing list and does not check whether it is
        // already present, so repeated calls store duplicates.
        string[] array = ConvertTool.StringToAnyTypeArray<string>(GetProperty("ExchangeCode").ToString(), '|');
        string[] array2 = ConvertTool.AnyTypeArrayAddItem<string>(array, code);
        SetProperty("ExchangeCode", ConvertTool.AnyTypeArrayToString<string>(array2, "|"));
    }
    #endregion

    #region 礼包

    public void SetIsShowedMonthCardGift(bool var)
    {
        // The month-card keys sit at the top level, outside the Gift section.
        SetProperty("IsShowedMonthCardGift", var);
    }

    public bool GetIsShowedMonthCardGift()
    {
        return bool.Parse(GetProperty("IsShowedMonthCardGift").ToString());
    }

    public void SetMonthCardGiftState(bool state)
    {
        SetProperty("MonthCardGiftState", state);
    }

    public bool GetMonthCardGiftState()
    {
        return (bool)GetProperty("MonthCardGiftState");
    }

    public void SetBuyMonthCardDate(int month)
    {
        // The int is stored exactly as passed. Any date logic belongs to the caller.
        SetProperty("BuyMonthCardDate", month);
    }

    public int GetBuyMonthCardDate()
    {
        return (int)GetProperty("BuyMonthCardDate");
    }

    public void SetMonthCardGiftAutoRenewState(bool state)
    {
        SetProperty("MonthCardGiftAutoRenewState", state);
    }

    public bool GetMonthCardGiftAutoRenewState()
    {
        return (bool)GetProperty("MonthCardGiftAutoRenewState");
    }

    public void SetMonthCardGiftRewardsState(bool state)
    {
        SetProperty("MonthCardGiftRewardsState", state);
    }

    public bool GetMonthCardGiftRewardsState()
    {
        return (bool)GetProperty("MonthCardGiftRewardsState");
    }

    public void SetMonthCardGiftBtnState(bool state)
    {
        SetProperty("MonthCardGiftBtnState", state);
    }

    public bool GetMonthCardGiftBtnState()
    {
        return (bool)GetProperty("MonthCardGiftBtnState");
    }

    #region 签到

    public bool GetCurrentDaySignState()
    {
        // The Sign section tracks the daily sign-in, and the SignWeek keys below track the
        // seven-day cycle separately.
        return (bool)GetProperty("Sign", "CurrentDayState");
    }

    public void SetCurrentDaySignState(bool state)
    {
        SetProperty("Sign", "CurrentDayState", state);
    }

    public string GetLastSignTime()
    {
        return GetProperty("Sign", "LastSignTime").ToString();
    }

    public void SetLastSignTime(string str)
    {
        SetProperty("Sign", "LastSignTime", str);
    }

    public int GetContinuousSignDays()
    {
        return (int)GetProperty("Sign", "ContinuousDays");
    }

    public void SetContinuousSignDays(int days)
    {
        SetProperty("Sign", "ContinuousDays", days);
    }

    public bool IsSignWeekStop()
    {
        // The week is complete at seven or more days: 6 gives false and 7 gives true.
        return GetWeekContinuousSignDays() >= 7;
    }

    public bool IsSignWeekUnuse()
    {
        // True only when the week is complete and every extra award has been claimed.
        bool weekStop = IsSignWeekStop();
        bool hasUngot = false;
        int[] extraStates = GetWeekExtraAwardGetState();
        for (int i = 0; i < extraStates.Length; i++)
        {
            // hasUngot is reassigned on each pass and the loop stops at the first 0. So after the
            // loop it is true exactly when some entry is 0. With states [1,0,1] it becomes true at
            // index 1 and the method returns false. An empty list leaves it false, so the result
            // equals IsSignWeekStop.
            hasUngot = extraStates[i] == 0;
            if (hasUngot)
                break;
        }
        return weekStop && !hasUngot;
    }

    public bool GetWeekCurrentDaySignState()
    {
        return (bool)GetProperty("SignWeek", "CurrentDayState");
    }

    public void SetWeekCurrentDaySignState(bool state)
    {
        SetProperty("SignWeek", "CurrentDayState", state);
    }

    public string GetWeekLastSignTime()
    {
        return GetProperty("SignWeek", "LastSignTime").ToString();
    }

    public void SetWeekLastSignTime(string str)
    {
        SetProperty("SignWeek", "LastSignTime", str);
    }

    public string GetWeekFirstSignTime()
    {
        return GetProperty("SignWeek", "FirstSignTime").ToString();
    }

    public void SetWeekFirstSignTime(string str)
    {
        SetProperty("SignWeek", "FirstSignTime", str);
    }

    public int GetWeekContinuousSignDays()
    {
        return (int)GetProperty("SignWeek", "ContinuousDays");
    }

    public void SetWeekContinuousSignDays(int days)
    {
        SetProperty("SignWeek", "ContinuousDays", days);
    }

    public int[] GetWeekExtraAwardGetState()
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("SignWeek", "ExtraGetState").ToString(), '|');
    }

    public void SetWeekExtraAwardGetStateToGet(int dayid)
    {
        int[] states = GetWeekExtraAwardGetState();
        // dayid is 1-based: day 3 marks slot 2. Day 0, or a day past the list length, is logged
        // and nothing is written.
        if (dayid < 1 || dayid > states.Length)
        {
            Debug.LogError(dayid + " is  Wrong!");
            return;
        }
        // 1 marks the award as claimed. IsSignWeekUnuse treats 0 as not yet claimed.
        states[dayid - 1] = 1;
        SetWeekExtraAwardGetState(states);
    }

    public void SetWeekExtraAwardGetState(int[] states)
    {
        string texArray = ConvertTool.AnyTypeArrayToString(states, "|");
        // The whole state array is rejoined with '|' and replaces the stored text.
        SetProperty("SignWeek", "ExtraGetState", texArray);
    }

    #endregion

    #region 长相思礼包
    public bool GetIsShowedChangXiangGift()
    {
        // These keys share the Gift section with the bag flags and are read through bool.Parse.
        return bool.Parse(GetProperty("Gift", "IsShowedChangXiangGift").ToString());
    }
    public void SetIsShowedChangXiangGift(bool var)
    {
        SetProperty("Gift", "IsShowedChangXiangGift", var);
    }

    public bool GetIsPopUpChangXiangGift()
    {
        return bool.Parse(GetProperty("Gift", "IsPopUpChangXiangGift").ToString());
    }
    public void SetIsPopUpChangXiangGift(bool var)
    {
        SetProperty("Gift", "IsPopUpChangXiangGift", var);
    }

    public bool GetChangXiangGiftState()
    {
        return bool.Parse(GetProperty("Gift", "ChangXiangGift").ToString());
    }

    public void SetChangXiangGiftState(bool state)
    {
        SetProperty("Gift", "ChangXiangGift", state);
    }

    public bool GetChangXiangGiftCostState()
    {
        return bool.Parse(GetProperty("Gift", "ChangXiangGiftCostState").ToString());
    }

    public void SetChangXiangGiftCostState(bool state)
    {
        SetProperty("Gift", "ChangXiangGiftCostState", state);
    }

    public int GetChangXiangGiftCost()
    {
        // Unlike the flags next to it, the cost is unboxed directly and must be stored as a boxed
        // int.
        return (int)GetProperty("Gift", "ChangXiangGiftCost");
    }

    public void SetChangXiangGiftCost(int cost)
    {
        SetProperty("Gift", "ChangXiangGiftCost", cost);
    }

    #endregion

    #endregion
    #region 广告计数

    public int GetAdTreasureVideoWatchCount()
    {
        // Ad view counters are plain ints with no increment helper. Callers read, add and write
        // back themselves.
        return (int)GetProperty("Ad", "AdTreasureVideoWatchCount");
    }

    public void SetAdTreasureVideoWatchCount(int count)
    {
        SetProperty("Ad", "AdTreasureVideoWatchCount", count);
    }

    public int GetAdUnlockBaseVideoWatchCount()
    {
        return (int)GetProperty("Ad", "AdUnlockBaseVideoWatchCount");
    }

    public void SetAdUnlockBaseVideoWatchCount(int count)
    {
        SetProperty("Ad", "AdUnlockBaseVideoWatchCount", count);
    }
    #endregion

    #region 排行榜
    public long GetRankUpdateTime()
    {
        // Stored as text. An empty value reads as 0, and any non-numeric text makes long.Parse
        // throw FormatException.
        string time = GetProperty("Rank", "UpdateTime").ToString();
        if (string.IsNullOrEmpty(time))
            time = "0";
        return long.Parse(time);
    }

    public void SetRankUpdateTime(long updateTime)
    {
        // Written as decimal text so the long goes through the same string path the getter parses.
        SetProperty("Rank", "UpdateTime", updateTime.ToString());
    }

    public string GetNickName()
    {
        return GetProperty("Rank", "NickName").ToString();
    }

    public void SetNickName(string nickName)
    {
        SetProperty("Rank", "NickName", nickName);
    }

    public int GetSeasonIndex()
    {
        return (int)GetProperty("Rank", "SeasonIndex");
    }

    public void SetSeasonIndex(int index)
    {
        SetProperty("Rank", "SeasonIndex", index);
    }

    public int  GetSeasonRankIndex()
    {
        return (int)GetProperty("Rank", "SeasonRankIndex");
    }

    public void SetSeasonRankIndex(int index)
    {
        SetProperty("Rank", "SeasonRankIndex", index);
    }

    public int GetDanIndex()
    {
        return (int)GetProperty("Rank", "DanIndex");
    }

    public void SetDanIndex(int index)
    {
        SetProperty("Rank", "DanIndex", index);
    }
    #endregion

    #region 装备
    public int GetWingId()
    {
        return (int)GetProperty("Equipment", "WingId");
    }

    public void SetWingId(int id)
    {
        SetProperty("Equipment", "WingId", id);
    }

    public int GetPlaneId()
    {
        return (int)GetProperty("Equipment", "PlaneId");
    }

    public void SetPlaneId(int id)
    {
        SetProperty("Equipment", "PlaneId", id);
    }

    public int[] GetWingLevel()
    {
        // Wing levels are a '|'-joined int list. SetWingLevel takes the already-joined string.
        string texArray = GetProperty("Equipment", "WingLevel").ToString();
        int[] array = ConvertTool.StringToAnyTypeArray<int>(texArray, '|');
        return array;
    }

    public void SetWingLevel(string state)
    {
        SetProperty("Equipment", "WingLevel", state);
    }

    public int[] GetPlaneLevel()
    {
        // Plane levels use the same '|'-joined format as wing levels.
        string texArray = GetProperty("Equipment", "PlaneLevel").ToString();
        int[] array = ConvertTool.StringToAnyTypeArray<int>(texArray, '|');
        return array;
    }

    public void SetPlaneLevel(string state)
    {
        SetProperty("Equipment", "PlaneLevel", state);
    }
    #endregion

    #region  PropNotEnouth
    public int GetWatchAdCount(PropType propType)
    {
        // The key is the PropType name inside PropNotEnough. int.Parse accepts either a stored int
        // or numeric text.
        return int.Parse(GetProperty("PropNotEnough", propType.ToString()).ToString());
    }

    public void SetWatchAdCount(PropType propType, int wCount)
    {
        SetProperty("PropNotEnough", propType.ToString(), wCount);
    }

    public void AddWatchAdCount(PropType propType)
    {
        // Increments by exactly one per call through the get and set pair.
        SetWatchAdCount(propType, GetWatchAdCount(propType) + 1);
    }

    public void ResetWatchAdCount()
    {
        // Zeroes seven prop types. The DoubleScore watch count and all AdRewardCount keys are left
        // as they were.
        SetWatchAdCount(PropType.Energy, 0);
        SetWatchAdCount(PropType.Key, 0);
        SetWatchAdCount(PropType.Crystal, 0);
        SetWatchAdCount(PropType.Magnet, 0);
        SetWatchAdCount(PropType.Shield,0);
        SetWatchAdCount(PropType.Aircraft,0);
        SetWatchAdCount(PropType.DoubleEnergy,0);
    }

    public string GetWatchAdResetDate()
    {
        return GetProperty("PropNotEnough", "ResetDate").ToString();
    }

    public void SetWatchAdResetDate(string resetDate)
    {
        // The reset date text is stored verbatim and is not compared with anything here.
        SetProperty("PropNotEnough", "ResetDate", resetDate);
    }

    public int GetAdRewardCount(PropType propType)
    {
        // The reward key is the type name plus a suffix, so PropType.Energy reads
        // "EnergyAdRewardCount" in the same section as the watch counts.
        return int.Parse(GetProperty("PropNotEnough", propType.ToString() + "AdRewardCount").ToString());
    }

    public void SetAdRewardCount(PropType propType, int rCount)
    {
        SetProperty("PropNotEnough", propType.ToString() + "AdRewardCount", rCount);
    }

    public void AddAdRewardCount(PropType propType)
    {
        // Increments the reward counter by one, mirroring AddWatchAdCount.
        SetAdRewardCount(propType, GetAdRewardCount(propType) + 1);
    }
    #endregion

}

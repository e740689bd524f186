/*
 * Applies the equipped plane's and wing's level-scaled bonuses to game values and manages the
 * plane model shown beside the player. Bonus methods read the equipped ids from PlayerData, look
 * up a base value and a per-level increase in the equipment tables, and either add base + level ×
 * increase to a GameData timer or raise energy or score by that many percent. When the equipped
 * wing is the one named in the plane's row, a link effect applies, and CallLinkEffect fires it
 * only for the type the caller asks for. LoadPlaneModel spawns the model from the particle pool,
 * SetShowType switches it between show modes and in-game following, and UnLoadPlaneModel despawns
 * it.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

/// <summary>
/// 装备管理
/// </summary>
public class EquipmentMgr : MonoSingletonBase<EquipmentMgr> 
{
    private SpawnPool _particlePool;
    /// <summary>
    /// Looked up by name on first access and cached for every later call.
    /// </summary>
    private SpawnPool particlePool
    {
        get
        {
            if (_particlePool == null)
            {
                _particlePool = PoolManager.Pools["ParticlePool"];
            }
            return _particlePool;
        }
    }

    public Transform planeModelTransform;          //羽翼位置
    /// <summary>
    /// Component on the spawned model; it is set and cleared together with planeModelTransform.
    /// </summary>
    private EquipPlaneModel modelScript;

    public override void Init()
    {
    }

    //设置道具时间增加影响
    public void SetEquitPlaneEffect()
    {
        int id = PlayerData.Instance.GetPlaneId();
        if (id <= 0)
            return;

        string propType = EquipPlaneData.Instance.GetPropType(id);
        int baseValue = EquipPlaneData.Instance.GetBaseValue(id);
        int propUp = EquipPlaneData.Instance.GetPropUp(id);
        // Ids start at 1 but the level array starts at 0, so id 3 reads planeLevel[2].
        int index = id - 1;
        int[] planeLevel = PlayerData.Instance.GetPlaneLevel();
        int curLevel = planeLevel[index];
        // Example: base 5, level 2 and increase 1 give 7 seconds added to the chosen timer.
        int prop = (baseValue + curLevel * propUp);
        // The table's type string is parsed into PropType; a string that names no member makes
        // Enum.Parse throw, and members without a case add nothing.
        switch ((PropType)System.Enum.Parse(typeof(PropType), propType))
        {
            case PropType.Magnet:
                GameData.Instance.magnetTime += prop;
                break;
            case PropType.Shield:
                GameData.Instance.protectShieldTime += prop;
                break;
            case PropType.Aircraft:
                GameData.Instance.aircraftTime += prop;
                break;
            case PropType.DoubleEnergy:
                GameData.Instance.doubleCoinTime += prop;
                break;
        }
            
    }

    //游戏结束发送装备提升：积分，能量
    public void SetEquipWingEffectInGameEnd()
    {
        int id = PlayerData.Instance.GetWingId();
        if (id <= 0)
            return;

        string propType = EquipWingData.Instance.GetPropType(id);
        int propValue = EquipWingData.Instance.GetPropValue(id);
        int propUp = EquipWingData.Instance.GetPropUp(id);
        int index = id - 1;
        int[] wingLevel = PlayerData.Instance.GetWingLevel();
        int curLevel = wingLevel[index];
        int prop = (propValue + curLevel * propUp);

        if (propType == "Energy")
        {
            // prop is a percentage: with 1000 energy and prop 15, 150 is added, and the cast drops
            // any fraction.
            GameData.Instance.EnergyCount += (int)(GameData.Instance.EnergyCount * (prop * 1.0f / 100f));
        }
        else if (propType == "Score")
        {
            GameData.Instance.ScoreCount += (int)(GameData.Instance.ScoreCount * (prop * 1.0f / 100f));
        }
    }

    //导弹发射时发送装备提升：wingKeyValue 额外发射概率
    public int SetEquipWingEffectInCrackerProp(int keyCount)
    {
        int id = PlayerData.Instance.GetWingId();
        // With no wing equipped the count passes through unchanged.
        if (id <= 0)
            return keyCount;

        string propType = EquipWingData.Instance.GetPropType(id);
        if (propType != "Key")
        {
            return keyCount;
        }
        int propValue = EquipWingData.Instance.GetPropValue(id);
        int propUp = EquipWingData.Instance.GetPropUp(id);
        int index = id - 1;
        int[] wingLevel = PlayerData.Instance.GetWingLevel();
        int curLevel = wingLevel[index];
        int prop = (propValue + curLevel * propUp);

        // Example: propValue 10, level 2 and increase 5 give prop 20, so Random.value at or below
        // 0.2 (about one launch in five) doubles the count.
        float rate = prop * 1.0f /100;
        float value = UnityEngine.Random.value;
        if (value <= rate)
        {
            keyCount *= 2;
            Debug.Log("导弹翻倍");
        }
        return keyCount;
    }

    //当前装备的羁绊
    public void CallLinkEffect(EquipLinkEffectType equipLinkEffectType)
    {
        int planeId = PlayerData.Instance.GetPlaneId();
        int wingId = PlayerData.Instance.GetWingId();
        if(planeId <= 0 || wingId <= 0)
            return;

        // A link effect exists only when the equipped wing matches the wing id in the plane's
        // table row.
        int planeWingId = EquipPlaneData.Instance.GetWingId(planeId);
        if (wingId == planeWingId)
        {
            string effectType = EquipPlaneData.Instance.GetLinkEffectType(planeId);
            string effectTip = EquipPlaneData.Instance.GetLinkEffect(planeId);
            EquipLinkEffectType linkEffectType = (EquipLinkEffectType)System.Enum.Parse(typeof(EquipLinkEffectType), effectType);
            // A link of any other type is ignored on this call.
            if (equipLinkEffectType != linkEffectType)
            {
                return;
            }
            switch (linkEffectType)
            {
                // DoubleEnergy only shows its tip here; its timer bonus comes from
                // CheckDoubbleCoinLinkEffect.
                case EquipLinkEffectType.DoubleEnergy:
                    GameUIPanel.Instance.ShowLinkEffect("羁绊效果: " + effectTip);
                    break;
                // Energy and Score apply their bonus without a tip; ShowLinkEffectTips shows the
                // tip for those two types.
                case EquipLinkEffectType.Energy:
                    LinkEffectEnergy();
                    break;
                case EquipLinkEffectType.Reborn:
                    GameUIPanel.Instance.ShowLinkEffect("羁绊效果: " + effectTip);
                    LinkEffectReborn();
                    break;
                case EquipLinkEffectType.Score:
                    LinkEffectScore();
                    break;
            }
        }
    }

    public void CheckDoubbleCoinLinkEffect()
    {
        if(GetCurLinkEffectType() == EquipLinkEffectType.DoubleEnergy)
        {
            LinkEffectDoubleCoinTime();
        }
    }

    /// <summary>
    /// Returns None when either slot is empty or the pair does not match; otherwise it returns the
    /// link type parsed from the plane's row.
    /// </summary>
    public EquipLinkEffectType GetCurLinkEffectType()
    {
        int planeId = PlayerData.Instance.GetPlaneId();
        int wingId = PlayerData.Instance.GetWingId();
        if (planeId <= 0 || wingId <= 0)
        {
            return EquipLinkEffectType.None;
        }

        int planeWingId = EquipPlaneData.Instance.GetWingId(planeId);
        if (wingId == planeWingId)
        {
            string effectType = EquipPlaneData.Instance.GetLinkEffectType(planeId); 
            EquipLinkEffectType linkEffectType = (EquipLinkEffectType)System.Enum.Parse(typeof(EquipLinkEffectType), effectType);
            return linkEffectType;
        }
        return EquipLinkEffectType.None;
    }

    public void ShowLinkEffectTips()
    {
        int planeId = PlayerData.Instance.GetPlaneId();
        int wingId = PlayerData.Instance.GetWingId();
        if (planeId <= 0 || wingId <= 0)
        {
            return;
        }

        int planeWingId = EquipPlaneData.Instance.GetWingId(planeId);
        if (wingId == planeWingId)
        {
            string effectType = EquipPlaneData.Instance.GetLinkEffectType(planeId);
            string effectTip = EquipPlaneData.Instance.GetLinkEffect(planeId);

            if (effectType == "Energy" || effectType == "Score")
            {
                GameUIPanel.Instance.ShowLinkEffect("羁绊效果: " + effectTip);
            }
        }
    }

    //羁绊 积分
    private void LinkEffectScore()
    {
        // Example: a score of 1234 gains 617, half of it with the fraction dropped.
        GameData.Instance.ScoreCount += (int)(GameData.Instance.ScoreCount * 0.5f);
        Debug.Log("羁绊效果 结算积分额外获得50%");
    }
    //羁绊 能量
    public void LinkEffectEnergy()
    {
        // Example: 1000 energy gains 300; because of the truncation, totals below 4 gain nothing.
        GameData.Instance.EnergyCount += (int)(GameData.Instance.EnergyCount * 0.3f);
        Debug.Log("羁绊效果 能量石额外获得30%");
    }
    //羁绊 收集时间
    public void LinkEffectDoubleCoinTime()
    {
        GameData.Instance.doubleCoinTime += 3;
        Debug.Log("羁绊效果 双倍能量+3s");
    }
    //羁绊 复活
    public void LinkEffectReborn()
    {
        Debug.Log("羁绊效果 复活");
        // The counter is raised before the revive, and IsCallReborn allows the revive only while
        // it is still 0.
        GameData.Instance.rebornTimes += 1;
        PlayerController.Instance.Reborn();
    }

    public bool IsCallReborn()
    {
        int planeId = PlayerData.Instance.GetPlaneId();
        int wingId = PlayerData.Instance.GetWingId();
        if (planeId <= 0 || wingId <= 0)
        {
            return false;
        }

        int planeWingId = EquipPlaneData.Instance.GetWingId(planeId);
        if (wingId == planeWingId)
        {
            string effectType = EquipPlaneData.Instance.GetLinkEffectType(planeId);
            // True only for a matching pair with the Reborn link while no revive has been counted.
            if (effectType == "Reborn" && GameData.Instance.rebornTimes < 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 载入羽翼模型
    /// </summary>
    public void LoadPlaneModel()
    {
        int id = PlayerData.Instance.GetPlaneId();
        if (id <= 0)
            return;
        string prefabName = EquipPlaneData.Instance.GetPrefabName(id);
        // A model is spawned only when none is held, so calling this again keeps the current one;
        // RefreshModel unloads first in order to swap it.
        if (planeModelTransform == null)
        {
            planeModelTransform = particlePool.Spawn(prefabName);
            // Detached to the scene root, so the local position and rotation set next are also
            // world values.
            planeModelTransform.parent = null;
            planeModelTransform.localPosition = Vector3.zero;
            planeModelTransform.localRotation = Quaternion.identity;
            Vector3 scale = planeModelTransform.localScale;
            // The model starts at 20% of its prefab scale and tweens back to full size over 0.3
            // seconds with DOTween's overshooting OutBack ease.
            planeModelTransform.localScale = 0.2f * scale;
            planeModelTransform.DOScale(scale, 0.3f).SetEase(Ease.OutBack);
            modelScript = planeModelTransform.GetComponent<EquipPlaneModel>();
        }
    }

    /// <summary>
    /// 卸载羽翼模型
    /// </summary>
    public void UnLoadPlaneModel()
    {
        if(planeModelTransform != null)
        {
            // The model is stopped in the mode it was started in, mirroring SetShowType: show
            // modes call StopShow and Game mode calls StopFollow.
            if (modelScript.showType != EquipPlaneModel.ShowType.Game)
            {
                modelScript.StopShow();
            }
            else
            {
                modelScript.StopFollow();
            }
            // Re-parented under the pool before Despawn; both references are then cleared so
            // LoadPlaneModel can spawn a new model.
            planeModelTransform.parent = particlePool.transform;
            particlePool.Despawn(planeModelTransform);
            planeModelTransform = null;
            modelScript = null;
        }
    }

	public void RotatePlane(float angle)
	{
		// Turns the model by angle degrees about its own up axis, and needs a model to be loaded.
		planeModelTransform.Rotate(Vector3.up, angle);
	}

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StarRun()
    {
        if (planeModelTransform == null)
            return;

        // Rotation is reset before the model switches to following and is made visible.
        planeModelTransform.rotation = Quaternion.identity;
        SetShowType(EquipPlaneModel.ShowType.Game);
        ShowCurPlane();
    }

    /// <summary>
    /// 停止游戏
    /// </summary>
    public void StopRun()
    {
        if (planeModelTransform == null)
            return;

        // Plays the model's death state and a particle at its position; the model stays loaded
        // until UnLoadPlaneModel.
        modelScript.Dead();
        
        SceneParticleController.Instance.PlayParticle("liaoji_die", planeModelTransform.position, 2f);
    }

    public void RefreshModel()
    {
        UnLoadPlaneModel();
        LoadPlaneModel();
    }

    public void SetShowType(EquipPlaneModel.ShowType showType)
    {
        if(modelScript == null)
        {
            return;
        }
        modelScript.showType = showType;
        // Any non-Game type starts a show of that type; Game makes the model follow the player.
        if(showType != EquipPlaneModel.ShowType.Game)
        {
            modelScript.StartShow(showType);
        }
        else
        {
            modelScript.StartFollow();
        }
    }

    public void ShowCurPlane()
    {
        if (planeModelTransform == null)
            return;

        planeModelTransform.gameObject.SetActive(true);
    }

    public void HideCurPlane()
    {
        if (planeModelTransform == null)
            return;

        planeModelTransform.gameObject.SetActive(false);
    }

    public void ChangeFollowPlayer(Transform playerTrans)
    {
        if(modelScript == null)
        {
            return;
        }
        // Passes the new player transform on to the model; nothing happens when no model is
        // loaded.
        modelScript.ChangePlayerTransform(playerTrans);
    }


}

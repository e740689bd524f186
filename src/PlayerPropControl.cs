/*
 * Runs the player's timed power-ups (magnet, double coin, double score and protect shield) for one
 * run. Each Start method raises a flag in the shared GameData and loads a countdown. OnUpdate, fed
 * a delta by its caller, ticks each countdown and drives the matching GameUIPanel countdown. At
 * zero it calls the End method, which clears the flag and tears down the visuals. Start caches
 * sibling components. StartRun must run before StartMagnet or StartProtectShield, because it
 * supplies the pool and the transform control they use.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

//主人身上道具的管理

public class PlayerPropControl : MonoBehaviour {
    

    
    private SpawnPool particlePool;

    private PlayerMoveController playerMoveController;

    private PlayerParticleControl particleCon;
    private PlayerTransformControl transformCon;

    [HideInInspector]
    public bool isMagnet = false;
    private float magnetTime = 0;
    [HideInInspector]
    public Transform magnetModel = null;
    private float doubleCoinTime = 0;
    private float doubleScoreTime = 0;

    private float protectShieldTime = 0;
    /// <summary>
    /// Full length of the current shield, kept so the UI receives the remaining time as a fraction.
    /// </summary>
    private float allShieldTime;
    private Material shieldMaterial;

    private float shieldBrightness = 1f;

    public MagnetCheck magnetCheck;

    /// <summary>
    /// The model's pooled full scale, captured before the pop-in shrinks it.
    /// </summary>
    private Vector3 magnetScale = Vector3.one;

    private void Start()
    {
        playerMoveController = GetComponent<PlayerMoveController>();
        particleCon = GetComponent<PlayerParticleControl>();
    }
    public void StartRun()
    {
        particlePool = PoolManager.Pools["ParticlePool"];
        // The runner is still inactive here (PlayerController.StartRun activates it next), so the
        // search must include inactive children.
        transformCon = GetComponentInChildren<PlayerTransformControl>(true);
    }
    public void OnUpdate(float deltaTime)
    {
        OnMagnetUpdate(deltaTime);
        OnDoubleCoinUpdate(deltaTime);
        OnDoubleScoreUpdate(deltaTime);
        OnProtectShieldUpdate(deltaTime);
    }
    /// <summary>
    /// Ends every power-up unconditionally. EndDoubleScore halves ScoreMultiple only when double
    /// score was on.
    /// </summary>
    public void EndRun()
    {
        playerMoveController.EndRun();
        EndMagnet();
        EndProtectShield();
        EndDoubleCoin();
        EndDoubleScore();
    }

    public void PropEffect()
    {
        if (SingletonBase<QualitySetting>.Instance.IsHighQuality)//移动平台不显示这个粒子
        {
            SceneParticleController.Instance.PlayParticle("FX_chidauju01", transform.position, 1.2f, transform);
        }
        
    }

    #region 磁铁
    /// <summary>
    /// A repeat pickup while a model exists only resets the timer and blink state. A new model pops
    /// from 0.2x to its captured scale over 0.3 s with an overshoot ease.
    /// </summary>
    public void StartMagnet()
    {
        if (magnetModel == null)
        {
            magnetModel = particlePool.Spawn("MagnetModel");
            magnetModel.parent = null;
            magnetModel.localPosition = Vector3.zero;
            magnetModel.localRotation = Quaternion.identity;
            magnetScale = magnetModel.localScale;
            magnetModel.localScale = 0.2f * magnetScale;
            magnetModel.DOScale(magnetScale, 0.3f).SetEase(Ease.OutBack);
            magnetModel.GetComponent<MagnetModel>().SetStart();
        }
        
        magnetCheck.SetType(MagnetCheck.MType.Big);
        SingletonBase<GameData>.Instance.IsMagnet = true;
        magnetTime = SingletonBase<GameData>.Instance.magnetTime;
        isMagnet = true;
        magnetEndTips = false;
    }
    private void EndMagnet()
    {
        isMagnet = false;
        magnetCheck.SetType(MagnetCheck.MType.Normal);
        SingletonBase<GameData>.Instance.IsMagnet = false;
        GameUIPanel.Instance.StopMagnetCountDown();
        magnetEndTips = false;
        if (magnetModel != null)
        {
            magnetModel.GetComponent<MagnetModel>().SetEnd();
            // Restores full scale before despawning, so the next StartMagnet captures the real
            // scale instead of a shrunken one.
            magnetModel.localScale = magnetScale;
            magnetModel.parent = particlePool.transform;
            particlePool.Despawn(magnetModel);
            magnetModel = null;
        }
    }

    private bool magnetEndTips = false;
    private void OnMagnetUpdate(float deltaTime)
    {
        // Gates on the GameData flag, not on isMagnet; EndMagnet clears both together.
        if (!SingletonBase<GameData>.Instance.IsMagnet)
        {
            return;
        }
        //到达闪烁的时间
        if (!magnetEndTips)
        {
            // Tested before the decrement: with 3.01 s left, the blink starts on the next frame,
            // not this one.
            if (magnetTime < 3f)
            {
                magnetEndTips = true;
                magnetModel.GetComponent<MagnetModel>().StartShine();
            }
        }
        magnetTime -= deltaTime;
        GameUIPanel.Instance.MagnetCountDown(magnetTime);
        if (magnetTime <= 0)
        {
            EndMagnet();
        }
    }
    #endregion
    #region 双金币
    /// <summary>
    /// Only the first activation flips the flag and tells CreateSectionManager; a repeat just
    /// resets the timer. Ad-granted use lasts a fixed 20 s instead of the GameData duration.
    /// </summary>
    public void StartDoubleCoin(bool isAdSkill)
    {
        if (!SingletonBase<GameData>.Instance.IsDoubleCoin)
        {
            SingletonBase<GameData>.Instance.IsDoubleCoin = true;
            CreateSectionManager.Instance.SetDoubleCoin();
        }

        if (isAdSkill)
        {
            doubleCoinTime = 20f;
        }
        else
        {
            doubleCoinTime = SingletonBase<GameData>.Instance.doubleCoinTime;
        }
        MonoSingletonBase<EquipmentMgr>.Instance.CallLinkEffect(EquipLinkEffectType.DoubleEnergy);
    }
    private void EndDoubleCoin()
    {
        SingletonBase<GameData>.Instance.IsDoubleCoin = false;
        // SetDoubleCoin is called on both switches, each time after the flag has changed.
        CreateSectionManager.Instance.SetDoubleCoin();
        GameUIPanel.Instance.StopDoubleCoinCountDown();
    }
    private void OnDoubleCoinUpdate(float deltaTime)
    {
        if (!SingletonBase<GameData>.Instance.IsDoubleCoin)
        {
            return;
        }
        doubleCoinTime -= deltaTime;
        GameUIPanel.Instance.DoubleCoinCountDown(doubleCoinTime);
        if (doubleCoinTime <= 0)
        {
            EndDoubleCoin();
        }
    }
    #endregion

    #region 双倍积分
    public void StartDoubleScore()
    {
        // Doubling only on the off-to-on switch keeps repeat pickups from compounding. A multiple
        // of 3 becomes 6, a second pickup keeps it at 6, and the end halves it back to 3.
        if (!SingletonBase<GameData>.Instance.IsDoubleScore)
        {
            SingletonBase<GameData>.Instance.IsDoubleScore = true;
            SingletonBase<GameData>.Instance.ScoreMultiple *= 2;
        }
        doubleScoreTime = SingletonBase<GameData>.Instance.doubleScoreTime;
    }
    private void EndDoubleScore()
    {
        if (SingletonBase<GameData>.Instance.IsDoubleScore)
        {
            SingletonBase<GameData>.Instance.ScoreMultiple /= 2;
        }
        SingletonBase<GameData>.Instance.IsDoubleScore = false;
        GameUIPanel.Instance.StopDoubleScoreCountDown();
    }
    private void OnDoubleScoreUpdate(float deltaTime)
    {
        if (!SingletonBase<GameData>.Instance.IsDoubleScore)
        {
            return;
        }
        doubleScoreTime -= deltaTime;
        GameUIPanel.Instance.DoubleScoreCountDown(doubleScoreTime);
        if (doubleScoreTime <= 0)
        {
            EndDoubleScore();
        }
    }
    #endregion

    #region 护盾
    public void StartProtectShield(float time = 0)
    {
        // Starting a shield clears any dizziness first.
        PlayerController.Instance.EndDizz();
        SingletonBase<GameData>.Instance.IsProtectShield = true;
        // Zero or negative time means the GameData default is used; StartProtectShield(5) gives a
        // 5 s shield regardless of that default.
        protectShieldTime = time <= 0 ? SingletonBase<GameData>.Instance.protectShieldTime : time;
        allShieldTime = protectShieldTime;
        transformCon.ShowHuJia();
        particleCon.ShowParticle(PlayerParticleControl.PlayerParticleType.Shield, parent: transform);
        isShieldEndTips = false;
        //获取shader
        SkinnedMeshRenderer render = transformCon.hujia.GetComponent<SkinnedMeshRenderer>();
        // Keeps the shared material so ShieldShine can pulse its brightness. Because it is the
        // shared one, the change reaches every renderer using that material.
        shieldMaterial = render.sharedMaterial;
    }
    //护盾闪烁
    private void ShieldShine()
    {
        // One loop ramps brightness to 10 in 0.2 s and back to 1 in 0.3 s. Six loops last 3 s,
        // matching the 3 s warning window in OnProtectShieldUpdate.
        var sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => { return shieldBrightness; }, x => { shieldBrightness = x; }, 10, 0.2f));
        sequence.Append(DOTween.To(() => { return shieldBrightness; }, x => { shieldBrightness = x; }, 1, 0.3f));
        sequence.OnUpdate(() => {
            shieldMaterial.SetFloat("_Brightness", shieldBrightness);
        });
        sequence.SetLoops(6);
    }
    public void EndProtectShield()
    {
        isShieldEndTips = false;
        SingletonBase<GameData>.Instance.IsProtectShield = false;
        GameUIPanel.Instance.StopSheildCountDown();
        transformCon.HideHujia();
        particleCon.HideParticle(PlayerParticleControl.PlayerParticleType.Shield);
    }
    private bool isShieldEndTips = false;
    private void OnProtectShieldUpdate(float deltaTime)
    {
        if (!SingletonBase<GameData>.Instance.IsProtectShield)
        {
            return;
        }
        //护盾模式下无敌
        if (SingletonBase<GameData>.Instance.IsAircraft)
        {
            return;
        }
        protectShieldTime -= deltaTime;

        //进入判断，将要结束
        if (!isShieldEndTips)
        {
            if (protectShieldTime < 3f)
            {
                isShieldEndTips = true;
                ShieldShine();
            }
        }

        // With 10 s total and 4 s left, this sends 0.4. It can dip below zero on the final frame
        // before EndProtectShield runs.
        float percent = protectShieldTime / allShieldTime;
        GameUIPanel.Instance.SheildCountDown(percent);
        if (protectShieldTime <= 0)
        {
            EndProtectShield();
        }
    }
    #endregion
}

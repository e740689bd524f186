/*
 * Collectible energy coin that shows a single or a double model depending on
 * GameData.IsDoubleCoin. It spins while near the player, and once Magnet is called it flies toward
 * the player or the magnet model until it passes the target on z. GetItem hides the coin and adds
 * 1 or 2 to the energy count and to each task counter that applies. InitData must run before
 * OnUpdate, because it caches the transform and player references the update and magnet code read.
 */
using UnityEngine;
using DG.Tweening;

public class CoinProp : PropBase
{
    public Transform singleTran;
    public Transform double1Tran;
    public Transform double2Tran;
    public Transform singlePSTran;
    public Transform doublePSTran;
    private Transform mselfTran;
    private bool isMagnet = false;
    private PlayerPropControl propControl;
    private Vector3 targetPos;
    private Transform targetTran;
    private float maxMagnetDistance = 15;
    private Vector3 singleTranRotate;

    public override void InitData(int id)
    {
        base.InitData(id);
        targetTran = PlayerController.Instance.transform;
        propControl = PlayerController.Instance.playerPropController;
        isMagnet = false;
        // Seeded here but overwritten each frame in OnUpdate with that frame's delta.
        singleTranRotate = new Vector3(0, SectionSettingData.Instance.coinRotateSpeed * Time.deltaTime, 0);
        if (mselfTran == null)
        {
            mselfTran = this.transform;
        }
        // Called with false so a freshly spawned coin switches models without the bounce tween.
        this.SetDoubleCoin(false);
    }
    /// <summary>
    /// Gives all three models the same local y rotation, in degrees.
    /// </summary>
    public void SetEulerAngles(float angle) {
        
        singleTran.localEulerAngles =new Vector3(0,angle,0) ;
        double1Tran.localEulerAngles = new Vector3(0, angle, 0);
        double2Tran.localEulerAngles = new Vector3(0, angle, 0); 
    }

    /// <summary>
    /// Turns on either the single model and its particle, or the two double models and their
    /// particle. On high quality with isAnim, tweens the parent to local y 1 over 0.3 s, then to
    /// 0.5 after a 0.3 s delay. Low quality turns both particles off after that choice.
    /// </summary>
    public void SetDoubleCoin(bool isAnim = true) {
        if (SingletonBase<GameData>.Instance.IsDoubleCoin) {
            this.singleTran.gameObject.SetActive(false);
            this.double1Tran.gameObject.SetActive(true);
            this.double2Tran.gameObject.SetActive(true);
            this.singlePSTran.gameObject.SetActive(false);
            this.doublePSTran.gameObject.SetActive(true);
        } else {
            this.singleTran.gameObject.SetActive(true);
            this.double1Tran.gameObject.SetActive(false);
            this.double2Tran.gameObject.SetActive(false);
            this.singlePSTran.gameObject.SetActive(true);
            this.doublePSTran.gameObject.SetActive(false);
        }
        
        if (SingletonBase<QualitySetting>.Instance.IsHighQuality && isAnim)
        {
            this.singleTran.parent.DOLocalMoveY(1, 0.3f).SetEase(Ease.OutBack);
            this.singleTran.parent.DOLocalMoveY(0.5f, 0.3f).SetDelay(0.3f).SetEase(Ease.OutBack);
        }
        if (SingletonBase<QualitySetting>.Instance.IsLowQuality)
        {
            this.singlePSTran.gameObject.SetActive(false);
            this.doublePSTran.gameObject.SetActive(false);
        }

    }

    public override void GetItem()
    {    
        base.GetItem();
        // Hidden first, and isMagnet cleared, so OnUpdate stops pulling a collected coin.
        this.Hide();
        this.isMagnet = false;
        AudioManager.Instance.PlaySound(SoundName.GetEnergy);
        Transform playerTran = PlayerController.Instance.transform;
        if (SingletonBase<QualitySetting>.Instance.IsHighQuality)
        {
            // Plays only on high quality. The effect is attached to the magnet model when the
            // player's magnet is active, otherwise just above the player.
            if (propControl.isMagnet)
            {
                SceneParticleController.Instance.PlayParticle("FX_nengliangshi01", propControl.magnetModel.position + new Vector3(0, 0.1f, 0.3f), 0.5f, propControl.magnetModel);
            }
            else
            {
                SceneParticleController.Instance.PlayParticle("FX_nengliangshi01", playerTran.position + playerTran.up * 0.6f, 0.5f, playerTran);
            }
        }
        // Double coins add 2 to each counter below and single coins add 1. The magnet, fly and
        // no-prop counters change only when their condition holds.
        if (SingletonBase<GameData>.Instance.IsDoubleCoin)
        {
            SingletonBase<GameData>.Instance.EnergyCount += 2;
            SingletonBase<GameData>.Instance.TaskCollectCoin += 2;
            if (SingletonBase<GameData>.Instance.IsMagnet)
            {
                SingletonBase<GameData>.Instance.TaskCollectCoinByMagnet += 2;
            }
            if (SingletonBase<GameData>.Instance.IsAircraft)
            {
                SingletonBase<GameData>.Instance.TaskColletCoinByFly += 2;
            }
            if (!SingletonBase<PlayerData>.Instance.GetCurrentTaskFinishState() && !SingletonBase<GameData>.Instance.IsGetedProp)
            {
                SingletonBase<GameData>.Instance.TaskSingleNoGetPropCollectEnergy += 2;
            }
        } else
        {
            SingletonBase<GameData>.Instance.EnergyCount++;
            SingletonBase<GameData>.Instance.TaskCollectCoin++;
            if (SingletonBase<GameData>.Instance.IsMagnet)
            {
                SingletonBase<GameData>.Instance.TaskCollectCoinByMagnet++;
            }
            if (SingletonBase<GameData>.Instance.IsAircraft)
            {
                SingletonBase<GameData>.Instance.TaskColletCoinByFly++;
            }
            if (!SingletonBase<PlayerData>.Instance.GetCurrentTaskFinishState() && !SingletonBase<GameData>.Instance.IsGetedProp)
            {
                SingletonBase<GameData>.Instance.TaskSingleNoGetPropCollectEnergy++;
            }
        }
        // Records when this pickup happened in GameTime.RunTime, which advances with scaled time.
        SingletonBase<GameData>.Instance.PreTimeColletCoin = SingletonBase<GameTime>.Instance.RunTime;
    }

    public override void OnUpdate(float deltaTime) {
        var playerSelfTran = PlayerController.Instance.selfTran;
        // Distance ahead of the player along z. Beyond 20, both spinning and magnet movement are
        // skipped for this frame.
        float dis = mselfTran.position.z - playerSelfTran.position.z;
        if (dis > 20)
        {
            return;
        }
        else
        {
            if (!SingletonBase<QualitySetting>.Instance.IsLowQuality)
            {
                if (singleTran.gameObject.activeInHierarchy)
                {
                    // The step is coinRotateSpeed degrees per second times this frame's delta, so
                    // the spin speed does not depend on frame rate.
                    singleTranRotate.y = SectionSettingData.Instance.coinRotateSpeed * deltaTime;
                    singleTran.Rotate(singleTranRotate);
                }

                // The double models copy the single model's angles. When only they are active the
                // single model is not rotated, so they keep its last angle.
                if (double1Tran.gameObject.activeInHierarchy)
                {
                    double1Tran.localEulerAngles = singleTran.localEulerAngles;
                }
                if (double2Tran.gameObject.activeInHierarchy)
                {
                    double2Tran.localEulerAngles = singleTran.localEulerAngles;
                }
            }
        }
        if (this.isMagnet && base.gameObject.activeInHierarchy) {
            this.OnUpdateMagnet(deltaTime);
        }
    }
     
    /// <summary>
    /// Starts the pull toward the player; OnUpdateMagnet then moves the coin each frame until it is
    /// picked up.
    /// </summary>
    public void Magnet () {
        this.isMagnet = true;
        this.targetTran = PlayerController.Instance.transform;
    }

    /// <summary>
    /// The target is the magnet model, or the player raised by 0.3, shifted forward by the magnet
    /// offset (plus 0.2 for moving coins). Speed is 100 * t per second, with t = 1 - distance/10
    /// clamped to 0..1. At distance 5 the coin moves 50 units per second; at 10 or more it does not
    /// move. Pickup fires once the coin is at or behind the target on z.
    /// </summary>
    private void OnUpdateMagnet(float deltaTime) {
        float forward = SectionSettingData.Instance.GetMagnetForward();
        if (isMoving) {
            forward += 0.2f;
        }
        if (propControl.isMagnet)
        {
            targetPos = propControl.magnetModel.position + Vector3.forward * forward;
        }else
        {
            targetPos = targetTran.position + Vector3.up * 0.3f + Vector3.forward * forward;
        }

        float dis = Vector3.Distance(transform.position, targetPos);
        float maxDis = 10;
        float t = Mathf.Clamp01(1f - dis / maxDis);
        this.transform.position = Vector3.MoveTowards (transform.position, targetPos, 100 * t * deltaTime);
        if (this.transform.position.z <= targetPos.z) {
            GetItem();
        }
    }
}

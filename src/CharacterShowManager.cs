/*
 * Owns the pool of selectable character models shown in menus and hands the selected one over to
 * gameplay. Init spawns one instance per model data row under characterTran, hides them all and
 * activates the player's saved selection; it must run before any method that touches curCharacter
 * or characterList. Selection changes hide the current model and show another, while poses, show
 * animations, wings and particles act on curCharacter. SetToStartRun and SetToUIShow move the
 * selected model between the player and the menu root, and the isInGame flag they set blocks the
 * menu entrance animations during play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CharacterShowManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last instance to wake is the one kept.
    /// </summary>
    public static CharacterShowManager Instance;

    public enum ShowType
    {
        UpgradeBuilding,
        Celebrat,
        MainPanel,
        DetailPanel,
        GameEndPanel
    }

    public ShowType showType = ShowType.MainPanel;

    public Transform characterTran;//room character 人物根路径

    private PathologicalGames.SpawnPool modelPool;

    /// <summary>
    /// Position i - 1 in this list holds the model created for data row i.
    /// </summary>
    private List<CharacterInstance> characterList = new List<CharacterInstance>();

    private CharacterInstance curCharacter;

    /// <summary>
    /// Zero-based position in characterList; the switch methods wrap it within 0..characterCount-1.
    /// </summary>
    public int curSelectedIndex;//当前角色的索引

    private int characterCount;//角色数量

    public bool isCurRoleJumpIn;

    /// <summary>
    /// Local offset at which the models stand under their parent, slightly above the origin.
    /// </summary>
    private Vector3 playerStandPos = new Vector3(0f, 0.03f, 0f);

    /// <summary>
    /// Next show variant for CurRoleShowAnimate, cycling 0, 1, 2.
    /// </summary>
    private int playerShowAnimateIndex = 0;

    [Header("主界面Mag位置")]
    public ShowCharacterConfigure mainShowConfig;
    [Header("角色信息Mag位置")]
    public ShowCharacterConfigure detailShowConfig;
    [Header("结算Mag位置")]
    public ShowCharacterConfigure gameEndShowConfig;
    [Header("升级Mag位置")]
    public ShowCharacterConfigure upgradeShowConfig;
    [Header("庆祝Mag位置")]
    public ShowCharacterConfigure CelebraShowConfig;

    public float anmTime = 0.2f;
    /// <summary>
    /// True between SetToStartRun and SetToUIShow; while set, RoleEnterFromLeft and
    /// RoleEnterFromRight do nothing.
    /// </summary>
    bool isInGame = false;

    //旋转
    public System.Action<float> rotateCharacterAction;
    /// <summary>
    /// Both actions are wired in Init and stay null until it has run.
    /// </summary>
    public System.Action<float> rotatePlaneAction;
 
    private void Awake()
    {
        Instance = this;
    }

    public void StartRoleShow()
    {
        // Started by name, so stopping it needs StopCoroutine with the same string or
        // StopAllCoroutines.
        StartCoroutine("IERoleShow");
    }

    public void Init()
    {
        modelPool = PathologicalGames.PoolManager.Pools["ModelPool"];
        characterCount = SingletonBase<ModelData>.Instance.GetDataRow();

        for (int i = 1; i <= characterCount; i++)
        {
            // curCharacter serves as a scratch reference for each new model here and is reassigned
            // to the selected one after the loop.
            curCharacter = new CharacterInstance();
            //id 与数据行id因为xls文档原因相差1
            curCharacter.modelId = Util.GetModelId(i);
            curCharacter.modelName = SingletonBase<ModelData>.Instance.GetName(curCharacter.modelId);
            curCharacter.prefabName = SingletonBase<ModelData>.Instance.GetPrefabName(curCharacter.modelId);
            //创建角色模型
            curCharacter.modelTran = modelPool.Spawn(curCharacter.prefabName, characterTran);
            curCharacter.animManager = curCharacter.modelTran.GetComponent<AnimatorManager>();
            characterList.Add(curCharacter);

            //为所有角色Prefab设置Layer为Player
            Util.ChangeLayer(curCharacter.modelTran, LayerMask.NameToLayer("Player"), true);
            // Each model is hidden right after spawning so that only the selected one shows.
            curCharacter.modelTran.gameObject.SetActive(false);
            curCharacter.modelTran.localPosition = playerStandPos;
        }
        //获得当前选择模型的Index
        curSelectedIndex = Util.GetModelIndex(SingletonBase<PlayerData>.Instance.GetSelectedModel()) - 1;
        curCharacter = characterList[curSelectedIndex];
        curCharacter.modelTran.localPosition = playerStandPos;
        curCharacter.modelTran.gameObject.SetActive(true);
        curCharacter.animManager.Idle();

        // The wing is applied to curCharacter's own components, so it must follow the model
        // switch.
        RefreshWing();

        MonoSingletonBase<EquipmentMgr>.Instance.LoadPlaneModel();
        MonoSingletonBase<EquipmentMgr>.Instance.SetShowType(EquipPlaneModel.ShowType.MainInterface);
        rotateCharacterAction = RotateCharacter;
        rotatePlaneAction = MonoSingletonBase<EquipmentMgr>.Instance.RotatePlane;
    }

    public void Reset()
    {
        // Same index computation as Init; models are swapped only when the saved selection differs
        // from the one on screen.
        int selectedModelId = Util.GetModelIndex(SingletonBase<PlayerData>.Instance.GetSelectedModel()) - 1;
        if (curCharacter != characterList[selectedModelId])
        {
            curCharacter.modelTran.gameObject.SetActive(false);
            //获得当前选择模型的Index
            curCharacter = characterList[selectedModelId];
            curCharacter.modelTran.gameObject.SetActive(true);
            curSelectedIndex = selectedModelId;
        }
    }

    public CharacterInstance GetCharacter()
    {
        int index = Util.GetModelIndex(SingletonBase<PlayerData>.Instance.GetSelectedModel()) - 1;
        return characterList[index];
    }

    /// <summary>
    /// 切换上一个角色
    /// </summary>
    public void ShowPreCharacter(bool isDetailShow = false)
    {
        curCharacter.modelTran.gameObject.SetActive(false);
        curSelectedIndex--;
        // Wraps around: with 4 characters, going back from index 0 lands on 3.
        if (curSelectedIndex < 0)
        {
            curSelectedIndex = characterCount - 1;
        }
        //获取model 索引
        curCharacter = characterList[curSelectedIndex];
        curCharacter.modelTran.gameObject.SetActive(true);
        if (isDetailShow)
        {
            curCharacter.animManager.Select();
        }
        else
        {
            // Show with default arguments plays variant 1 with no callback.
            curCharacter.animManager.Show();
        }

        RefreshWing();
    }

    /// <summary>
    /// 切换下一个角色
    /// </summary>
    public void ShowNextCharacter(bool isDetailShow = false)
    {
        curCharacter.modelTran.gameObject.SetActive(false);
        curSelectedIndex++;
        // Wraps forward: with 4 characters, index 3 advances to 4 and is reset to 0.
        if (curSelectedIndex >= characterCount)
        {
            curSelectedIndex = 0;
        }
        //获取model 索引
        curCharacter = characterList[curSelectedIndex];
        curCharacter.modelTran.gameObject.SetActive(true);
        if (isDetailShow)
        {
            curCharacter.animManager.Select();
        }
        else
        {
            curCharacter.animManager.Show();
        }

        RefreshWing();
    }

    private void RotateCharacter(float angle)
    {
        curCharacter.modelTran.Rotate(Vector3.up, angle);
    }

    /// <summary>
    /// 隐藏当前角色
    /// </summary>
    public void HideCurChar()
    {
        curCharacter.modelTran.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示当前角色
    /// </summary>
    public void ShowCurChar()
    {
        curCharacter.modelTran.gameObject.SetActive(true);
    }

    /// <summary>
    /// 获得当前人物眩晕特效路径
    /// </summary>
    /// <returns></returns>
    public Transform GetCurRoleXuanYunTran()
    {
        // Returns null when the model has no child at that path.
        Transform xuanyunTran = curCharacter.modelTran.Find("xuanyun");
        return xuanyunTran;
    }

    /// <summary>
    /// 显示当前角色道具升级时的粒子效果
    /// </summary>
    public void ShowCurRolePropUpgradeParticle()
    {
        Transform curRoleTran = curCharacter.modelTran;
        SceneParticleController.Instance.PlayParticle("FX_daojushengji01", curRoleTran.position, 2.0f, null);
    }

    public void ShowStartBuildingUpgrade()
    {
    }

    public void ShowEndBuildingUpgrade()
    {
    }

    public void ShowEndCelebrate()
    {
        curCharacter.modelTran.localPosition = Vector3.zero;
        curCharacter.modelTran.localRotation = Quaternion.identity;
    }

    public void ShowCurRolePropUpgrade()
    {
        // Checks layer 0 first, so calling again while propUpgrade is already playing does not
        // restart it.
        if (!curCharacter.animManager.anim.GetCurrentAnimatorStateInfo(0).IsName(AnimatorNameDefine.PropUpgrade))
        {
            curCharacter.animManager.PropUpgrade();
        }
    }

    public void ShowWin()
    {
        curCharacter.animManager.Win();
    }

    public void GetProp()
    {
        curCharacter.animManager.GetProp();

        // Blocks player input for 0.9 seconds while the pickup animation plays.
        PlayerController.Instance.playerInputController.LockInput(0.9f);
    }

    /// <summary>
    /// 从左边进入场景
    /// </summary>
    public void RoleEnterFromLeft()
    {
        // Menu entrance animations are skipped while the model is attached to the in-game player.
        if (isInGame)
        {
            return;
        }
        // Reparented to this object, not characterTran, with its local transform reset so the
        // entrance always starts from the same pose.
        curCharacter.modelTran.parent = this.transform;
        curCharacter.modelTran.localPosition = playerStandPos;
        curCharacter.modelTran.localScale = Vector3.one;
        curCharacter.modelTran.localRotation = Quaternion.identity;
        curCharacter.animManager.EnterSceneLeft();
    }

    /// <summary>
    /// 从右边进入场景
    /// </summary>
    public void RoleEnterFromRight()
    {
        if (isInGame)
        {
            return;
        }
        curCharacter.modelTran.parent = this.transform;
        curCharacter.modelTran.localPosition = playerStandPos;
        curCharacter.modelTran.localScale = Vector3.one;
        curCharacter.modelTran.localRotation = Quaternion.identity;
        curCharacter.animManager.EnterSceneRight();
    }

    /// <summary>
    /// 播放当前角色的Show动画
    /// </summary>
    public void CurRoleShowAnimate()
    {
        // Reset before use, so only 0, 1 or 2 is passed on; Show's alternating variant 3 is never
        // requested here.
        if (playerShowAnimateIndex > 2)
        {
            playerShowAnimateIndex = 0;
        }
        int showIndex = playerShowAnimateIndex;
        curCharacter.animManager.Show(showIndex);
        // The particle effect uses the same variant number as the animation.
        curCharacter.modelTran.GetComponent<PlayerShowParticleController>().ShowParticle(showIndex);
        playerShowAnimateIndex++;
    }

    public void CurRoleIdle()
    {
        curCharacter.animManager.Idle();
        HideCurRoleShowParticle();
    }

    public void HideCurRoleShowParticle()
    {
        curCharacter.modelTran.GetComponent<PlayerShowParticleController>().HideParticle();
    }

    /// <summary>
    /// 角色Show动画，5秒后进入动画，10秒间隔动画
    /// </summary>
    IEnumerator IERoleShow()
    {
        // First attempt after 5 seconds, then one check every 10 seconds for as long as the
        // coroutine runs.
        yield return new WaitForSeconds(5.0f);

        while (true)
        {
            Animator curRoleAnimator = curCharacter.animManager.anim;
            AnimatorStateInfo curRoleStateInfo = curRoleAnimator.GetCurrentAnimatorStateInfo(0);
            // Plays a show only when the model is idle on layer 0 and the main interface panel is
            // open, so it does not cut into another animation.
            if (curRoleStateInfo.IsName(AnimatorNameDefine.IdleState) && UIManager.Instance.CurrentPanelType == PanelType.MaininterfacePanel)
            {
                CurRoleShowAnimate();
            }
            yield return new WaitForSeconds(10.0f);
        }
    }

    public void ShowCurRoleJumpIn()
    {
        // Assigning Transform.parent keeps the world position, so the model stays in place while
        // leaving this object's hierarchy.
        curCharacter.modelTran.parent = this.transform.parent;
        curCharacter.animManager.JumpInScene();
        isCurRoleJumpIn = true;
    }

    public void ShowCurRoleJumpOut()
    {
        isCurRoleJumpIn = false;
        // Jump-out reattaches the model to this object and resets its local pose before triggering
        // the animation.
        curCharacter.modelTran.parent = this.transform;
        curCharacter.modelTran.localPosition = playerStandPos;
        curCharacter.modelTran.localScale = Vector3.one;
        curCharacter.modelTran.localRotation = Quaternion.identity;
        curCharacter.animManager.JumpOutScene();
    }

    public void RefreshWing()
    {
        int curWingID = SingletonBase<PlayerData>.Instance.GetWingId();

        // Reads the wing id from player data and applies it to the current model's
        // PlayerTransformControl.
        PlayerTransformControl playerTransformControl = curCharacter.modelTran.GetComponent<PlayerTransformControl>();
        playerTransformControl.ShowWing(curWingID);
    }

    public bool GetIdleState()
    {
        Animator curRoleAnimator = curCharacter.animManager.anim;
        return curRoleAnimator.GetCurrentAnimatorStateInfo(0).IsName(AnimatorNameDefine.IdleState);
    }

    public void ShowCharMagByType(ShowType showType)
    {
        this.showType = showType;

        // Stops any unfinished position, rotation or scale tween on characterTran so the new ones
        // do not run alongside it.
        DOTween.Kill(characterTran);
        // UpgradeBuilding and Celebrat have no case, so for them only showType changes and running
        // tweens stop where they are.
        switch (showType)
        {
            case ShowType.MainPanel:
                characterTran.DOLocalMove(mainShowConfig.pos, anmTime);

                characterTran.DOLocalRotate(mainShowConfig.rotation, anmTime);
                // The config scale is uniform: a value of 1.5 tweens the root to (1.5, 1.5, 1.5)
                // over anmTime seconds.
                characterTran.DOScale(mainShowConfig.scale * Vector3.one,anmTime);
                break;
            case ShowType.DetailPanel:
                characterTran.DOLocalMove(detailShowConfig.pos, anmTime);
                characterTran.DOLocalRotate(detailShowConfig.rotation, anmTime);
                characterTran.DOScale(detailShowConfig.scale * Vector3.one,anmTime);
                break;
            case ShowType.GameEndPanel:
                characterTran.DOLocalMove(gameEndShowConfig.pos, anmTime);
                characterTran.DOLocalRotate(gameEndShowConfig.rotation, anmTime);
                characterTran.DOScale(gameEndShowConfig.scale * Vector3.one,anmTime);
                break;           
        }
    }
    

    public void SetToStartRun()
    {
        isInGame = true;
        // Uses the saved selection through GetCharacter rather than curCharacter.
        CharacterInstance info = GetCharacter();
        // Attached to the PlayerController so the model moves with the player during a run.
        info.modelTran.parent = PlayerController.Instance.transform;
        info.modelTran.localPosition = playerStandPos;
        info.modelTran.localScale = Vector3.one;

        info.modelTran.gameObject.SetActive(true);

        // Menu show particles are hidden so they do not follow the model into the game.
        HideCurRoleShowParticle();
    }

    public void SetToUIShow()
    {
        isInGame = false;
        CharacterInstance info = GetCharacter();
        // Back under characterTran, so ShowCharMagByType tweens move it again.
        info.modelTran.parent = characterTran;
        info.modelTran.localPosition = playerStandPos;
        info.modelTran.localScale = Vector3.one;
        info.modelTran.gameObject.SetActive(true);
    }
}

/*
 * Places a model near the player and moves it there smoothly, in one of two ways. In Game mode,
 * StartFollow adds OnUpdate to GameController.updateAction, so the model follows player plus
 * offsetPos on game time and stops moving while the run is paused or over. In the other modes,
 * this component's own Update eases the model toward player plus showOffsetPos, where
 * showOffsetPos depends on the show type. StartFollow and StartShow both call Init first, which
 * stores the transforms that Update and OnUpdate read. In show mode a looping coroutine also makes
 * the animator play its show animation from time to time.
 */
using UnityEngine;
using System.Collections;

public class EquipPlaneModel : MonoBehaviour
{
    public enum ShowType
    {
        MainInterface,
        EquipPanel,
        Game,
        GameEndPanel
    }

    public  Vector3 offsetPos;
    public Vector3 uiOffsetPos;
    public Vector3 mainInterfaceOffsetPos;
    public Vector3 gameEndOffsetPos;
    public Vector3 showRotate = Vector3.zero;
    public float followSpeed;
    public float rotateSpeed;

    Transform playerTran;
    Transform selfTran;

    EquipPlaneAnimator animator;
    public Vector3 showOffsetPos;
    public EquipPlaneModel.ShowType showType;
    /// <summary>
    /// Stores the player transform from the PlayerController singleton and this object's own
    /// transform. The animator is looked up only once and then reused.
    /// </summary>
    private void Init()
    {
        playerTran = PlayerController.Instance.transform;
        selfTran = transform;
        if (animator == null)
        {
            animator = GetComponent<EquipPlaneAnimator>();
        }
    }

    /// <summary>
    /// Switches to a new target but does not call Init, so selfTran must already be set by an
    /// earlier StartFollow or StartShow. The offset comes from the current showType, and Game or
    /// any type not listed keeps uiOffsetPos. The model then jumps straight to the new spot.
    /// </summary>
    public void ChangePlayerTransform(Transform playerTrans)
    {
        playerTran = playerTrans;
        showOffsetPos = uiOffsetPos;
        switch (showType)
        {
            case EquipPlaneModel.ShowType.EquipPanel:
                showOffsetPos = uiOffsetPos;
                break;
            case EquipPlaneModel.ShowType.MainInterface:
                showOffsetPos = mainInterfaceOffsetPos;
                break;
            case EquipPlaneModel.ShowType.GameEndPanel:
                showOffsetPos = gameEndOffsetPos;
                break;
        }
        selfTran.position = playerTran.position + showOffsetPos;
    }

    /// <summary>
    /// Jumps to the player-relative spot with no rotation before following begins, so the first
    /// Lerp starts from the right place. It stops the show loop because show animations are not
    /// wanted during a run.
    /// </summary>
    public void StartFollow()
    {
        Init();
        showType = EquipPlaneModel.ShowType.Game;
        selfTran.position = playerTran.position + offsetPos;
        selfTran.rotation = Quaternion.identity;

        GameController.Instance.updateAction += OnUpdate;
        StopCoroutine("IEModelShow");
        animator.Idle();
        animator.SetParticleActive(true);
    }

    public void StopFollow()
    {
        // Sets MainInterface so Update takes over again, easing toward whatever showOffsetPos was
        // last chosen.
        GameController.Instance.updateAction -= OnUpdate;
        showType = EquipPlaneModel.ShowType.MainInterface;
    }

    public void StartShow(EquipPlaneModel.ShowType showType = EquipPlaneModel.ShowType.MainInterface)
    {
        Init();
        // The parameter hides the field, so this is needed to store it. Passing Game falls through
        // to uiOffsetPos.
        this.showType = showType;
        showOffsetPos = uiOffsetPos;
        switch (showType)
        {
            case EquipPlaneModel.ShowType.EquipPanel:
                showOffsetPos = uiOffsetPos;
                break;
            case EquipPlaneModel.ShowType.MainInterface:
                showOffsetPos = mainInterfaceOffsetPos;
                break;
            case EquipPlaneModel.ShowType.GameEndPanel:
                showOffsetPos = gameEndOffsetPos;
                break;
        }
        selfTran.position = playerTran.position + showOffsetPos;
        selfTran.rotation = Quaternion.Euler(showRotate);
        // The loop is stopped before it is restarted so that two loops never run at once. Unity
        // cannot start a coroutine on an inactive object, so it is started only while the object
        // is active.
        StopCoroutine("IEModelShow");
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine("IEModelShow");
        }
        animator.SetParticleActive(true);
        animator.Idle();
    }

    public void StopShow()
    {
        StopCoroutine("IEModelShow");
    }

    void Update()
    {
        if (showType != EquipPlaneModel.ShowType.Game)
        {
            // The model moves a share of the remaining distance each frame. For example, deltaTime
            // 0.02 with followSpeed 5 closes 10% of the gap. Lerp limits that share to at most 1.
            selfTran.position = Vector3.Lerp(selfTran.position, playerTran.position + showOffsetPos, Time.deltaTime *
                followSpeed);
        }
    }

    private void OnUpdate(float delta)
    {
        // Uses GameTime's scaled delta passed in by GameController, so following stops whenever
        // the game's Update returns early.
        selfTran.position = Vector3.Lerp(selfTran.position, playerTran.position + offsetPos, delta * followSpeed);
    }

    public void Dead()
    {
        animator.Dead();
        animator.SetParticleActive(false);
    }

    /// <summary>
    /// Shows at 6 s, then every 10 s after (16, 26, ...) until StopCoroutine ends it.
    /// </summary>
    IEnumerator IEModelShow()
    {
        yield return new WaitForSeconds(6.0f);
        while (true)
        {
            animator.Show();
            yield return new WaitForSeconds(10.0f);
        }
    }

}

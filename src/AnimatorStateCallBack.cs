/*
 * State machine behaviour that mirrors animation into gameplay: when a listed state is entered, it
 * writes the matching PlayerMoveState into the player's move controller, or for upgradeToIdle
 * resets the showcase character's pose. AnimatorManager.Init assigns animatorController, and the
 * move controller is fetched lazily from the PlayerController singleton.
 */
using UnityEngine;

public class AnimatorStateCallBack : StateMachineBehaviour
{
    private PlayerMoveController _playerMove;
    [HideInInspector]
    public AnimatorManager animatorController;

    PlayerMoveController playerMove
    {
        get
        {
            // Resolved on first use, then cached in _playerMove for later state entries.
            if (_playerMove == null)
            {
                _playerMove = PlayerController.Instance.playerMoveController;
            }
            return _playerMove;
        }
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Only the first matching branch runs; states not listed, such as idle, show or fly.fly,
        // leave playerState unchanged.
        if (stateInfo.IsName(AnimatorNameDefine.RunState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Run;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.RollState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Roll;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.QuickRollState))
        {
            // Quick roll shares the Roll move state with the normal roll.
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Roll;
        } 
        else if (stateInfo.IsName(AnimatorNameDefine.PreFlyState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Fly;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.JumpState) || stateInfo.IsName(AnimatorNameDefine.JumpDownState) || stateInfo.IsName(AnimatorNameDefine.JumpLandState))
        {
            // The take-off, falling and landing parts of a jump all count as Jump.
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Jump;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.DeadState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.Dead;
        }
        else if (stateInfo.IsName(AnimatorNameDefine.FallDownState))
        {
            playerMove.playerState = PlayerMoveController.PlayerMoveState.FallDown;
        }    
        else if (stateInfo.IsName(AnimatorNameDefine.UpgradeToIdle))
        {
            // Entering upgradeToIdle puts the showcase character back at its parent's origin with
            // no rotation.
            CharacterShowManager.Instance.ShowEndCelebrate();
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animatorController == null)
        {
            return;
        }
    }
}

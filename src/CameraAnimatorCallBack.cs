using UnityEngine;

public class CameraAnimatorCallBack : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Hands control back from the animator once the StartCamera intro state has finished.
        if (stateInfo.IsName("StartCamera"))
        {
            PlayerCamera.Instance.StopCameraAnimator();
        }
    }
}

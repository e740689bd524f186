/*
 * Shows the object only while the player is grounded, checked on each OnUpdate call. While the
 * player is dead, the state is left as it is.
 */
using UnityEngine;

public class ShadowController : MonoBehaviour {

    public void OnUpdate(float deltaTime)
    {
        if (SingletonBase<GameData>.Instance.IsDead) { return; }
        if(PlayerController.Instance.playerMoveController.IsPlayerGrounded())
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

          
    }
}

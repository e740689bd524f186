/*
 * Visual magnet that trails the player at offsetPos and can flash. SetStart must run first: it
 * caches transforms and material and subscribes OnUpdate to GameController's per-frame action,
 * which SetEnd removes.
 */
using UnityEngine;
using DG.Tweening;

public class MagnetModel : MonoBehaviour
{
    public Vector3 offsetPos;
    public float followSpeed;

    private Transform playerTran;
    private Transform selfTran;

    private MeshRenderer selfRender;
    private Material selfMaterial;

    private float brightness = 1f;

    public void SetStart()
    {
        playerTran = PlayerController.Instance.transform;
        selfTran = transform;
        selfTran.position = playerTran.position + offsetPos;
        GameController.Instance.updateAction += OnUpdate;

        selfRender = GetComponentInChildren<MeshRenderer>();
        // sharedMaterial is the asset used by every renderer sharing it, so the brightness change
        // shows on all of them.
        selfMaterial = selfRender.sharedMaterial;
    }

    public void SetEnd()
    {
        GameController.Instance.updateAction -= OnUpdate;
    }

    public void StartShine()
    {
        Sequence sequence = DOTween.Sequence();
        // Brightness rises from 1 to 10 in 0.2 seconds, then falls to 1 in 0.3 seconds; six loops
        // make the flash last 3 seconds.
        sequence.Append(DOTween.To(() => { return brightness; }, x => { brightness = x; }, 10f, 0.2f)).Append(DOTween.To(() => { return brightness; }, x => { brightness = x; }, 1f, 0.3f));
        sequence.OnUpdate(() => 
        {
            selfMaterial.SetFloat("_Brightness", brightness);
        });

        sequence.SetLoops(6, LoopType.Restart);
    } 

    private void OnUpdate(float delta)
    {
        // Covers a fraction delta * followSpeed of the remaining gap per update: delta 0.02 with
        // followSpeed 5 closes 10%, easing toward the target.
        selfTran.position = Vector3.Lerp(selfTran.position, playerTran.position + offsetPos, delta * followSpeed);
    }
}

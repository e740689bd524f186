/*
 * Obstacle ball that can roll toward the player. If isFallDown is set, it first waits hidden high
 * above the road, shows its model once the player is within SectionSettingData.fallDownDistance
 * along z, and then drops to the ground before rolling. InitData resets the per-spawn state and
 * places the ball at its start height. OnUpdate then steps through waiting, falling and rolling in
 * that order.
 */
using UnityEngine;

public class BigBallObs : ObstacleBase {
    public Transform modelTran;
    public float moveSpeed = 0f;
    public float rollSpeed = 250f;
    [Header ("是否从空中掉落")]
    public bool isFallDown = false;
    /// <summary>
    /// Set once the player is close enough; the fall starts on the next update.
    /// </summary>
    private bool hasFallDown = false;
    private float fallDownTime = 0f;
    private float fallDownHeight = 0f;

    private float gravity = 20f;
    private float totalFallDownTime = 1.4f;
    private float totalFallDownHeight;
    /// <summary>
    /// True once the fall has landed, which lets the rolling code below run.
    /// </summary>
    private bool isRunning = false;
    public override void InitData (int id) {
        base.InitData (id);
        this.isMoving = this.moveSpeed > 0;
        hasFallDown = false;
        isRunning = false;
        fallDownTime = 0f;
        fallDownHeight = 0f;
        if (isFallDown) {
            this.shadowGO.SetActive (false);
            this.modelTran.gameObject.SetActive(false);
            // 掉落高度
            totalFallDownTime = 1.4f;
            // The start height uses the same formula as the fall. With gravity 20 and 1.4 s the
            // ball starts at 20 * 1.96 = 39.2 and reaches 0 at 1.4 s.
            this.totalFallDownHeight = gravity * Mathf.Pow(totalFallDownTime, 2);
            base.transform.position = new Vector3(base.transform.position.x, totalFallDownHeight, base.transform.position.z);
        }
        else {
            this.shadowGO.SetActive (true);
            this.modelTran.gameObject.SetActive(true);
        }
    }

    public override void OnUpdate (float deltaTime) {
        if (isFallDown) {
            if (!hasFallDown) {
                var playerPos = PlayerController.Instance.transform.position;
                if ((base.transform.position.z - playerPos.z) < SectionSettingData.Instance.fallDownDistance) {
                    modelTran.gameObject.SetActive(true);
                    this.hasFallDown = true;
                }
                return;
            }
            if (!isRunning) {
                // 大球下降
                fallDownTime += deltaTime;
                fallDownHeight = gravity * Mathf.Pow(fallDownTime, 2);

                // Clamped at 0 so a long last frame cannot push the ball below the road.
                float curHeight = Mathf.Max(0, totalFallDownHeight - fallDownHeight);
                base.transform.position = new Vector3(base.transform.position.x, curHeight, base.transform.position.z);
                if (fallDownTime >= totalFallDownTime || fallDownHeight >= totalFallDownHeight) {
                    this.shadowGO.SetActive (true);
                    isRunning = true;
                }
                return;
            }
        }

        // A zero speed leaves the ball standing and not spinning, even after a fall.
        if (this.moveSpeed == 0)
        {
            return;
        }
        // Moves along local back (negative z) while spinning the model about x at rollSpeed
        // degrees per second.
        base.transform.Translate (Vector3.back * this.moveSpeed * deltaTime);
        this.modelTran.Rotate (new Vector3 (this.rollSpeed * deltaTime, 0, 0));
    }
}

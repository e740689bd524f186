/*
 * An obstacle with an animated model that either stands or moves from the start, or appears by
 * falling once the player is close and only then starts moving. InitData resets this state and
 * subscribes SetAnimSpeed to the item time-scale event; Recycle unsubscribes it, so each spawn
 * pairs the two. Movement is along -z at moveSpeed.
 */
using PathologicalGames;
using UnityEngine;

public class SmallBallObs : ObstacleBase
{
    public ItemAnimatorManager animManager;

    /// <summary>
    /// 移动速度
    /// </summary>
    public float moveSpeed;

    /// <summary>
    /// 是否从空中掉落
    /// </summary>
    [Header("是否从空中掉落")]
    public bool isFallDown;
    /// <summary>
    /// 是否已经掉落
    /// </summary>
    private bool hasFallDown;
    /// <summary>
    /// Delay after the fall animation starts before the ball runs and its shadow shows; reset to
    /// 1.4 seconds in InitData.
    /// </summary>
    private float fallDownTime;
    /// <summary>
    /// 是否已经开始奔跑
    /// </summary>
    private bool isRunning;

    public override void InitData(int id)
    {
        base.InitData(id);

        isMoving = moveSpeed > 0;

        SetAnimSpeed(1);
        SingletonBase<GameTime>.Instance.ItemTimeScaleChangeEvent += SetAnimSpeed;

        hasFallDown = false;
        fallDownTime = 1.4f;
        isRunning = false;
        animManager.Idle();

        // A falling ball starts with model and shadow hidden; the distance check in OnUpdate
        // reveals it.
        if (isFallDown)
        {
            shadowGO.SetActive(false);
            animManager.gameObject.SetActive(false);
        }
        else
        {
            if (isMoving)
            {
                animManager.Move();
            }

            shadowGO.SetActive(true);
            animManager.gameObject.SetActive(true);
        }
    }

    public override void OnUpdate(float deltaTime)
    {
        if (isFallDown)
        {
            if (!hasFallDown)
            {
                Vector3 targetPos = PlayerController.Instance.transform.position;
                //保证标记激发
                if (transform.position.z - targetPos.z < SectionSettingData.Instance.fallDownDistance)
                {
                    animManager.gameObject.SetActive(true);
                    hasFallDown = true;
                    animManager.FallDown();
                }
                return;
            }

            // After the fall the ball waits out fallDownTime without moving; at 60 fps that is
            // about 84 frames before Move plays and translation begins.
            if (!isRunning)
            {
                fallDownTime -= deltaTime;

                if (fallDownTime < 0)
                {
                    if (isMoving)
                    {
                        animManager.Move();
                    }
                    shadowGO.SetActive(true);
                    isRunning = true;
                }
                return;
            }
        }

        if (moveSpeed == 0)
        {
            return;
        }

        transform.Translate(Vector3.back * moveSpeed * deltaTime);
    }

    public override void Recycle()
    {
        base.Recycle();
        SingletonBase<GameTime>.Instance.ItemTimeScaleChangeEvent -= SetAnimSpeed;
    }

    private void SetAnimSpeed(float speed)
    {
        if (animManager == null)
        {
            return;
        }
        animManager.SetSpeed(speed);
    }
}

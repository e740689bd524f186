/*
 * Base for road items. It stores the id and its handle code, provides empty virtual hooks for
 * update, pickup and recycle, and sets DespawnZ to the item's z plus its length. When
 * isOpenSetCollider is set, enabling the object turns its colliders off and subscribes
 * SetColliderEnable to GameController's update action. That method turns the colliders back on
 * once the player is within 20 units, then works out which lanes a wide item covers.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemBase : MonoBehaviour
{
    public int id;
    public float itemLength;
    public string handleCode;
    [HideInInspector]
    public bool isMoving = false;
    protected Collider[] selfColliders;
    private bool isCheckCollider = false;
    private Transform selfTransform = null;

    public virtual float DespawnZ
    {
        get
        {
            // For example, an item at z 100 with length 8 gives 108.
            return base.transform.position.z + this.itemLength;
        }
    }

    public virtual void InitData(int id)
    {
        this.id = id;
        this.handleCode = SingletonBase<ItemData>.Instance.GetHandleCode(this.id);
        this.isMoving = false;
    }

    public virtual void OnUpdate(float deltaTime)
    {
    }

    public virtual void Recycle()
    {
    }
    public virtual void GetItem()
    {
    }
    public virtual void Hide()
    {
        base.gameObject.SetActive(false);
    }

    public bool isOpenSetCollider = true;
    public bool isMultiLane = false;
    public bool isCheckMultiLane = false;
    public List<LaneType> laneList = new List<LaneType>();
    private int checkFrame = -1;
    protected float colliderCheckDis = 20;
    /// <summary>
    /// Checks only on every fifth call. checkFrame starts at -1, so the first call checks, then the
    /// counter resets and the next check comes five calls later.
    /// </summary>
    protected void SetColliderEnable(float delta)
    {
        if (!isCheckCollider)
        {
            return;
        }

        if (selfColliders == null || selfColliders.Length < 1)
        {
            return;
        }

        checkFrame++;
        if (checkFrame % 5 != 0)
        {
            return;
        }
        checkFrame = 0;

        // Compares squared distances, so with the default 20 the colliders turn on inside 400
        // squared units. Checking then stops, though the method stays subscribed until the object
        // is disabled.
        if ((selfTransform.position - PlayerController.Instance.selfTran.position).sqrMagnitude < colliderCheckDis * colliderCheckDis)
        {
            for (int i = 0; i < selfColliders.Length; i++)
            {
                selfColliders[i].enabled = true;
            }
            isCheckCollider = false;

            CheckItemLane();
        }
    }

    void OnEnable()
    {
        if (!isOpenSetCollider) return;

        selfColliders = GetComponentsInChildren<Collider>();
        for (int i = 0; i < selfColliders.Length; i++)
        {
            selfColliders[i].enabled = false;
            // A collider named TriggerBoxClider under a parent whose name contains TurnDoorObs
            // stays enabled from the start.
            if (selfColliders[i].transform.name == "TriggerBoxClider" && selfColliders[i].transform.parent.name.Contains("TurnDoorObs"))
            {
                selfColliders[i].enabled = true;
            }
        }
        isCheckCollider = true;
        checkFrame = -1;
        selfTransform = this.transform;
        GameController.Instance.updateAction += SetColliderEnable;
    }

    void OnDisable()
    {
        if (!isOpenSetCollider) return;
        // Unsubscribes so a disabled or pooled item is no longer checked.
        GameController.Instance.updateAction -= SetColliderEnable;
    }

    /// <summary>
    /// Looks for a child box in the order RoadAboveBoxClider, AboveBoxClider, FrontBoxClider; if
    /// none is found, the item is single-lane. A box narrower than laneWidth + 0.2 is also
    /// single-lane. A wider box gets Center, plus Left if its left edge is past lanes[0] and Right
    /// if its right edge is past lanes[2].
    /// </summary>
    public void CheckItemLane ()
    {
        if (!this.isCheckMultiLane)
        {
            return;
        }
        this.laneList.Clear();
        Transform checkBoxTran = null;
        checkBoxTran = selfTransform.Find("RoadAboveBoxClider");
        if (checkBoxTran == null)
        {
            checkBoxTran = selfTransform.Find("AboveBoxClider");
        }
        if(checkBoxTran == null)
        {
            checkBoxTran = selfTransform.Find("FrontBoxClider");
        }
        if(checkBoxTran == null)
        {
            this.isMultiLane = false;
            return;
        }
        var boxCollider = checkBoxTran.GetComponent<BoxCollider>();
        float leftPosX = boxCollider.bounds.min.x;
        float rightPosX = boxCollider.bounds.max.x;
        if(Mathf.Abs(rightPosX - leftPosX) < (PlayerController.Instance.playerLaneController.laneWidth + 0.2f))
        {

            this.isMultiLane = false;
        }else
        {
            this.isMultiLane = true;
            this.laneList.Add(LaneType.Center);
            float[] lanes = PlayerController.Instance.playerLaneController.lanePosArray;
            if(leftPosX < lanes[0])
            {
                this.laneList.Add(LaneType.Left);
            }
            if (rightPosX > lanes[2])
            {
                this.laneList.Add(LaneType.Right);
            }
        }
    }
}

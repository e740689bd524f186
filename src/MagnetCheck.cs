/*
 * Trigger box that pulls coin props in: SetType resizes the BoxCollider between a big and a normal
 * area, and an entering collider tagged ItemProp gets its CoinProp magnet pull started.
 */
using UnityEngine;

public class MagnetCheck : MonoBehaviour 
{
    public enum MType
    {
        Big   = 0,
        Normal,
    }
    public Vector3 bigCenter;
    public Vector3 bigSize;
    public Vector3 normalCenter;
    public Vector3 normalSize;
    public MType mType = MType.Normal;

    public void SetType(MType type)
    {
        BoxCollider boxCol = this.GetComponent<BoxCollider>();
        if(type == MType.Big)
        {
            boxCol.center = bigCenter;
            boxCol.size = bigSize;
        }
        else if(type == MType.Normal)
        {
            boxCol.center = normalCenter;
            boxCol.size = normalSize;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("ItemProp"))
        {
            //吸引道具
            CoinProp prop = col.transform.parent.GetComponent<CoinProp>();
            if(prop != null)
            {
                prop.Magnet();
            }
        }
    }
}

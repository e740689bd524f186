/*
 * Base for collectible props: on init its particle object is hidden on low quality and shown
 * otherwise; GetItem does nothing, so each subclass supplies its own pickup behavior.
 */
using UnityEngine;

public class PropBase : ItemBase
{
    public GameObject particleGO;

    public override void InitData(int id)
    {
        base.InitData(id);

        if (particleGO != null)
        {
            if (QualitySetting.Instance.IsLowQuality)
            {
                particleGO.SetActive(false);
            }
            else
            {
                particleGO.SetActive(true);
            }
        }
    }

    public override void GetItem()
    {
        
    }
}

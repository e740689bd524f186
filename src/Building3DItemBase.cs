using UnityEngine;

namespace Script.Data
{
    /// <summary>
    /// Extra behaviour of one building piece at its level. Building3DUnit calls Init with the saved
    /// level, Upgrade as the upgrade effect starts and AfterUpgrade when it ends.
    /// </summary>
    public abstract class Building3DItemBase : MonoBehaviour
    {
        protected int curLevel;
        protected bool isUpgrading;

        public virtual void Init(int level)
        {
            curLevel = level;
            isUpgrading = false;
        }

        public virtual void Upgrade()
        {
            curLevel++;
            isUpgrading = true;
        }

        public virtual void AfterUpgrade()
        {
            isUpgrading = false;
        }
    }
}

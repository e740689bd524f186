/*
 * Edit-mode inspector tool. Ticking isRreshPrefab makes the next Update copy the cull values onto
 * every PrefabPool in the SpawnPool's per-prefab list, but only when isAllCullDespawned is set.
 */
using UnityEngine;
using PathologicalGames;

[ExecuteInEditMode]
public class SetPoolItem : MonoBehaviour {
    public bool isAllCullDespawned = false;
    [Space(10)]
    public int preLoadCount = 1;
    public int allCullAbove = 1;
    public int allDelay = 30;
    public int allCullMaxPerPass = 1;

    public bool isRreshPrefab = false;

    void Update()
    {
        if (isRreshPrefab)
        {
            // The flag is reset first, so each tick applies the settings once.
            isRreshPrefab = false;
            if(isAllCullDespawned)
            {
                SpawnPool pool = GetComponent<SpawnPool>();
                for(int i = 0;i < pool._perPrefabPoolOptions.Count;i ++)
                {
                    PrefabPool prefabPool = pool._perPrefabPoolOptions[i];
                    prefabPool.cullDespawned = true;
                    prefabPool.cullAbove = allCullAbove;
                    prefabPool.cullDelay = allDelay;
                    prefabPool.cullMaxPerPass = allCullMaxPerPass;
                }
            }
        }
    }
}

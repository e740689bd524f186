/*
 * Toggles equipment and wing child objects on a player model and attaches wing effects spawned
 * from the "ParticlePool" SpawnPool. Init looks up children by name once, and Start hides the cape
 * and armour and shows "shuangshou". ShowWing runs Init and BindEffect if they have not run yet,
 * then activates only the wing and bone effects that match the id. Transform.Find with a name that
 * has no '/' looks only at direct children.
 */
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTransformControl : MonoBehaviour
{
    /// <summary>
    /// Init overwrites these fields with Find results, so any inspector assignment is replaced, and
    /// a child that is not found leaves null.
    /// </summary>
    public Transform piFeng;
    public Transform hujia;
    public Transform shuanShou;
    public Transform citie;
    public Transform boxLeft;
    public Transform boxRight;

    public Transform handLeft;
    public Transform handRight;
    public Transform breast;
    public Transform wing1;
    public Transform wing2;
    public Transform wing3;

    public List<Transform> wing1BoneList = new List<Transform>();
    public List<Transform> wing2BoneList = new List<Transform>();
    public List<Transform> wing3BoneList = new List<Transform>();

    /// <summary>
    /// One-time guards for Init and BindEffect.
    /// </summary>
    private bool isInit = false;
    private bool isBindEffect = false;
    private SpawnPool _pool;

    /// <summary>
    /// Resolved on first use, so the "ParticlePool" pool must be registered in PoolManager by then.
    /// </summary>
    private SpawnPool pool
    {
        get
        {
            if (_pool == null)
            {
                _pool = PoolManager.Pools["ParticlePool"];
            }
            return _pool;
        }
    }

    private void Start()
    {
        Init();
        // These three are used without a null check, so those children must exist.
        piFeng.gameObject.SetActive(false);
        hujia.gameObject.SetActive(false);
        shuanShou.gameObject.SetActive(true);
    }

    private void Init()
    {
        if (isInit) { return; }
        isInit = true;
        piFeng = transform.Find("dj_pifeng_1");
        hujia = transform.Find("dj_hujia_1");
        shuanShou= transform.Find("shuangshou");
        citie = transform.Find("citie");
        boxLeft = transform.Find("fangkuai1");
        boxRight = transform.Find("fangkuai2");
        handLeft = transform.Find("Bip001 L Hand");
        handRight = transform.Find("Bip001 R Hand");
        breast = transform.Find("Bip001 Spine1");
        wing1 = transform.Find("chibang1");
        wing2 = transform.Find("chibang2");
        wing3 = transform.Find("chibang3");
    }

    public void ShowPiFeng()
    {
        piFeng.gameObject.SetActive(true);
    }

    public void HidePiFeng()
    {
        piFeng.gameObject.SetActive(false);
    }

    /// <summary>
    /// Showing the armour hides "shuangshou" and hiding it shows "shuangshou" again.
    /// </summary>
    public void ShowHuJia()
    {

        hujia.gameObject.SetActive(true);
        shuanShou.gameObject.SetActive(false);
    }

    public void HideHujia()
    {
        hujia.gameObject.SetActive(false);
        shuanShou.gameObject.SetActive(true);
    }

    /// <summary>
    /// Ids 1 to 3 pick one wing. Example: id 2 enables wing2 and its effects and disables the rest.
    /// Any other id, such as 0, hides every wing and effect. Init is called here in case this runs
    /// before Start.
    /// </summary>
    public void ShowWing(int id)
    {
        Init(); 
        BindEffect();
        if (wing1 != null)
        {
            wing1.gameObject.SetActive(id == 1);
        }
        if (wing2 != null)
        {
            wing2.gameObject.SetActive(id == 2);
        }
        if (wing3 != null)
        {
            wing3.gameObject.SetActive(id == 3);
        }
        for (int i = 0; i < wing1BoneList.Count; i++)
        {
            wing1BoneList[i].gameObject.SetActive(id == 1);
        }
        for (int i = 0; i < wing2BoneList.Count; i++)
        {
            wing2BoneList[i].gameObject.SetActive(id == 2);
        }
        for (int i = 0; i < wing3BoneList.Count; i++)
        {
            wing3BoneList[i].gameObject.SetActive(id == 3);
        }
    }

    /// <summary>
    /// Rows are read from 1 to rowCount inclusive. Each effect is spawned under its bone with a
    /// zeroed local transform and filed by wing id. Effects with ids outside 1 to 3 are spawned but
    /// not tracked. This runs once, and ShowWing then sets which effects are active.
    /// </summary>
    public void BindEffect()
    { 
        if (isBindEffect) { return; }
        isBindEffect = true;

        int rowCount = SingletonBase<WingEffectData>.Instance.GetDataRow();
        for (int i = 1; i <= rowCount; i++)
        {
            string bindName = SingletonBase<WingEffectData>.Instance.GetBoneName(i);
            string effectName = SingletonBase<WingEffectData>.Instance.GetEffectPrefabName(i);
            int wingId = SingletonBase<WingEffectData>.Instance.GetWingId(i);

            // A missing bone is logged and skipped without spawning anything.
            Transform bindTran = transform.Find(bindName);
            if (bindTran == null)
            {
                Debug.Log("Bone is null " + bindName);
                continue;
            }
            Transform tran = pool.Spawn(effectName);
            tran.SetParent(bindTran);
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.identity;
            tran.localScale = Vector3.one;
            if(wingId == 1)
            {
                wing1BoneList.Add(tran);
            }
            else if (wingId == 2)
            {
                wing2BoneList.Add(tran);
            }
            else if (wingId == 3)
            {
                wing3BoneList.Add(tran);
            }
        }
    }
}

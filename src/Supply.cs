/*
 * A pickup that mining weapons haul to their factory. When a MineWeapon touches it, it matches
 * that carrier's speed and heads to the carrier's factory. A check every second stops it once no
 * carrier is active. Touching a MineWeaponFactory recycles it and adds HPAddValue to the base. A
 * drop shadow follows it each frame.
 */
using UnityEngine;

public class Supply : MonoBehaviour
{
    public int Id;
    public WeaponDamageCal DamageCal;
    public Move MyMove;
    public tk2dSprite MySprite;
    public float HPAddValue;
    public GameObject WeaponBlood;
    public Transform ShadowTrans;

    public GameObject SelectedEffectSprite;
    private Material LighMaterial;
    private bool IsShadow;
    private Vector3 Offset;
    private MapMoveManager MapMoveManagerScript;

    private System.Collections.Generic.List<MineWeapon> MineWeaponList = new System.Collections.Generic.List<MineWeapon>();

    public void SetData(int ID)
    {
        Id = ID;
        HPAddValue = MiningData.Instance.GetAddHpValue(Id);
        DamageCal.SetData(Id, 0);
        string spriteName = MiningData.Instance.GetMiningBodySpriteName(Id);
        MySprite.SetSprite(spriteName);
        if (SelectedEffectSprite != null)
        {
            SelectedEffectSprite.GetComponent<tk2dSprite>().SetSprite(spriteName);
            if (null == LighMaterial)
            {
                // Loaded once and cached in the field for later SetData calls.
                LighMaterial = Resources.Load("FightScene/Enemy_Selected_Material") as Material;
            }

            SelectedEffectSprite.GetComponent<MeshRenderer>().material = LighMaterial;
        }
        // Runs only when SelectedEffectSprite is set.
        if (SelectedEffectSprite != null) SelectedEffectSprite.SetActive(false);
        // Resets to the default speed, since carriers overwrite MoveSpeed while hauling.
        MyMove.MoveSpeed = 50;
        ShowShadow(1,12f);
    }

    private void AddBaseHP()
    {
        FindObjectOfType<CreatBaseManage>().AddBaseHp(HPAddValue);
    }
    private void OnTriggerEnter(Collider other)
    {
        GameObject go = other.gameObject;
        if (null == go || !go.activeInHierarchy)
            return;

        MineWeapon mineWeapon = null;
        mineWeapon = go.GetComponent<MineWeapon>();

        if (null != mineWeapon)
        {
            MineWeaponList.Add(mineWeapon);

            // Started by name so StopCoroutine with the same string can end it; each carrier that
            // enters starts another copy.
            StartCoroutine("DetectMineWeapon");

            MyMove.MoveSpeed = mineWeapon.Move.MoveSpeed;
            // Uses the latest carrier's speed and factory, replacing any earlier ones.
            MoveToBase(mineWeapon.Factory.transform);
        }
        else
        {
            MineWeaponFactory mineFactory = go.GetComponent<MineWeaponFactory>();
            if (mineFactory != null)
            {
                Recycle();
                AddBaseHP();
            }
        }
    }

    public void Recycle()
    {
        MineSupFactory.Instance.RecycleSupply(this);
    }

    public void MoveToBase(Transform BaseTrans)
    {
        MyMove.MoveToGuidPoint(BaseTrans.position, null);
    }

    public void Stop()
    {
        MyMove.StopMove();
    }

    private System.Collections.IEnumerator DetectMineWeapon()
    {
        while (true)
        {
            // Drops destroyed or inactive carriers in place; i only advances past kept entries.
            for (int i = 0; i < MineWeaponList.Count; )
            {
                if (null == MineWeaponList[i] || !MineWeaponList[i].gameObject.activeSelf)
                {
                    MineWeaponList.RemoveAt(i);
                    continue;
                }
                i++;
            }

            // With no active carrier left, the pickup halts where it is.
            if(MineWeaponList.Count == 0)
            {
                Stop();
                StopCoroutine("DetectMineWeapon");
            }
            yield return new WaitForSeconds(1);
        }

    }
    public void OnClick()
    {
        MineWeaponFactory factory = FindObjectOfType<MineWeaponFactory>();
        if (factory != null)
        {
            // Sends the factory to fetch this pickup, then shows its HP bar and highlight.
            factory.GoMineSup(transform);
        }
        DamageCal.ShowBloodGameObject();
        WeaponBlood.SetActive(true);
        SelectedEffectSprite.SetActive(true);
        Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        v3 = Camera.main.ScreenToWorldPoint(v3);
    }

    public void HideSelectEffect()
    {
        WeaponBlood.SetActive(false);
        SelectedEffectSprite.SetActive(false);
    }

    public void OnDown()
    {
        if (MapMoveManagerScript == null)
        {
            // Looked up once and cached; a MapMoveManager must exist in the scene or the next line
            // throws.
            MapMoveManagerScript = FindObjectOfType<MapMoveManager>();
        }
        MapMoveManagerScript.OnDown();
    }

    private void Update()
    {
        if (IsShadow)
        {
            // Sets the world position each frame, so the offset stays down-right in world space
            // instead of rotating with the parent.
            ShadowTrans.position = transform.position + Offset;
            ShadowTrans.up = transform.up;
        }
    }

    public void ShowShadow(float Scale, float offset)
    {
        string name = MySprite.CurrentSprite.name;
        tk2dSprite sp = ShadowTrans.GetComponent<tk2dSprite>();

        sp.SetSprite(name);
        ShadowTrans.position = transform.position;
        ShadowTrans.parent = transform;
        ShadowTrans.localScale = new Vector3(Scale, Scale, 1);

        // Offset goes right and down by the same amount; 12 gives (12, -12, 0).
        Offset = new Vector3(offset, -offset, 0);
        IsShadow = true;
    }
}

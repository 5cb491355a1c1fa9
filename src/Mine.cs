/*
 * A mineable deposit. SetData loads its capacity and sprite from MiningData by id and places a
 * particle effect. Mining workers draw ore from it through Mining until it is empty, and it then
 * hands itself back to MineSupFactory. A click sends every MineWeaponFactory in the scene toward
 * it.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{
    public enum MineType { BigMine, MiddleMine, SmallMine }

    public int Id;

    public WeaponDamageCal DamageCal;

    public MineType MyMineType;

    public float MaxMineVol; // 最大挖矿量

    public float CurMineCount; // 当前剩余

    public tk2dSprite ShapeSprite;

    public GameObject WeaponBlood;

    public GameObject SelectedEffectSprite;

    /// <summary>
    /// Loaded from Resources once and reused by every later SetData call on this instance.
    /// </summary>
    private Material LighMaterial;


    private Transform ParticleEffect;

    private MapMoveManager MapMoveManagerScript;
    /// <summary>
    /// 加载属性
    /// </summary>
    /// <param name="ID"></param>
    public void SetData(int ID)
    {
        Id = ID;

        MaxMineVol = MiningData.Instance.GetMaxMineVol(Id);
        // A reused pooled mine starts full again.
        CurMineCount = MaxMineVol;
        string spriteName = MiningData.Instance.GetMiningBodySpriteName(Id);
        this.GetComponent<tk2dSprite>().SetSprite(spriteName);

        if (SelectedEffectSprite != null)
        {

            SelectedEffectSprite.GetComponent<tk2dSprite>().SetSprite(spriteName);

            if (null == LighMaterial)
            {
                LighMaterial = Resources.Load("FightScene/Enemy_Selected_Material") as Material;
            }

            SelectedEffectSprite.GetComponent<MeshRenderer>().material = LighMaterial;
       }
        // The highlight stays hidden until the mine is clicked.
        if (SelectedEffectSprite != null) SelectedEffectSprite.SetActive(false);
        DamageCal.SetData(Id, 0f);

        // Places the health bar above the sprite: for a sprite 80 units tall it sits at y = 40 +
        // 10 = 50.
        WeaponBlood.transform.localPosition = new Vector3
            (0,  this.GetComponent<tk2dSprite>().GetBounds().size.y / 2f + 10f, 0);

        ParticleEffect = ExplosionPool.Instances.PlaceMineParticle(transform.position,GetParticleName());
    }

   

    /// <summary>
    /// Maps each of nine mine ids to a particle prefab name; any other id yields string.Empty.
    /// </summary>
    private string GetParticleName()
    {
        switch (Id)
        {
            case 116101:
                return "GreenSmallMineParticle";

            case 116102:
                return "GreenMiddleMineParticle";

            case 116103:
                return "GreenBigMineParticle";

            case 116104:
                return "RedSmallMineParticle";

            case 116105:
                return "RedMiddleMineParticle";

            case 116106:
                return "RedBigMineParticle";

            case 116107:
                return "PurpleSmallMineParticle";

            case 116108:
                return "PurpleMiddlelMineParticle";

            case 116109:
                return "PurpleBigMineParticle";



            default:
                return string.Empty ;

        }
    }
    /// <summary>
    /// 被挖矿
    /// </summary>
    /// <param name="WeaponVol"></param>
    /// <returns>返回挖矿量</returns>
    public float Mining(float WeaponVol)
    {
        // Takes up to WeaponVol from what is left. With 70 left, a request of 30 returns 30 and
        // leaves 40, while a request of 100 returns 70 and leaves 0, which recycles the mine
        // before returning.
        float mining = 0f;
        if (WeaponVol > CurMineCount)
        {
            mining = CurMineCount;
            CurMineCount = 0;
        }
        else
        {
            mining = WeaponVol;
            CurMineCount -= WeaponVol;
        }
        if (CurMineCount == 0)
        {
            Recycle();
        }

        return mining;
    }

    /// <summary>
    /// Releases the particle effect and lets MineSupFactory despawn this mine and drop it from its
    /// list.
    /// </summary>
    public void Recycle()
    {
        ExplosionPool.Instances.Recycle(ParticleEffect);
        MineSupFactory.Instance.RecycleMine(this);
    }

    public void OnClick() 
    {
        //计算距离
        MineWeaponFactory[] MineFactory = FindObjectsOfType<MineWeaponFactory>();
        for (int i = 0; i < MineFactory.Length; i++)
        {
            if (MineFactory[i] != null)
            {
                MineFactory[i].GoMineSup(transform);
            }
        }
       
        WeaponBlood.SetActive(true);
        SelectedEffectSprite.SetActive(true);
    }

    public void HideSelectEffect()
    {
        SelectedEffectSprite.SetActive(false);
    }

    /// <summary>
    /// Forwards a press to MapMoveManager, which is found on first use and cached.
    /// </summary>
    public void OnDown()
    {
        if (MapMoveManagerScript == null)
        {
            MapMoveManagerScript = FindObjectOfType<MapMoveManager>();
        }
        MapMoveManagerScript.OnDown();
    }



}

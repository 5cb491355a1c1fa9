/*
 * Builds one wave formation and sends its enemies off. CreateWeaponFormation reads a formation
 * from data into a grid of at most five by five ids and places a pooled guide point, as a child,
 * for each filled cell. CreateWeaponInFormation then spawns one enemy per id at its point, pairing
 * the nth id with the nth point. LaunchToPoint or LaunchByPath moves each enemy toward its own
 * guide point. DealDiffPath turns a shared route into a route for each enemy, offset by its slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyFormation : MonoBehaviour 
{
	public bool IsPlane;
	public List<Vector3> PlanePatrolPath;
	public Transform EnemyPanel;
	public List<EnemyWeapon> WeaponList = new List<EnemyWeapon>();
	public List<Transform> PointList = new List<Transform>();
	public List<int> IDList = new List<int>();
    public bool IsAttackTogether = true;
	
	private List<Vector3> Path = new List<Vector3>();
	
	// Use this for initialization
	void Start () 
	{
        EnemyPanel = GameObject.Find("EnemyPanel").transform;
	}
	
	public IEnumerator CreateWeaponFormation(int FormationID)
	{
        string FormatStr = EnemyFormationData.Instance.GetFormation(FormationID);
        float Interval = EnemyFormationData.Instance.GetInterval(FormationID);
        bool IsAlign = EnemyFormationData.Instance.GetAlign(FormationID);
        // Rows are split on '|' and ids on ':'; at most five rows of five fit the matrix.
        int[,] IDMatrix = new int[5, 5];
		
		string[] IDLines = FormatStr.Split('|');
		for (int i = 0; i < IDLines.Length; i++) {
			int[] Ids = ConvertTool.StringToAnyTypeArray<int>(IDLines[i], ':');
			for (int j = 0; j < Ids.Length; j++) {
				IDMatrix[i,j] = Ids[j];
				if(Ids[j] != 0){
					// Nonzero ids are listed in row-major order, the same order in which the guide
					// points are created below, so IDList[n] and PointList[n] belong together.
					IDList.Add(Ids[j]);
				}
			}
		}
		
		for (int row = 0; row < 5; row++) {
			for (int col = 0; col < 5; col++) {
				if(IDMatrix[row,col] != 0){
					
					Transform GuidPoint = PathologicalGames.PoolManager.Pools["WeaponPool"].Spawn("GuidPoint");
					GuidPoint.localScale = new Vector3(0.2f,0.2f,1.0f);
					GuidPoint.transform.parent = this.transform;
					// The grid is centred on the formation, with row 2, column 2 at its origin.
					// With Interval 10, row 1, column 0 gives (-20, 10), or (-15, 10) when rows
					// are not aligned and odd rows shift half a step right.
					float posX = col * Interval - 2 * Interval;
					float posY = -row * Interval + 2 * Interval;
					if(!IsAlign && row % 2 == 1){
						posX += Interval * 0.5f;
					}
					GuidPoint.localPosition = new Vector3(posX,posY,0.0f);
					
					PointList.Add(GuidPoint);
				}
			}
		}
		
		yield return StartCoroutine(CreateWeaponInFormation());

        if (IsAttackTogether)
        {
            StartCoroutine(CheckFormatEnemy());
        }
	}
	
	private IEnumerator CreateWeaponInFormation()
	{
        GameObject PlanePatrolRoadObj = GameObject.Find("PlanePatrolRoad");
        PlanePatrolRoad PlanePath = PlanePatrolRoadObj.GetComponent<PlanePatrolRoad>();
        // Gets a patrol route from the origin along the formation's facing and keeps it in
        // PlanePatrolPath.
        PlanePatrolPath = PlanePath.PutAndGetPath(Vector3.zero, transform.up);
        for (int NO = 0; NO < IDList.Count; NO++)
		{
			EnemyWeapon Enemy = EnemyFactory.Instance.Create(IDList[NO]);
		    if(null==EnemyPanel) EnemyPanel = GameObject.Find("EnemyPanel").transform;
			// Parenting to EnemyPanel is what lets EnemyControl count this enemy when it checks
			// whether the field is clear.
			Enemy.transform.parent = EnemyPanel;
			Enemy.transform.position = PointList[NO].position;

		    Enemy.transform.up = transform.up;
		    Enemy.Formation = this; 
			
			Enemy.gameObject.SetActive(true);

		    Enemy.SetData(IDList[NO]);
			if(null != Enemy.DamageCal){
				// Shield ids store their non-shield id as Selfid; all other ids are stored
				// unchanged.
				if(IDTool.IsShield(IDList[NO]))
				{
					Enemy.DamageCal.Selfid = IDTool.GetNotShieldID(IDList[NO]);
				}
				else
				{
					Enemy.DamageCal.Selfid = IDList[NO];
				}
			}
			WeaponMove Move = Enemy.Move;
			Move.FormatGuidPoint = PointList[NO];
			
			WeaponList.Add(Enemy);
			
			// One enemy is created per frame.
			yield return new WaitForEndOfFrame();
		}
	}

    public void LaunchToPoint(Vector3 Target){
        // Moving the formation also moves its child guide points, so each enemy heads for its own
        // slot around Target.
        transform.position = Target;
		for (int i = 0; i < WeaponList.Count; i++) {
            WeaponList[i].Move.MoveToFormatGuidPoint();
        }
    }

	public void LaunchByPath(List<Vector3> Path){
        for (int i = 0; i < WeaponList.Count; i++) {
            List<Vector3> SinglePath = DealDiffPath(Path, WeaponList[i].Move.FormatGuidPoint);
            WeaponList[i].Move.MoveByPath(SinglePath);
        }
    }

    public List<Vector3> DealDiffPath(List<Vector3> OriPath, Transform PointTransform)
    {
        return DealDiffPath(transform, OriPath, PointTransform);
    }

    /// <summary>
    /// The same for any formation's transform; the player's formations use it too.
    /// </summary>
    public static List<Vector3> DealDiffPath(Transform transform, List<Vector3> OriPath, Transform PointTransform)
    {
		//记录当前位置
		Vector3 LocalPos = transform.position;
		Vector3 LocalDir = transform.up;
        // Temporarily moves the formation to each route point, facing the next point, and records
        // where the guide point lands. PointTransform must be a child of the formation for its
        // position to follow.
        List<Vector3> AimPath = new List<Vector3>();
        Vector3 OriDir = Vector3.zero;
        for (int i = 0; i < OriPath.Count - 1; i++)
        {
            transform.position = OriPath[i];
            OriDir = OriPath[i + 1] - OriPath[i];
            OriDir.z = 0.0f;
            OriDir = OriDir.normalized;
            transform.up = OriDir;
            AimPath.Add(PointTransform.position);
        }
        // The last point keeps the previous direction, and the formation's original position and
        // facing are restored before the route is returned.
        transform.position = OriPath[OriPath.Count - 1];
        transform.up = OriDir;
        AimPath.Add(PointTransform.position);
		transform.position = LocalPos;
		transform.up = LocalDir;
        return AimPath;
    }

    private IEnumerator CheckFormatEnemy(){
        while (true)
        {

            yield return new WaitForSeconds(1.0f);
        }
    }

    private void LeadToAttack(Transform Target)
    {
	    for(int NO = 0; NO < WeaponList.Count;NO++){

	    }		   
    }
}

/*
 * Returns lists of x offsets, with y and z always zero, for three counts sNum, mNum and bNum,
 * taken from fixed tables. GetPositionList picks one of four tables depending on which of mNum and
 * bNum are zero. Each list holds sNum + mNum points in ascending x; bNum only chooses between two
 * position sets and adds no point. An sNum or mNum outside 1 to 3 matches no case, and the list
 * comes back empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PositionTool{


	/// <summary>
	/// For example, (2, 1, 0) goes to GetPositionListBySmallMiddle and yields x = -80, 0, 90. (3,
	/// 0, 2) goes to GetPositionListBySmallBoss and yields -200, -120, -40.
	/// </summary>
	public static List<Vector3> GetPositionList(int sNum, int mNum, int bNum){
		if (mNum == 0) {
			if (bNum == 0) {
				return GetPositionListBySmallOnly(sNum);
			} else {
				return GetPositionListBySmallBoss (sNum , bNum);
			}
		} else {
			if (bNum == 0) {
				return GetPositionListBySmallMiddle (sNum, mNum);
			} else {
				return GetPositionListByAll (sNum, mNum, bNum);
			}
		}
	}

	/// <summary>
	/// Points are centred on 0 and spaced 80 apart. An sNum of 0 or above 3 gives an empty list.
	/// </summary>
	public static List<Vector3> GetPositionListBySmallOnly(int sNum){
		List<Vector3> list = new List<Vector3> ();
		switch (sNum) {
		case 1:
			list.Add (Vector3.zero);
			break;
		case 2:
			list.Add (new Vector3 (-40, 0, 0));
			list.Add (new Vector3 (40, 0, 0));
			break;
		case 3:
			list.Add (new Vector3(-80, 0, 0));
			list.Add (Vector3.zero);
			list.Add (new Vector3 (80, 0, 0));
			break;
		}

		return list;
	}

	/// <summary>
	/// Switches on sNum, then on mNum, and the list length is their sum, so (3, 3) gives six points
	/// from -240 to 200. Gaps widen toward positive x, for example 80, 100 and 150 for (1, 3).
	/// </summary>
	public static List<Vector3>  GetPositionListBySmallMiddle(int sNum, int mNum){
        List<Vector3> list = new List<Vector3> ();
		switch (sNum) {
		case 1:
			switch (mNum) {
			case 1:
				list.Add (new Vector3 (-40, 0, 0));
				list.Add (new Vector3 (40, 0, 0));
				break;
			case 2:
				list.Add (new Vector3 (-80, 0, 0));
				list.Add (Vector3.zero);
				list.Add (new Vector3 (100, 0, 0));
				break;
			case 3:
				list.Add (new Vector3 (-180, 0, 0));
				list.Add (new Vector3 (-100, 0, 0));
				list.Add (Vector3.zero);
				list.Add (new Vector3 (150, 0, 0));
				break;

			}
			break;

		case 2:
			switch (mNum) {
			case 1:
				list.Add (new Vector3 (-80, 0, 0));
				list.Add (Vector3.zero);
				list.Add (new Vector3 (90, 0, 0));
				break;
			case 2:
				list.Add (new Vector3 (-130, 0, 0));
				list.Add (new Vector3 (-60, 0, 0));
				list.Add (new Vector3 (30, 0, 0));
				list.Add (new Vector3 (140, 0, 0));
				break;
			case 3:
				list.Add (new Vector3 (-220, 0, 0));
				list.Add (new Vector3 (-150, 0, 0));
				list.Add (new Vector3 (-70, 0, 0));
				list.Add (new Vector3 (30, 0, 0));
				list.Add (new Vector3 (170, 0, 0));
				break;
			}
			break;
			
		case 3:
			switch (mNum) {
			case 1:
				list.Add (new Vector3 (-120, 0, 0));
				list.Add (new Vector3 (-40, 0, 0));
				list.Add (new Vector3 (40, 0, 0));
				list.Add (new Vector3 (140, 0, 0));
				break;
			case 2:
				list.Add (new Vector3 (-200, 0, 0));
				list.Add (new Vector3 (-120, 0, 0));
				list.Add (new Vector3 (-40, 0, 0));
				list.Add (new Vector3 (50, 0, 0));
				list.Add (new Vector3 (160, 0, 0));
				break;
			case 3:
				list.Add (new Vector3 (-240, 0, 0));
				list.Add (new Vector3 (-180, 0, 0));
				list.Add (new Vector3 (-110, 0, 0));
				list.Add (new Vector3 (-30, 0, 0));
				list.Add (new Vector3 (70, 0, 0));
				list.Add (new Vector3 (200, 0, 0));
				break;
			}
			break;
		}
        return list;
	}
	
	/// <summary>
	/// Every point lies at or left of -60, and sNum alone sets how many there are.
	/// </summary>
	public static List<Vector3>GetPositionListBySmallBoss (int sNum, int bNum){
        List<Vector3> list = new List<Vector3> ();

		// A bNum of exactly 1 and any other value share positions for sNum 1 and 2. They differ
		// only for 3: -220, -140, -60 versus -200, -120, -40.
		if (bNum == 1) {
			switch (sNum) {
			case 1:
				list.Add (new Vector3 (-200, 0, 0));
				break;
			case 2:
				list.Add (new Vector3 (-200, 0, 0));
				list.Add (new Vector3 (-120, 0, 0));
				break;
			case 3:
				list.Add (new Vector3 (-220, 0, 0));
				list.Add (new Vector3 (-140, 0, 0));
				list.Add (new Vector3 (-60, 0, 0));
				break;
			}
		} else {
			switch (sNum) {
			case 1:
				list.Add (new Vector3 (-200, 0, 0));
				break;
			case 2:
				list.Add (new Vector3 (-200, 0, 0));
				list.Add (new Vector3 (-120, 0, 0));
				break;
			case 3:
				list.Add (new Vector3 (-200, 0, 0));
				list.Add (new Vector3 (-120, 0, 0));
				list.Add (new Vector3 (-40, 0, 0));
				break;
			}
		}
        return list;
	}

	/// <summary>
	/// Uses the same sNum-then-mNum layout as GetPositionListBySmallMiddle and returns sNum + mNum
	/// points, but mostly at negative x. Only some rows with bNum == 1 reach positive x.
	/// </summary>
	public static List<Vector3> GetPositionListByAll(int sNum, int mNum, int bNum)
    {
		List<Vector3> list = new List<Vector3> ();

		// For bNum == 1 the rightmost point ranges from -100 to 100. For example, (2, 2) gives
		// -240, -160, -60, 60.
		if (bNum == 1) {
			switch (sNum) {
			case 1:
				switch (mNum) {
				case 1:
					list.Add (new Vector3 (-200,0,0));
					list.Add (new Vector3 (-100,0,0));
					break;
				case 2:
					list.Add (new Vector3 (-220,0,0));
					list.Add (new Vector3 (-120,0,0));
					list.Add (new Vector3 (10,0,0));
					break;
				case 3:
					list.Add (new Vector3 (-260,0,0));
					list.Add (new Vector3 (-180,0,0));
					list.Add (new Vector3 (-80,0,0));
					list.Add (new Vector3 (60,0,0));
					break;
				}
				break;
			case 2:
			switch(mNum){
				case 1:
					list.Add (new Vector3 (-200,0,0));
					list.Add (new Vector3 (-120,0,0));
					list.Add (new Vector3 (-20,0,0));
					break;
				case 2:
					list.Add (new Vector3 (-240,0,0));
					list.Add (new Vector3 (-160,0,0));
					list.Add (new Vector3 (-60,0,0));
					list.Add (new Vector3 (60,0,0));
					break;
				case 3:
					list.Add (new Vector3 (-260,0,0));
					list.Add (new Vector3 (-200,0,0));
					list.Add (new Vector3 (-125,0,0));
					list.Add (new Vector3 (-30,0,0));
					list.Add (new Vector3 (80,0,0));
					break;
				}
				break;
			case 3:
			switch(mNum){
				case 1:
					list.Add (new Vector3 (-240,0,0));
					list.Add (new Vector3 (-180,0,0));
					list.Add (new Vector3 (-110,0,0));
					list.Add (new Vector3 (-25,0,0));
					break;
				// This row repeats the four points of the mNum 1 row and appends 80.
				case 2:
					list.Add (new Vector3 (-240,0,0));
					list.Add (new Vector3 (-180,0,0));
					list.Add (new Vector3 (-110,0,0));
					list.Add (new Vector3 (-25,0,0));
					list.Add (new Vector3 (80,0,0));
					break;
				case 3:
					list.Add (new Vector3 (-270,0,0));
					list.Add (new Vector3 (-220,0,0));
					list.Add (new Vector3 (-160,0,0));
					list.Add (new Vector3 (-90,0,0));
					list.Add (new Vector3 (-5,0,0));
					list.Add (new Vector3 (100,0,0));
					break;
				}
				break;
			}
		} else {
			// Any bNum other than 1 uses this set, where every point is negative. For example, (2,
			// 2) gives -260, -200, -130, -35, and (3, 3) ends at -15.
			switch (sNum) {
			case 1:
				switch (mNum) {
				case 1:
					list.Add (new Vector3 (-200,0,0));
					list.Add (new Vector3 (-100,0,0));
					break;
				case 2:
					list.Add (new Vector3 (-240,0,0));
					list.Add (new Vector3 (-160,0,0));
					list.Add (new Vector3 (-50,0,0));
					break;
				case 3:
					list.Add (new Vector3 (-270,0,0));
					list.Add (new Vector3 (-210,0,0));
					list.Add (new Vector3 (-130,0,0));
					list.Add (new Vector3 (-30,0,0));
					break;
				}
				break;
			case 2:
				switch(mNum){
				case 1:
					list.Add (new Vector3 (-240,0,0));
					list.Add (new Vector3 (-160,0,0));
					list.Add (new Vector3 (-50,0,0));
					break;
				case 2:
					list.Add (new Vector3 (-260,0,0));
					list.Add (new Vector3 (-200,0,0));
					list.Add (new Vector3 (-130,0,0));
					list.Add (new Vector3 (-35,0,0));
					break;
				case 3:
					list.Add (new Vector3 (-275,0,0));
					list.Add (new Vector3 (-235,0,0));
					list.Add (new Vector3 (-180,0,0));
					list.Add (new Vector3 (-100,0,0));
					list.Add (new Vector3 (-15,0,0));
					break;
				}
				break;
			case 3:
				switch(mNum){
				case 1:
					list.Add (new Vector3 (-250,0,0));
					list.Add (new Vector3 (-190,0,0));
					list.Add (new Vector3 (-120,0,0));
					list.Add (new Vector3 (-40,0,0));
					break;
				case 2:
					list.Add (new Vector3 (-270,0,0));
					list.Add (new Vector3 (-225,0,0));
					list.Add (new Vector3 (-170,0,0));
					list.Add (new Vector3 (-100,0,0));
					list.Add (new Vector3 (-20,0,0));
					break;
				case 3:
					list.Add (new Vector3 (-290,0,0));
					list.Add (new Vector3 (-250,0,0));
					list.Add (new Vector3 (-205,0,0));
					list.Add (new Vector3 (-150,0,0));
					list.Add (new Vector3 (-85,0,0));
					list.Add (new Vector3 (-15,0,0));
					break;
				}
				break;
			}
		}

        return list;
	}

}

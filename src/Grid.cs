using UnityEngine;

/// <summary>
/// Lays its children out in pages side by side. A page has EachPageItemWidthNum columns and
/// EachPageItemNum items, filled row by row from the top left, and is cellWidth *
/// EachPageItemWidthNum wide. The first child's position is the top left of the first page, so
/// callers spawn every child there and then call ApplySortEffect.
/// </summary>
public class Grid : MonoBehaviour
{
	public int EachPageItemNum = 6;
	public int EachPageItemWidthNum = 3;
	public float cellWidth = 150;
	public float cellHeight = 150;
	[HideInInspector]
	public int PageCount;

	public void ApplySortEffect()
	{
		int count = transform.childCount;
		// For example, 14 children at 6 a page take 3 pages.
		PageCount = (count + EachPageItemNum - 1) / EachPageItemNum;
		if (count == 0)
		{
			return;
		}
		Vector3 firstPos = transform.GetChild(0).localPosition;
		for (int i = 0; i < count; i++)
		{
			int page = i / EachPageItemNum;
			int row = (i % EachPageItemNum) / EachPageItemWidthNum;
			int column = (i % EachPageItemNum) % EachPageItemWidthNum;
			transform.GetChild(i).localPosition = firstPos + new Vector3((page * EachPageItemWidthNum + column) * cellWidth, -row * cellHeight, 0);
		}
	}
}

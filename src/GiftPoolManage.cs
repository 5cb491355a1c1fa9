/*
 * Picks weighted random gift IDs by turning weights into ascending cumulative bounds and
 * binary-searching a random draw among them. Each lottery draw first raises a per-day count in
 * PlayerData, and every tenth draw uses the special pool instead of the common one. The chosen
 * pool is kept in the shared giftList field, which GetLotteryId reads right after it is set. Level
 * gifts parse "id:weight|..." strings for four indexes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GiftPoolManage {
	private GiftPoolManage(){
	}

	//单例
	private static GiftPoolManage instance = null;
	public static GiftPoolManage Instance{
		get{
			if(instance == null){
				instance = new GiftPoolManage();			
			}
			return instance;
		}
	}

	//二分查找
	private int BinarySearch(int[] array, int length, int key)	//在array数组中找key，返回索引,length是数组长度
	{
		// Returns the first index whose value is at least key in an ascending array; for
		// {100,400,1000} with key 250, middle is 1 and 100 < 250 <= 400, so it returns 1.
		int left = 0, right = length - 1, middle;	//输入key的左右区间
		while(right > left)	//在掌握区间中至少有两个数才有必要继续查找
		{
			int temp = right - left;	//待查找区间的长度
			if(temp % 2 == 0)
			{
				middle = left + temp / 2;
			}
			else
			{
				// Rounding middle up keeps middle-1 at or above left, so array[middle-1] stays in
				// range.
				middle = left + temp / 2 + 1;
			}
			if(key > array[middle])	//如果key大于中点值，则可以将左部全部去掉
			{
				left = middle + 1;
			}
			else if(key < array[middle-1])	//如果key小于中点前一个值，则可以将右部全部去掉
			{
				right = middle - 1;
			}
			else
			{
				if(key == array[middle-1])
				{
					return middle-1;	//找到返回索引
				}
				else
				{
					return middle;	//找到返回索引
				}
			}
		}
		return left;	//未找到但应该插入的位置
	}
	private List<int> giftList;
	//获取转盘礼券
	public int GetGLGift()
	{
		giftList = null;
		int tempcount = PlayerData.Instance.GetTodayBuyGLotteryCount();

		PlayerData.Instance.SetTodayBuyGLotteryCount(++tempcount);// 更新转盘次数

		// The count is raised before this test, so the 10th, 20th and later multiples of ten each
		// day use the special pool.
		if (tempcount > 0 && tempcount%10 == 0)
		{
			//特殊奖池
			giftList = LotteryData.Instance.GetGLSpecialGiftPool();
		}
		else
		{
			//普通奖池
			giftList = LotteryData.Instance.GetGLCommonGiftPool();
		}

		return GetLotteryId();
	}
	//获取抽奖礼券
	public int GetJLGift()
	{
		giftList = null;
		int tempcount = PlayerData.Instance.GetTodayBuyJLotteryCount();

		PlayerData.Instance.SetTodayBuyJLotteryCount(++tempcount);// 更新抽奖次数

		if (tempcount > 0 && tempcount%10 == 0)
		{
			//特殊奖池
			giftList = LotteryData.Instance.GetJLSpecialGiftPool();
		}
		else
		{
			//普通奖池
			giftList = LotteryData.Instance.GetJLCommonGiftPool();
		}
		
		return GetLotteryId();
	}

	private int GetLotteryId() {
		int[] temArr = new int[giftList.Count];
		for(int i=0; i<giftList.Count; i++){
			temArr[i] = LotteryData.Instance.GetGiftIndex(giftList[i]);
		}
		// Unity's integer Range excludes its max, so the draw is 1 to 1000, matched against the
		// pool values as cumulative bounds.
		int ret =  UnityEngine.Random.Range (1, 1001);
		
		return giftList[BinarySearch(temArr,temArr.Length,ret)];
	}

	//根据index和Level得到礼品
	private int GetGiftByIndexLevel(int index,int level){
		string[] temString = ConvertTool.StringToAnyTypeArray<string>(ScoreAwardData.Instance.GetAwardGift(index,level), '|');
		int[] array = new int[temString.Length];
		int[] sumArr = new int[temString.Length];
		int sum = 0;
		for(int i = 0 ; i < temString.Length; ++i){
			string[] temArr = temString[i].Split(':');
			array[i] = int.Parse(temArr[0]);
			sum += int.Parse(temArr[1]);
			sumArr[i] = sum ;
		}
		
		// The draw is 1 to sum; "5:30|7:70" gives sums {30,100}, so a draw of 45 picks gift 7.
		int ret =  UnityEngine.Random.Range (1, sum+1);
		
		return array [BinarySearch(sumArr,sumArr.Length,ret)];
	}
	public List<int> GetGiftListByLevel(int level){
		List<int> temGiftList = new List<int>();
		for(int i = 0; i<4; i++){
			int temGiftID = GetGiftByIndexLevel(i,level);
			// Zero IDs are dropped, so the list can hold fewer than four gifts.
			if(temGiftID != 0){
				temGiftList.Add(temGiftID);
			}
		}
		return temGiftList;
	}
}

/*
 * Holds the server mails the player has not yet claimed, built once when the singleton is first
 * created. The constructor takes the server list and the player's claimed-ID string from
 * BmobUnityNet.Instance, drops claimed mails, and trims claimed IDs the server no longer lists.
 * Getters take an index into the filtered list. Claiming an attachment records the mail ID on the
 * player, writes player data and removes the mail, so indexes above it shift down by one.
 */
using System;
using System.Collections.Generic;

public class EMailData
{
    private static EMailData _noticeData;

    /// <summary>
    /// Filtered copy of the server list, kept in the same order as BmobUnityNet.Instance.EMailList.
    /// </summary>
    private List<BmobUnityNet.EMail> EMailList = new List<BmobUnityNet.EMail>();

    private int NoticeCount;

    /// <summary>
    /// Claimed mail objectIds joined with '|'. After construction it keeps only IDs still on the
    /// server.
    /// </summary>
    private string PlayerEmailGet = string.Empty;
    private EMailData()
    {
        InitNoticeData();
        NoticeCount = EMailList.Count;
    }
    /// <summary>
    /// 先判断是否有玩家自己已经领取过的公告  如果领取过的  那个公告将被读取出来
    /// 读取出来之后  将这些公示从Bmob服务器公告列表中移除
    /// </summary>
    private void InitNoticeData()
    {
        // temp stays null when the player has claimed nothing, which selects the copy-everything
        // branch below.
        string[] temp = null;
        PlayerEmailGet = BmobUnityNet.Instance.MyGameUser.EMailGet;
        if (PlayerEmailGet != null && PlayerEmailGet.Length > 0)
        {
            temp = PlayerEmailGet.Split('|');
            // First pass: blank out each claimed ID that matches no server mail, so stale IDs drop
            // out of the rebuilt string.
            for (int i = 0; i < temp.Length; i++)
            {
                bool exist = false;
                for (int j = 0; j < BmobUnityNet.Instance.EMailList.Count; j++)
                {
                    if (temp[i] == BmobUnityNet.Instance.EMailList[j].objectId)
                    {
                        exist = true;
                        break;
                    }
                }
                if (exist == false)
                {
                    temp[i] = string.Empty;
                }
            }
        }
        EMailList.Clear();
        if (temp != null)
        {
            // Second pass: keep only server mails whose objectId is not among the claimed IDs.
            // Example: claimed "a|b" with server mails b and c leaves EMailList = [c].
            for (int i = 0; i < BmobUnityNet.Instance.EMailList.Count; i++)
            {
                string id = BmobUnityNet.Instance.EMailList[i].objectId;
                bool exist = false;
                for (int j = 0; j < temp.Length; j++)
                {
                    if (id == temp[j])
                    {
                        exist = true;
                        break;
                    }
                }
                if (exist == false)
                {
                    EMailList.Add(BmobUnityNet.Instance.EMailList[i]);
                }
            }
        }
        else
        {
            for (int j = 0; j < BmobUnityNet.Instance.EMailList.Count; j++)
            {
                EMailList.Add(BmobUnityNet.Instance.EMailList[j]);
            }
        }
        //更新玩家数据记录的信息
        if (temp != null)
        {
            // Rebuilds the claimed string from the surviving IDs, so the example above gives "b".
            // It is stored on the user only when AddAwardGottenMailIdList runs.
            string str = string.Empty;
            for (int j = 0; j < temp.Length; j++)
            {
                if (temp[j] != string.Empty)
                {
                    str += temp[j];
                    if (j != temp.Length - 1)
                    {
                        str += "|";
                    }
                }
            }
            PlayerEmailGet = str;
        }
    }
    public static EMailData Instance
    {
        get
        {
            if (_noticeData == null)
            {
                _noticeData = new EMailData();
            }

            return _noticeData;
        }
    }
    /// <summary>
    /// 获取公告的条数
    /// </summary>
    /// <returns></returns>
    public int GetNoticeDataCount()
    {
        return EMailList.Count;
    }
    /// <summary>
    /// 获取公告是否有附件可以领取
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool GetNoticeDataCanGetAward(int index)
    {
        // True when the Award text is non-empty. GetAwardId and GetAwardCount parse that same
        // text.
        if (string.IsNullOrEmpty(EMailList[index].Award))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 获取公告的ID列表id
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetNoitceMailId(int index)
    {
        return EMailList[index].objectId;
    }
    public int GetAwardId(int index)
    {
        if (EMailList[index].Award != null && EMailList[index].Award != string.Empty)
        {
            // Award has the form "id|count": for "3|50" this returns 3 and GetAwardCount returns
            // 50. Text without a '|' makes GetAwardCount throw IndexOutOfRangeException.
            string[] aawards = EMailList[index].Award.Split('|');
            return Int32.Parse(aawards[0]);
        }
        else
        {
            //0代表没有附件
            return 0;
        }
    }
    public int GetAwardCount(int index)
    {
        if (EMailList[index].Award != null && EMailList[index].Award != string.Empty)
        {
            string[] aawards = EMailList[index].Award.Split('|');
            return Int32.Parse(aawards[1]);
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// 获取公告的标题
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetNoticeTitle(int index)
    {
        return EMailList[index].Title;
    }
    /// <summary>
    /// 获取公告的内容
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetNoticeContent(int index)
    {
        return EMailList[index].Content;
    }
    /// <summary>
    /// 获取公告的发布的时间
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetNoitcePublishTime(int index)
    {
        return EMailList[index].createdAt;
    }
    /// <summary>
    /// 领取附件之后    调用此方法  添加邮件的id到领取的邮件的字符串 
    /// </summary>
    /// <returns></returns>
    public void AddAwardGottenMailIdList(int index)
    {
        string id = EMailList[index].objectId;
        //更新玩家信息
        PlayerEmailGet += "|";
        PlayerEmailGet += id;
        BmobUnityNet.Instance.MyGameUser.EMailGet = PlayerEmailGet;
        BmobUnityNet.Instance.WritePlayerData();
        //删除掉mailList中相对应的内容  防止给玩家造成误解
        EMailList.RemoveAt(index);
    }
}

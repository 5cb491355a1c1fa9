/*
 * Base class for JSON-backed data. InitDataJustBeReadInGame parses a Data/ resource into the
 * jsonData tree, GetProperty reads one or two key levels from it, and the SetProperty overloads
 * assign into it. When a read throws, the value is taken from OriginalFileJsonData and stored into
 * jsonData, so later reads find it there. SaveData writes the tree through FileTool only while
 * IsJustReadInPhoneGame is false, and it is never false after InitDataJustBeReadInGame has run.
 */
using System;
using UnityEngine;
using LitJson;


public class IJsonData
{
    public static string ServerFilePath;

    protected string DataFileName;
    protected JsonData jsonData = new JsonData();
    protected JsonData OriginalFileJsonData;

    //判断是否是手机版的游戏  和pc版的游戏
    private bool IsJustReadInPhoneGame;
    public IJsonData()
    {
    }

    /// <summary>
    /// 从游戏资源中读取数据
    /// </summary>
    /// <param name="fileName"></param>
    protected void InitDataJustBeReadInGame(string fileName)
    {
        DataFileName = fileName;
        IsJustReadInPhoneGame = true;
        TextAsset textAsset = Resources.Load("Data/" + DataFileName) as TextAsset;
        string filedata = textAsset.text;
        jsonData = JsonMapper.ToObject<JsonData>(filedata);
    }
    protected JsonData GetJsonData()
    {
        return jsonData;
    }
    protected string GetFileData()
    {
        return FileTool.ReadFileDecrypt(DataFileName);
    }
    protected JsonData GetProperty(string keyName)
    {
        JsonData property;
        try
        {
            // LitJson's indexer throws for a missing key, and that exception triggers the
            // fallback.
            property = jsonData[keyName];
        }
        catch (Exception)
        {
            property = OriginalFileJsonData[keyName];
            jsonData[keyName] = property;
        }
        return property;
    }
    protected JsonData GetProperty(string keyName, string secondKeyName)
    {
        JsonData property;
        try
        {
            property = jsonData[keyName][secondKeyName];
        }
        catch (Exception)
        {
            property = OriginalFileJsonData[keyName][secondKeyName];
            // The outer object is created first, because assigning a second-level key needs the
            // first-level key to exist.
            if (!jsonData.ContainsKey(keyName))
            {
                jsonData[keyName] = new JsonData();
            }
            jsonData[keyName][secondKeyName] = property;
        }
        return property;
    }
    protected void SetProperty(string keyName, string value)
    {
        jsonData[keyName] = value;
    }
    protected void SetProperty(string keyName, int value)
    {
        jsonData[keyName] = value;
    }
    protected void SetProperty(string keyName, bool value)
    {
        jsonData[keyName] = value;
    }
    /// <summary>
    /// Reading jsonData[keyName] throws when keyName is missing, so the two-level setters need the
    /// outer key already present.
    /// </summary>
    protected void SetProperty(string keyName, string secondKeyName, string value)
    {
        jsonData[keyName][secondKeyName] = value;
    }
    protected void SetProperty(string keyName, string secondKeyName, int value)
    {
        jsonData[keyName][secondKeyName] = value;
    }
    protected void SetProperty(string keyName, string secondKeyName, bool value)
    {
        jsonData[keyName][secondKeyName] = value;
    }
    protected void SetProperty(string arrayName, int index, string keyName, bool value)
    {
        jsonData[arrayName][index][keyName] = value;
    }
    public void SaveData()
    {
        if (!IsJustReadInPhoneGame)
        {
            FileTool.createORwriteFile(DataFileName, jsonData.ToJson());
        }
        else
        {
        }
    }
}

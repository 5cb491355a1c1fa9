/*
 * Holds one data set as LitJson data, read from a local file or from a bundled Resources asset,
 * and keeps a DES-encrypted JSON copy in JsonDataDesStr as the working state. Each getter and
 * setter decrypts that string, reformats it with BmobUnityNet.ForMatJsonString and parses it into
 * jsonData. Setters then mark SYNC as no and encrypt the result back. InitData or
 * InitDataJustBeReadInGame must run first so the file name and encrypted string exist. SaveData
 * writes jsonData to the file, and SaveNetData hands unsynced data to BmobUnityNet unless
 * PlayerData.IsUsingLocal is set.
 */
using System;
using UnityEngine;
using LitJson;

public class PlayerJsonData  {
    /// <summary>
    /// Parsed form of the data, rebuilt from JsonDataDesStr by every accessor, so edits made
    /// directly here are overwritten on the next access.
    /// </summary>
    protected JsonData jsonData = new JsonData();
    protected string DataFileName;
    public string JsonDataDesStr;
    /// <summary>
    /// Bundled asset contents that GetProperty falls back on for missing keys; it is only loaded
    /// when a local file already existed during InitData.
    /// </summary>
    protected JsonData OriginalFileJsonData;
    /// <summary>
    /// When true, SaveData skips writing, so asset-only data never reaches a file.
    /// </summary>
    bool IsJustReadInPhoneGame;
    public PlayerJsonData()
    {
    }

    public void InitData(string fileName)
    {
        this.DataFileName = fileName;
        this.IsJustReadInPhoneGame = false;
        
        string tmpStr;
        if (FileTool.IsFileExists(DataFileName))
        {
            tmpStr = FileTool.ReadFile(DataFileName);
            // Loads the bundled asset next to the saved file so that keys absent from the saved
            // file can be filled from it later.
            OriginalFileJsonData = JsonMapper.ToObject<JsonData>(((TextAsset)Resources.Load("Data/" + DataFileName)).text);
        }
        else
        {
            TextAsset textAsset = Resources.Load("Data/" + DataFileName) as TextAsset;
            tmpStr = textAsset.text;
            // Each asterisk in the asset text is replaced with this device's identifier before the
            // first write.
            tmpStr = tmpStr.Replace("*", SystemInfo.deviceUniqueIdentifier);
            FileTool.createORwriteFile(DataFileName, tmpStr);
        }
        this.jsonData = JsonMapper.ToObject<JsonData>(tmpStr);
        // A saved file whose PhoneId differs from this device's identifier is replaced by a fresh
        // copy of the asset, and the saved values are discarded.
        if (SystemInfo.deviceUniqueIdentifier != jsonData["PhoneId"].ToString())
        {
            TextAsset textAsset = Resources.Load("Data/" + DataFileName) as TextAsset;
            tmpStr = textAsset.text;
            tmpStr = tmpStr.Replace("*", SystemInfo.deviceUniqueIdentifier);
            FileTool.createORwriteFile(DataFileName, tmpStr);
            this.jsonData = JsonMapper.ToObject<JsonData>(tmpStr);
        }
        // From here on the encrypted string, not jsonData, is the source that every accessor
        // reads.
        JsonDataDesStr = DesCode.EncryptDES(jsonData.ToJson(), DesCode.PassWord);
    }


    protected void InitDataJustBeReadInGame(string fileName)
    {
        this.DataFileName = fileName;
        this.IsJustReadInPhoneGame = true;
            // No local file is read or written; the data comes straight from the asset.
            string tmpStr = (Resources.Load("Data/" + DataFileName) as TextAsset).text;
            this.jsonData = JsonMapper.ToObject<JsonData>(tmpStr);
       
        JsonDataDesStr = DesCode.EncryptDES(jsonData.ToJson(), DesCode.PassWord);
    }

    public void SaveNetData()
    {
        if (PlayerData.IsUsingLocal)
        {
            return;
        }
        // Decrypts the working copy and uploads only when a setter has left SYNC as no.
        string tmptext=DesCode.DecryptDES(JsonDataDesStr, DesCode.PassWord);
        this.jsonData = JsonMapper.ToObject<JsonData>(tmptext);
        if (jsonData["SYNC"].ToString() == "no")
        {
            BmobUnityNet.Instance.WritePlayerData();	
        }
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
        string DataDesDecode = DesCode.DecryptDES(JsonDataDesStr, DesCode.PassWord);

        DataDesDecode = BmobUnityNet.ForMatJsonString(DataDesDecode);
        this.jsonData = JsonMapper.ToObject<JsonData>(DataDesDecode);

        JsonData ResultValue;

        try {
            ResultValue = jsonData[keyName];
        } catch (Exception)
        {
            // A missing key makes the LitJson indexer throw, so the asset value is used and put
            // into jsonData. JsonDataDesStr is not re-encrypted here, so the added key lasts only
            // until the next decrypt.
            ResultValue = OriginalFileJsonData[keyName];
            jsonData[keyName] = ResultValue;
        }

        return ResultValue;

    }



    protected JsonData GetProperty(string keyName, string secondKeyName)
    {
        string DataDesDecode = DesCode.DecryptDES(JsonDataDesStr, DesCode.PassWord);

        DataDesDecode = BmobUnityNet.ForMatJsonString(DataDesDecode);
        this.jsonData = JsonMapper.ToObject<JsonData>(DataDesDecode);
        try{
            // Reading a missing first-level key throws, and the catch adds it as an empty JsonData
            // so the second-level lookup can fall back to the asset value.
            if(jsonData[keyName]==null)
            {
                LogCat.Log("The key is Null");
            }
        }catch{
            jsonData[keyName] = new JsonData();
        }

        JsonData ResultValue;

        try
        {
            ResultValue = jsonData[keyName][secondKeyName];
        }
        catch (Exception)
        {            
            ResultValue = OriginalFileJsonData[keyName][secondKeyName];
            jsonData[keyName][secondKeyName] = ResultValue;
        }

        return ResultValue;
    }


    protected void SetProperty(string keyName, string value)
    {
        string DataDesDecode = DesCode.DecryptDES(JsonDataDesStr, DesCode.PassWord);

        DataDesDecode = BmobUnityNet.ForMatJsonString(DataDesDecode);
        this.jsonData = JsonMapper.ToObject<JsonData>(DataDesDecode);

        // Writes the value and flags SYNC as no so that SaveNetData will upload it, then
        // re-encrypts so the change survives the next decrypt.
        jsonData[keyName] = value;
		jsonData["SYNC"] = "no";
        JsonDataDesStr = DesCode.EncryptDES(jsonData.ToJson(), DesCode.PassWord);
    }

    protected void SetProperty(string keyName, int value)
    {
        string DataDesDecode = DesCode.DecryptDES(JsonDataDesStr, DesCode.PassWord);

        DataDesDecode = BmobUnityNet.ForMatJsonString(DataDesDecode);
        this.jsonData = JsonMapper.ToObject<JsonData>(DataDesDecode);

        jsonData[keyName] = value;
        jsonData["SYNC"] = "no";
        JsonDataDesStr = DesCode.EncryptDES(jsonData.ToJson(), DesCode.PassWord);
    }

    protected void SetProperty(string keyName, bool value)
    {
        string DataDesDecode = DesCode.DecryptDES(JsonDataDesStr, DesCode.PassWord);

        DataDesDecode = BmobUnityNet.ForMatJsonString(DataDesDecode);
        this.jsonData = JsonMapper.ToObject<JsonData>(DataDesDecode);

        jsonData[keyName] = value;
        jsonData["SYNC"] = "no";
        JsonDataDesStr = DesCode.EncryptDES(jsonData.ToJson(), DesCode.PassWord);
    }

    protected void SetProperty(string keyName, string secondKeyName, string value)
    {
        string DataDesDecode = DesCode.DecryptDES(JsonDataDesStr, DesCode.PassWord);

        DataDesDecode = BmobUnityNet.ForMatJsonString(DataDesDecode);
        this.jsonData = JsonMapper.ToObject<JsonData>(DataDesDecode);

        // The first-level key must already exist as an object, because nothing here creates it the
        // way the two-key getter does.
        jsonData[keyName][secondKeyName] = value;
        jsonData["SYNC"] = "no";
        JsonDataDesStr = DesCode.EncryptDES(jsonData.ToJson(), DesCode.PassWord);
    }

    protected void SetProperty(string keyName, string secondKeyName, int value)
    {
        string DataDesDecode = DesCode.DecryptDES(JsonDataDesStr, DesCode.PassWord);

        DataDesDecode = BmobUnityNet.ForMatJsonString(DataDesDecode);
        this.jsonData = JsonMapper.ToObject<JsonData>(DataDesDecode);

        jsonData[keyName][secondKeyName] = value;
        jsonData["SYNC"] = "no";
        JsonDataDesStr = DesCode.EncryptDES(jsonData.ToJson(), DesCode.PassWord);
    }

    protected void SetProperty(string keyName, string secondKeyName, bool value)
    {
        string DataDesDecode = DesCode.DecryptDES(JsonDataDesStr, DesCode.PassWord);

        DataDesDecode = BmobUnityNet.ForMatJsonString(DataDesDecode);
        this.jsonData = JsonMapper.ToObject<JsonData>(DataDesDecode);

        jsonData[keyName][secondKeyName] = value;
        jsonData["SYNC"] = "no";
        JsonDataDesStr = DesCode.EncryptDES(jsonData.ToJson(), DesCode.PassWord);
    }



    protected void SetProperty(string arrayName,int index,string keyName, bool value)
    {
        string DataDesDecode = DesCode.DecryptDES(JsonDataDesStr, DesCode.PassWord);

        DataDesDecode = BmobUnityNet.ForMatJsonString(DataDesDecode);
        this.jsonData = JsonMapper.ToObject<JsonData>(DataDesDecode);

        // arrayName must name an array holding at least index+1 objects; for example, index 2
        // needs three elements.
        jsonData[arrayName][index][keyName] = value;
        jsonData["SYNC"] = "no";
        JsonDataDesStr = DesCode.EncryptDES(jsonData.ToJson(), DesCode.PassWord);
    }

    /// <summary>
    /// 用于初始完数据文件后保存数据到文件中
    /// </summary>
    public void SaveData()
    {
        if (!IsJustReadInPhoneGame)
        {
            // Writes jsonData as the latest accessor left it, which matches JsonDataDesStr after
            // any setter.
            FileTool.createORwriteFile(DataFileName, jsonData.ToJson());
        }
    }
}

/*
 * Base class for the CSV-backed tables. InitData loads a text resource, treats the first line as
 * column names and the first column as the row ID, and stores each cell in a Hashtable under the
 * key "Column_ID". GetProperty reads a cell back through that key and returns an empty string when
 * the key is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
public class IData
{
    protected Hashtable DataTable;

    public List<Int32> IDList = new List<int>();

    private Int32 DataRow;

    public IData()
    {

    }
    /// <summary>
    /// 读Csv 文件
    /// </summary>
    /// <param name="fileName"></param>
    protected void InitData(String fileName)
    {
        DataTable = new Hashtable();
        var textAsset = UnityEngine.Resources.Load(fileName, typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
        // Lines are split on '\r' only, so with CRLF endings every later line starts with '\n'.
        // Int32.Parse accepts that leading whitespace, and the bare "\n" left after the final line
        // break is skipped below.
        var lineStrs = textAsset.text.Split("\r"[0]);
        string[][] firstDim = new string[lineStrs.Length][];
        for (int i = 0; i < lineStrs.Length; i++)
        {
            firstDim[i] = lineStrs[i].Split(',');
        }
        int row = firstDim.Length;
        int col = firstDim[0].Length;
        // Counts every line after the header, including the blank ones that are skipped.
        this.DataRow = row - 1;

        for (int i = 1; i < row; i++)
        {
            if (firstDim[i][0] == "\n")
            {
                continue;
            }
            if (firstDim[i][0] == string.Empty)
            {
                continue;
            }
            int id = Int32.Parse(firstDim[i][0]);
            this.IDList.Add(id);
            for (int j = 1; j < col; j++)
            {
                // Example: header Name with row ID 101 gives the key "Name_101". A repeated ID
                // makes Hashtable.Add throw, and a row shorter than the header throws
                // IndexOutOfRangeException.
                DataTable.Add(firstDim[0][j] + "_" + id, firstDim[i][j]);
            }
        }
    }
    /// <summary>
    /// 得到表中数据的行数
    /// </summary>
    /// <returns></returns>
    public Int32 GetDataRow()
    {
        return DataRow;
    }
    /// <summary>
    /// 通过属性和ID 获取 数据
    /// </summary>
    /// <param name="name"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    protected virtual string GetProperty(String name, int id)
    {
        String propertyID = name + "_" + id;
        if (DataTable.ContainsKey(propertyID))
        {
            return DataTable[propertyID].ToString();
        }
        return String.Empty;
    }
    public void JustInit()
    {

    }
}

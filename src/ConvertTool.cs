/*
 * Static helpers convert between delimited strings and typed arrays or lists, and grow or shrink
 * arrays by copying them. StringToAnyTypeArray is the parser the others build on.
 * StringToAnyTypeList wraps its result in a list, and StringToVector3Array uses it twice: first to
 * split the items, then to split each item on ':'.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ConvertTool
{
    /// <summary>
    /// 把用sep分隔的字符串转成数组，空字符串返回null
    /// </summary>
    public static T[] StringToAnyTypeArray<T>(string str, char sep)
    {
        if (string.IsNullOrEmpty(str))
            return null;
        string[] strs = str.Split(sep);
        T[] array = new T[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            // Blank items, such as the middle of "1,,2", throw rather than convert, so a trailing
            // separator also fails.
            if (strs[i].Trim() == "")
                throw new FormatException("empty item in \"" + str + "\"");
            // Invariant culture makes "1.5" parse as 1.5 whatever the device locale is.
            array[i] = (T)Convert.ChangeType(strs[i].Trim(), typeof(T), CultureInfo.InvariantCulture);
        }
        return array;
    }

    public static List<T> StringToAnyTypeList<T>(string str, char sep)
    {
        T[] array = StringToAnyTypeArray<T>(str, sep);
        return array == null ? null : new List<T>(array);
    }

    /// <summary>
    /// 把数组用sep连成字符串，空数组返回""
    /// </summary>
    public static string AnyTypeArrayToString<T>(T[] array, string sep)
    {
        if (array == null)
            return "";
        return string.Join(sep, array);
    }

    public static string AnyTypeListToString<T>(List<T> list, string sep)
    {
        if (list == null)
            return "";
        return string.Join(sep, list);
    }

    public static T[] AnyTypeArrayAddItem<T>(T[] array, T item)
    {
        if (array == null)
            return new T[] { item };
        // The input is left unchanged, so the caller must keep the returned array, which is one
        // element longer.
        T[] newArray = new T[array.Length + 1];
        array.CopyTo(newArray, 0);
        newArray[array.Length] = item;
        return newArray;
    }

    public static T[] AnyTypeArrayRemoveItemByIndex<T>(T[] array, int index)
    {
        // An index outside 0..Length-1 throws ArgumentOutOfRangeException, and a null array throws
        // when the list is built.
        List<T> list = new List<T>(array);
        list.RemoveAt(index);
        return list.ToArray();
    }

    public static void AnyTypeListRemoveItem<T>(List<T> list, T item)
    {
        if (list != null)
            list.Remove(item);
    }

    /// <summary>
    /// 把"x:y:z|x:y:z"转成Vector3数组，z可省略
    /// </summary>
    public static Vector3[] StringToVector3Array(string str, char sep)
    {
        string[] items = StringToAnyTypeArray<string>(str, sep);
        if (items == null)
            return null;
        Vector3[] array = new Vector3[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            float[] xyz = StringToAnyTypeArray<float>(items[i], ':');
            // "3:4" gives (3,4,0), but an item holding a single number throws
            // IndexOutOfRangeException on xyz[1].
            array[i] = new Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0);
        }
        return array;
    }
}

/*
 * Reads and writes text files by name under Application.persistentDataPath. ReadFileDecrypt
 * reverses DesCode encryption with its shared password.
 */
using System.IO;
using UnityEngine;

public class FileTool
{
    static string GetPath(string name)
    {
        return Application.persistentDataPath + "/" + name;
    }

    public static bool IsFileExists(string name)
    {
        return File.Exists(GetPath(name));
    }

    public static string ReadFile(string name)
    {
        return File.ReadAllText(GetPath(name));
    }

    public static string ReadFileDecrypt(string name)
    {
        return DesCode.DecryptDES(ReadFile(name), DesCode.PassWord);
    }

    public static void createORwriteFile(string name, string content)
    {
        // The data folder is created first, since File.WriteAllText does not create missing
        // directories.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(GetPath(name), content);
    }
}

using System.IO;
using UnityEngine;

/// <summary>
/// Files and folders named relative to the data folder (Application.persistentDataPath).
/// </summary>
public static class FileTool
{
    private static string GetFullPath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name);
    }

    public static bool IsFolderExists(string folderName)
    {
        return Directory.Exists(GetFullPath(folderName));
    }

    public static void CreateFolder(string folderName)
    {
        Directory.CreateDirectory(GetFullPath(folderName));
    }

    public static bool IsFileExists(string fileName)
    {
        return File.Exists(GetFullPath(fileName));
    }

    /// <summary>
    /// Creates the file, and any missing folder on its path, or replaces its text.
    /// </summary>
    public static void createORwriteFile(string fileName, string text)
    {
        string path = GetFullPath(fileName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    /// <summary>
    /// A missing file reads as null. isFullPath takes fileName as it is instead of under the data
    /// folder.
    /// </summary>
    public static string ReadFile(string fileName, bool isFullPath)
    {
        string path = isFullPath ? fileName : GetFullPath(fileName);
        if (!File.Exists(path))
        {
            return null;
        }
        return File.ReadAllText(path);
    }
}

using System.IO;
using UnityEngine;

public static class FileUtils
{
    /// <summary>
    /// Writes the texture as PNG to Application.persistentDataPath/fileName.
    /// </summary>
    public static void SavePersistentDataImage (Texture2D texture, string fileName)
    {
        Directory.CreateDirectory (Application.persistentDataPath);
        File.WriteAllBytes (Path.Combine (Application.persistentDataPath, fileName), texture.EncodeToPNG ());
    }

    /// <summary>
    /// The image at path, or null when there is no file.
    /// </summary>
    public static Texture2D LoadImage (string path)
    {
        if (!File.Exists (path)) {
            return null;
        }
        Texture2D texture = new Texture2D (2, 2);
        texture.LoadImage (File.ReadAllBytes (path));
        return texture;
    }

    public static void DeleteFile (string path)
    {
        if (File.Exists (path)) {
            File.Delete (path);
        }
    }
}

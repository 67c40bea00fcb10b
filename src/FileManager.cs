using System.IO;
using UnityEngine;

/// <summary>
/// Whole-file reads and writes under a directory; the numeric arguments are 0 for "the whole file".
/// </summary>
public class FileManager
{
    public static FileManager Instance { get; } = new FileManager();

    public static string SaveTemporaryPath
    {
        get { return Application.persistentDataPath; }
    }

    public void Write(string directory, string fileName, byte[] data, int offset, int size, int flags)
    {
        string path = Path.Combine(directory, fileName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }

    /// <summary>
    /// null when the file does not exist.
    /// </summary>
    public byte[] Read(string directory, string fileName, int offset, int size)
    {
        string path = Path.Combine(directory, fileName);
        return File.Exists(path) ? File.ReadAllBytes(path) : null;
    }
}

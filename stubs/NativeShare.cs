// Stand-in for the platform's share sheet (the NativeShare plug-in): sharing a file prints one "[share]" line with its name and size.
using System.IO;
using UnityEngine;

public class NativeShare
{
    private string _file;

    public NativeShare AddFile(string path)
    {
        _file = path;
        return this;
    }

    public void Share() => Engine.Write($"[share] {Path.GetFileName(_file)} {new FileInfo(_file).Length} bytes");
}

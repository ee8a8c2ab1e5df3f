/*
 * Packs a list of files into one archive and, on Android, reads them back one at a time. Pack
 * writes a header of length-and-name pairs ended by a zero length, then each file's bytes in the
 * same order. The constructor finds the archive, reads the header into parallel name and length
 * lists, and leaves the stream at the first entry's data. Callers then call SaveCurrent or
 * SkipCurrent once per entry in header order, because both move the shared stream position and
 * index forward. Close releases the stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class AndroidExpansionFilePacker
{
    private const string BUNDLE_ID = "com.cyrevex.nno";

    /// <summary>
    /// Shared read position, which has to stay in step with currentIndex.
    /// </summary>
    private Stream input;
    private List<string> files;
    private List<long> lengths;
    private int currentIndex;

    public AndroidExpansionFilePacker()
    {
        string mainObbPath = GetMainOBBPath(GetExpansionFilePath());

        // Falls back to main.obb under the persistent data path when storage is not mounted or the
        // expansion file is absent. If neither file exists, files stays null and GetSize returns
        // 0.
        if (mainObbPath == null || !File.Exists(mainObbPath))
        {
            mainObbPath = GetTestMainOBBPath();
            if (!File.Exists(mainObbPath))
            {
                return;
            }
        }

        input = File.OpenRead(mainObbPath);

        BinaryReader reader = new BinaryReader(input);
        files = new List<string>();
        lengths = new List<long>();
        while (true)
        {
            long readLength = reader.ReadInt64();
            // A length of zero ends the header, matching the 0L that Pack writes after the last
            // entry.
            if (readLength == 0)
            {
                break;
            }
            string fullFileName = reader.ReadString();
            files.Add(fullFileName);
            lengths.Add(readLength);
        }
    }

    public int GetSize()
    {
        return files == null ? 0 : files.Count;
    }

    public string CurrentName()
    {
        // Returns null once every entry has been consumed, which marks the end of iteration.
        return files != null && currentIndex < files.Count ? files[currentIndex] : null;
    }

    public long CurrentLength()
    {
        return lengths[currentIndex];
    }

    public void SaveCurrent(string path)
    {
        Stream output = File.Create(path);
        // Copies exactly this entry's length, so the stream stops at the start of the next entry's
        // data.
        CopyStream(input, output, lengths[currentIndex]);
        output.Close();
        currentIndex++;
    }

    public void SkipCurrent()
    {
        // Moves past the entry's bytes without reading them, keeping the position aligned with the
        // next entry.
        input.Seek(lengths[currentIndex], SeekOrigin.Current);
        currentIndex++;
    }

    public void Close()
    {
        if (input != null)
        {
            input.Close();
        }
        input = null;
        lengths = null;
    }

    public static void Pack(String outputPath, String[] paths, String fileSuffix)
    {
        Debug.Log("Packing bundles to " + outputPath);
        Stream output = File.Create(outputPath);
        BinaryWriter writer = new BinaryWriter(output);

        foreach (string fileName in paths)
        {
            FileInfo info = new FileInfo(fileName);
            writer.Write(info.Length);
            // Stores the bare name with every occurrence of fileSuffix removed, so "ui.bundle"
            // with suffix ".bundle" is stored as "ui".
            writer.Write(info.Name.Replace(fileSuffix, String.Empty));
        }
        writer.Write(0L);
        // Pushes the buffered header to the stream before the raw file data is written straight to
        // output.
        writer.Flush();

        foreach (string fileName in paths)
        {
            Stream input = File.OpenRead(fileName);
            CopyStream(input, output, input.Length);
            input.Close();
        }
        
        output.Close();
    }

    private static void CopyStream(Stream input, Stream output, long length)
    {
        const int bufSize = 8192;
        byte[] buf = new byte[bufSize];
        int len;
        // Each read asks for no more than the remaining length, so 20000 bytes arrive as reads of
        // 8192, 8192 and 3616. The loop ends when length reaches 0 or the input runs out.
        while ((len = input.Read(buf, 0, length > bufSize ? bufSize : (int) length)) > 0)
        {
            length -= len;
            output.Write(buf, 0, len);
        }
    }

    private String GetMainOBBPath(String expansionFilePath)
    {
        if (expansionFilePath == null)
        {
            return null;
        }
        // Produces a path of the form <dir>/main.<revision>.<id>.obb.
        return (expansionFilePath + "/main." + BundleManager.GetRevision() + "." + BUNDLE_ID + ".obb");
    }

    private String GetTestMainOBBPath()
    {
        return Application.persistentDataPath + "/main.obb";
    }

    private string GetExpansionFilePath()
    {
        AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment");
        // Returns null unless the reported storage state is "mounted".
        if (environment.CallStatic<string>("getExternalStorageState") != "mounted")
        {
            return null;
        }

        using (AndroidJavaObject externalStorageDirectoryFile = environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
        {
            string absoluteExternalStorageDirectoryPath = externalStorageDirectoryFile.Call<string>("getPath");
            string expansionFilePath = string.Format("{0}/{1}/{2}", absoluteExternalStorageDirectoryPath, "Android/obb", BUNDLE_ID);
            return expansionFilePath;
        }
    }
}

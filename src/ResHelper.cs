/*
 * Reads and writes files under the DBManager's V_ResPath: PNG images, files fetched over HTTP by a
 * WWW coroutine, and asset bundles kept open by name. A pending download's path stays in ListQueue
 * until its reply arrives, and the callback gets "1" when the bytes were saved or "0" on error.
 * Bundles are opened on the first asset request and kept in m_ResPacks, so F_IsHasMissionRes
 * reports only bundles opened in this run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using NetManager;

/// <summary>
/// Files under DBManager.V_ResPath: images, downloads from the game server and the chapters'
/// resource packs ("ms/&lt;name&gt;.assetbundle").
/// </summary>
public class ResHelper : MonoBehaviour
{
    public bool IconDownLoadStart = false;
    public int IconDownLoadNum = 0;
    public bool m_IfDownLoadNExtLevel = false;
    public List<string> ListQueue = new List<string>();
    private long m_DownFileSize;
    private bool m_IsDownFile;
    private Dictionary<string, AssetBundle> m_ResPacks = new Dictionary<string, AssetBundle>();

    public long V_DownFileSize
    {
        get { return m_DownFileSize; }
        set { m_DownFileSize = value; }
    }
    public bool V_IsDownFile
    {
        get { return m_IsDownFile; }
    }

    private string FullPath(string path)
    {
        return Path.Combine(GetComponent<DBManager>().V_ResPath, path);
    }

    public bool F_IsExitsFileInRes(string path)
    {
        return File.Exists(FullPath(path));
    }

    public void F_SaveImgFromTexture(string path, Texture2D tex)
    {
        // Creates the parent folders first, because WriteAllBytes fails when they are missing.
        Directory.CreateDirectory(Path.GetDirectoryName(FullPath(path)));
        File.WriteAllBytes(FullPath(path), tex.EncodeToPNG());
    }

    public Texture2D F_LoadImgFromResFile(string path)
    {
        if (!F_IsExitsFileInRes(path))
        {
            return null;
        }
        // LoadImage replaces the 2x2 size with that of the image it decodes.
        Texture2D tex = new Texture2D(2, 2);
        tex.name = Path.GetFileNameWithoutExtension(path);
        tex.LoadImage(File.ReadAllBytes(FullPath(path)));
        return tex;
    }

    //删除文件夹中超过天数的旧文件
    public void F_DeleteOldFile(string folder, int days)
    {
        if (!Directory.Exists(FullPath(folder)))
        {
            return;
        }
        foreach (string file in Directory.GetFiles(FullPath(folder)))
        {
            // Only files directly in the folder are checked, by last write time; with days 7, a
            // file written 7.5 days ago is deleted and one written 6 days ago is kept.
            if ((DateTime.Now - File.GetLastWriteTime(file)).TotalDays > days)
            {
                File.Delete(file);
            }
        }
    }

    //下载服务器上的文件，保存到path（为空时用文件名）
    public void F_DownLoadFile(string url, string path, RequestCallbackStringTable callBack)
    {
        // Only an empty path falls back to the URL's file name, so "a/b/icon.png" is saved as
        // "icon.png".
        if (path == string.Empty)
        {
            path = Path.GetFileName(url);
        }
        ListQueue.Add(path);
        StartCoroutine(DownLoad(url, path, callBack));
    }

    IEnumerator DownLoad(string url, string path, RequestCallbackStringTable callBack)
    {
        // A URL without a scheme is relative to the game server, so "img/x.png" becomes ServerUrl
        // followed by "img/x.png".
        if (!url.Contains("://"))
        {
            url = GetComponent<WebHelper>().ServerUrl + url;
        }
        WWW www = new WWW(url);
        yield return www;
        // The path leaves ListQueue whether or not the download worked.
        ListQueue.Remove(path);
        string result = "0";
        if (www.error == null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FullPath(path)));
            File.WriteAllBytes(FullPath(path), www.bytes);
            result = "1";
        }
        else
        {
            Debug.LogError("下载失败：" + url + " " + www.error);
        }
        if (callBack != null)
        {
            callBack(result);
        }
    }

    #region 资源包
    private string ResPackPath(string name)
    {
        return "ms/" + name + ".assetbundle";
    }

    //资源包是否已经加载
    public bool F_IsHasMissionRes(string name)
    {
        return m_ResPacks.ContainsKey(name);
    }

    public bool F_IsExitsResPackFile(string name)
    {
        return F_IsExitsFileInRes(ResPackPath(name));
    }

    public void F_StartDownLoadResPack(string url, string path, string name, RequestCallbackStringTable callBack)
    {
        m_IsDownFile = true;
        F_DownLoadFile(url, path, delegate(string result)
        {
            m_IsDownFile = false;
            // m_IsDownFile stays true for the whole download and is cleared before the caller gets
            // the result.
            callBack(result);
        });
    }

    /// <summary>
    /// Opens each bundle once and reuses it afterwards. A missing file gives null and is not
    /// cached, so the pack can still be opened after a later download.
    /// </summary>
    private AssetBundle GetResPack(string name)
    {
        if (!m_ResPacks.ContainsKey(name) && F_IsExitsResPackFile(name))
        {
            m_ResPacks[name] = AssetBundle.LoadFromFile(FullPath(ResPackPath(name)));
        }
        return m_ResPacks.ContainsKey(name) ? m_ResPacks[name] : null;
    }

    public Texture2D F_GetTextureInResPack(string name, string resName)
    {
        AssetBundle pack = GetResPack(name);
        return pack == null ? null : pack.LoadAsset<Texture2D>(resName);
    }

    public AudioClip F_GetAudioClipInResPack(string name, string resName)
    {
        AssetBundle pack = GetResPack(name);
        return pack == null ? null : pack.LoadAsset<AudioClip>(resName);
    }
    #endregion
}

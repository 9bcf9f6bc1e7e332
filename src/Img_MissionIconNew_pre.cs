using System.IO;
using UnityEngine;

/// <summary>The chapter icon on the loading screen: a sprite of an atlas, or an image file.</summary>
public class Img_MissionIconNew_pre : ViewBase
{
    public UISprite MissionIcon;

    public void SetPicPrefab(string spriteName)
    {
        MissionIcon.spriteName = spriteName;
    }

    //从资源目录的图片文件加载，放到tag图集里
    public void SetPicFromRes(string path, string tag, string tagStr)
    {
        Texture2D tex = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(path);
        if (tex == null)
        {
            Debug.LogError("没有图标文件：" + path);
            return;
        }
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon, Path.GetFileNameWithoutExtension(path), tex, tag, tagStr);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Atlases made at run time from resource-pack textures, kept by name with the tag they were made
/// under, so that they can be dropped by tag or all at once.
/// </summary>
public class AtlasManager : MonoBehaviour
{
    private Dictionary<string, UIAtlas> m_Atlas = new Dictionary<string, UIAtlas>();
    private Dictionary<string, string> m_AtlasTag = new Dictionary<string, string>();

    //把资源包里的图片放到精灵的图集上
    public void F_ChangeImageAtlasFromResPack(UISprite sprite, string spriteName, Texture2D tex, string atlasName, string tagStr)
    {
        if (!m_Atlas.ContainsKey(atlasName))
        {
            m_Atlas[atlasName] = new UIAtlas();
            m_Atlas[atlasName].name = atlasName;
        }
        UIAtlas atlas = m_Atlas[atlasName];
        m_AtlasTag[atlasName] = tagStr;
        atlas.spriteMaterial.mainTexture = tex;
        if (!atlas.sprites.Contains(spriteName))
        {
            atlas.sprites.Add(spriteName);
        }
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
    }

    //删除名字或标记为targetStr（IfContains时包含targetStr）的图集
    public void F_DelResByTagetStr(string targetStr, bool IfContains)
    {
        foreach (string name in new List<string>(m_Atlas.Keys))
        {
            string tag = m_AtlasTag[name];
            bool match = IfContains ? (name.Contains(targetStr) || tag.Contains(targetStr)) : (name == targetStr || tag == targetStr);
            if (match)
            {
                m_Atlas.Remove(name);
                m_AtlasTag.Remove(name);
            }
        }
    }

    public void F_RemoveAllAtlas()
    {
        m_Atlas.Clear();
        m_AtlasTag.Clear();
    }
}

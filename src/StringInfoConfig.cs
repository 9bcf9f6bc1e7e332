/*
 * Loads a text resource of "id|text" lines into a dictionary keyed by number; RuleInfoConfig
 * reuses F_LoadFile with another resource.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The game's strings by id, from Resources/StringInfo: one "id|text" a line.</summary>
public class StringInfoConfig
{
    private Dictionary<int, string> m_StrDic = new Dictionary<int, string>();

    public void F_LoadConfig()
    {
        F_LoadFile("StringInfo");
    }

    protected void F_LoadFile(string fileName)
    {
        foreach (string line in Resources.Load<TextAsset>(fileName).text.Split('\n'))
        {
            // A line with no '|' or one starting with '|' is skipped. The text after the first '|'
            // is kept whole, so "12|a|b" maps 12 to "a|b".
            int split = line.IndexOf('|');
            if (split > 0)
            {
                m_StrDic[int.Parse(line.Substring(0, split))] = line.Substring(split + 1).TrimEnd('\r');
            }
        }
    }

    public string F_GetStrById(int strId)
    {
        return m_StrDic.ContainsKey(strId) ? m_StrDic[strId] : string.Empty;
    }
}

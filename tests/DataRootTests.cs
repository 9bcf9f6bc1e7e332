/*
 * Checks DBManager's string table, its global values, its row counting and its out-log option. It
 * also checks UILoadingTips, which refills its three labels from the current slots mission each
 * time the loading object is activated.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataRootTests : GameTest
{
    [Fact]
    public void AwakeLoadsTheStringsAndGlobalValuesFallBackUntilSet()
    {
        DBManager db = Ctrl.m_DBMgr;
        Assert.Equal("Coins x{0}", db.F_GetStrById(10143));
        Assert.Equal("EXP x{0}", db.F_GetStrById(10144));
        // An unknown string id yields an empty string.
        Assert.Equal(string.Empty, db.F_GetStrById(1));
        // An unset global key gives "-1" by default, or the supplied fallback, until
        // F_SetGlobalVal stores a value.
        Assert.Equal("-1", db.F_GetGlobalVal(default(EM_GlobalKey)));
        Assert.Equal("none", db.F_GetGlobalVal(default(EM_GlobalKey), "none"));
        db.F_SetGlobalVal(default(EM_GlobalKey), "7");
        Assert.Equal("7", db.F_GetGlobalVal(default(EM_GlobalKey), "none"));
    }

    [Theory]
    [InlineData(2, "ab中文", 2)]
    [InlineData(2, "abcd", 1)]
    [InlineData(2, "abcde", 2)]
    [InlineData(2, "[ff0000]abcd[-]", 1)]
    [InlineData(2, "ab\\ncd", 2)]
    [InlineData(1, "中文字", 3)]
    public void RowCountTakesWideCharactersAsTwoAndTagsAsNothing(int width, string text, int rows)
    {
        Assert.Equal(rows, Ctrl.m_DBMgr.F_GetStrRowNum(width, text));
    }

    [Fact]
    public void OutLogOpenCopiesTheLogToAFile()
    {
        GameObject host = new GameObject("LogHost");
        host.SetActive(false);
        DBManager db = host.AddComponent<DBManager>();
        // OutLogOpen and LoadingObj are set while the host is inactive, so this second DBManager's
        // startup sees them.
        db.OutLogOpen = true;
        db.LoadingObj = new GameObject("HostLoading");
        db.LoadingObj.SetActive(false);
        host.SetActive(true);
        Seconds(0.1f);
        Debug.Log("written to the out log");
        // After a frame, the logged line is in OutLog.txt under the per-test data folder.
        Assert.Contains("written to the out log", File.ReadAllText(Path.Combine(DataPath, "OutLog.txt")));
    }
}

public class LoadingTipsTests : GameTest
{
    [Fact]
    public void EachActivationShowsTheCurrentGamesTips()
    {
        DBManager db = Ctrl.m_DBMgr;
        UILoadingTips tips = db.UILoadingTips.GetComponent<UILoadingTips>();
        db.m_slotsDB.F_InitSlots(db.m_MissionDB.F_GetChapterInfoByName("WolfWild"));
        db.LoadingObj.SetActive(true);
        Assert.Equal("Wolf Run WILD Changers|Freespin Sticky WILD Background|3 Scatters Win 12 Free Spins", tips.Lable1.text + "|" + tips.Lable2.text + "|" + tips.Lable3.text);

        db.LoadingObj.SetActive(false);
        // A null mission keeps the previous game's tips, while an unlisted name blanks all three
        // labels.
        db.m_slotsDB.F_InitSlots(null);
        db.LoadingObj.SetActive(true);
        Assert.Equal("Wolf Run WILD Changers", tips.Lable1.text);

        db.LoadingObj.SetActive(false);
        db.m_slotsDB.F_InitSlots(new MissionDB.MissionInfo { name = "Unlisted" });
        db.LoadingObj.SetActive(true);
        Assert.Equal("||", tips.Lable1.text + "|" + tips.Lable2.text + "|" + tips.Lable3.text);
    }
}

/// <summary>The chapter being played and its per-game state.</summary>
public class SlotsMachineDB
{
    public MissionDB.MissionInfo m_NowMission;
    public long V_PlayCost { get; set; }
    public long V_TimeBarBonusC { get; set; }
    public long V_TimeBarBonusT { get; set; }
    public long V_TimeBarBonusAll { get; set; }
    public string M_RandomActivityType = string.Empty;
    public bool UockSpin;
    public bool HasCollectIconJackPot;
    public bool HasCollectWild;
    public bool HasTopCollect;
    public bool m_hasOnceJackPotCollect;
    public bool m_hasCollectSprite;

    public MissionDB.MissionInfo V_NowMission
    {
        get { return m_NowMission; }
    }

    /// <summary>
    /// Clears the current chapter, so V_NowMission is null until F_InitSlots runs.
    /// </summary>
    public void F_InitData()
    {
        m_NowMission = null;
    }

    //进入某一关
    public void F_InitSlots(MissionDB.MissionInfo mission)
    {
        // Stores the given mission reference as it is; the other per-game fields are not reset
        // here.
        m_NowMission = mission;
    }
}

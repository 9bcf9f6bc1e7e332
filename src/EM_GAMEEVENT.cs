/// <summary>The events of the event bus.</summary>
public enum EM_GAMEEVENT
{
    MoneyNotEnoughAd,
    missionInfoOk,
    ChangeSound,
    TimeBar,
    EscCloseAlert,
    OnlyAddCoinAdmin,
    slotsResultOk,
    slotsInfoChange,
    HasRhinoThunderSpinPlay,
    HasRhinoThunderPlay,
    StartSpin,
    DiamondPointEnd,
    CheckDayBonus,
    VipInfoOk,
    /// <summary>
    /// BagDB's gift callback sends GetBagOK or GetBagNotOK, depending on the Gift element's Result
    /// attribute.
    /// </summary>
    GetBagOK,
    GetBagNotOK,
    ActiveOk,
    ClearScence,
    ScenceViewRace,
    FacebookBonusEvent,
}

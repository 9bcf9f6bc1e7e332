/// <summary>The alert styles; each name is also the prefab path "AllAlert/&lt;name&gt;".</summary>
public enum EM_AlertStyle
{
    ShopPayEnd,
    EndHasBonus,
    GameSysErr,
    CardInfo,
    FundInfo,
    BackToLobbyAd,
    WelcomeBonus,
    QuitConfirm,
    FaceBookBonus,
    ContactUs,
    Top100,
    VipShowInfo,
    ActiveInfoBox,
    FirstBuy,
    ComJackPotBonus,
}

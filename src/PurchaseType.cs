/// <summary>What an interrupted purchase was for.</summary>
public enum PurchaseType
{
    Pig,
    Video,
    Activity,
    FirstBuy,
}

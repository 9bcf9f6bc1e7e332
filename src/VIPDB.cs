/// <summary>The player's VIP state.</summary>
public class VIPDB
{
    public class VipInfo
    {
        public int Lv;
    }

    public VipInfo V_VipInfo { get; private set; }

    public void F_InitData()
    {
        // Each call replaces the info with a new one whose Lv is 0.
        V_VipInfo = new VipInfo();
    }
}

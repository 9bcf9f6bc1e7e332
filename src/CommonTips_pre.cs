/// <summary>The plain tip view: it shows its parameter.</summary>
public class CommonTips_pre : ViewBase, TipsHandler
{
    public UILabel Info;

    public void F_ShowTip(string Parameter)
    {
        Info.text = Parameter;
    }
}

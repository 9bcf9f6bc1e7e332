/// <summary>The view of a tip that AlertManager shows.</summary>
public interface TipsHandler
{
    void F_ShowTip(string Parameter);
}

/// <summary>The view of an alert that AlertManager shows.</summary>
public interface AlertHandler
{
    void F_ShowAlert(string Parameter);
}

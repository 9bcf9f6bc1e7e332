/// <summary>
/// The plain alert view that serves every alert style without a view of its own: it shows its
/// parameter and closes, returning forgo, when clicked or on Escape.
/// </summary>
public class CommonAlert_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel Info;

    public void F_ShowAlert(string Parameter)
    {
        Info.text = Parameter;
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
    {
        OnClickClose();
    }

    void OnClickClose()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo);
    }
}

using UnityEngine;

/// <summary>
/// Base of every view and of the managers that use the event bus. m_ControlMgr is found in Awake, so
/// it is set before OnEnable, Start or any call from another script.
/// </summary>
public class ViewBase : MonoBehaviour
{
    public ControlManager m_ControlMgr;

    void Awake()
    {
        safeUseDB();
    }

    //找到全局控制对象
    protected void safeUseDB()
    {
        if (m_ControlMgr == null)
        {
            m_ControlMgr = GameObject.Find("ControlManager").GetComponent<ControlManager>();
        }
    }

    protected bool RegisterEventHandle(EM_GAMEEVENT eventId, EventHandler obj)
    {
        return m_ControlMgr.m_EventMgr.RegisterEvent(eventId, obj);
    }

    protected bool UnregisterObjEvent(EventHandler obj)
    {
        return m_ControlMgr.m_EventMgr.UnregisterObjForAllEvent(obj);
    }
}

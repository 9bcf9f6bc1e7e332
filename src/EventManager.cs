/*
 * Keeps, per game event id, an ordered list of EventHandler observers and delivers each SendEvent
 * call to them through HandleEventMsg with up to two string parameters. Lists are keyed by the
 * enum's int value, and a handler already in the list is refused. Each scene load empties the
 * whole table, so observers must register again after every load.
 */
using System.Collections.Generic;
using UnityEngine;

// 通信管理类
// (02/26/13)
public class EventManager : MonoBehaviour
{ 
    //已经注册事件表
    private Dictionary<int, List<EventHandler>> m_EventList=new Dictionary<int, List<EventHandler>>(); 

    // Use this for initialization
	void Start () {
		
	}
    //切换场景时
    void OnLevelWasLoaded(int level)
    {
        CleanAllHandle();
    }
	
	
	// （观察者注册）
    // (02/26/13) 
    public bool RegisterEvent(EM_GAMEEVENT eventId, EventHandler obj)
    {
        // Null handlers and handlers already in the list are rejected with false; the first
        // registration for an id creates its list.
        if (obj == null)
        {
            Debug.Log("Register obj is null");
            return false;
        }
		int eId=(int)eventId;
        if(m_EventList.ContainsKey(eId))
        {
            if(FindSameObj(eId, obj) == -1)
            {
				m_EventList[eId].Add(obj);
            }
            else
            {
				Debuger.Log("插入已经拥有的事件,event id = "+eId);
                return false;
            }
        } 
        else
        {
			m_EventList.Add(eId, new List<EventHandler>());
			m_EventList[eId].Add(obj);
        }
        return true;
    }

	
	// （观察者取消某个事件的注册）
    // (02/26/13)
    public bool UnregisterEvent(EM_GAMEEVENT eventId, EventHandler obj)
    {
        if (obj == null)
        {
            return false;
        }
		int eId=(int)eventId;
        if(m_EventList.ContainsKey(eId))
        {
            // Handlers are matched with == and removed by index; false when the id has no list or
            // the handler is not in it.
            int res = FindSameObj(eId, obj);

            if(res == -1)
            {
                return false;
            }

            m_EventList[eId].RemoveAt(res);
            return true;
        }
       return false;
    }
	
	/// <summary>
	/// （观察者）取消所有已经注册的事件
	/// (02/26/13)
	/// </summary>
	public bool UnregisterObjForAllEvent(EventHandler obj)
	{
	    if (obj == null)
	    {
	        return false;
	    }
	    // Returns true whether or not obj was found in any list.
	    foreach (KeyValuePair<int, List<EventHandler>> Event in m_EventList)
	    {
	        for (int i = 0; i < Event.Value.Count; i++)
	        {
	            if (Event.Value[i] == obj)
	            {
	                Event.Value.Remove(Event.Value[i]);
	            }
	        }
	    }
	    return true;
	}
	

    // 发送事件
    // (02/26/13)
    public void SendEvent(EM_GAMEEVENT eventId, string Parameter1 = null,string Parameter2 = null)
    {
        Debuger.LogWarning("SendEvent:" + eventId);
  		int eId=(int)eventId;
        if (m_EventList.ContainsKey(eId))
        {
            // Handlers run in registration order. Count is re-read each step, so a handler
            // registered during dispatch for the same id is also called in this pass.
            for (int i = 0; i < m_EventList[eId].Count; i++)
            {
                m_EventList[eId][i].HandleEventMsg(eventId, Parameter1, Parameter2);
            }
        }
    }

    // 查找和某个对象相同的注册对象
    // (02/26/13)
    private int FindSameObj(int evId, EventHandler s)
    {
        // Returns the first index whose handler equals s under ==, or -1 when none does.
        for(int i = 0; i < m_EventList[evId].Count; i++)
        {
            if(m_EventList[evId][i] == s)
            {
                return i;
            }
        }
        return -1;
    }

	// 清除所有观察者的
    private void CleanAllHandle()
    {
        // Empties each list and then the table, so no id keeps its registrations.
        foreach (KeyValuePair<int, List<EventHandler>> Event in m_EventList)
        {
            Event.Value.Clear();
        }
        m_EventList.Clear();
    }
}

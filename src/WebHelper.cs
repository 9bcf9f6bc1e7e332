using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace NetManager
{
    /// <summary>
    /// Posts requests to the game server one at a time, in the order of ListQueue, and hands each
    /// reply to its callback. A failed request is logged and its callback is not called.
    /// </summary>
    public class WebHelper : MonoBehaviour
    {
        public class Request
        {
            public string Action;
            public Hashtable Parame;
            public RequestCallbackStringTable CallBack;
            public bool IfCheckMission;
        }

        public string ServerUrl = "http://127.0.0.1/";
        public List<Request> ListQueue = new List<Request>();
        private Request m_Posting;

        public bool V_IfDisconnect { get; set; }

        // IfCheckMission: the lobby's first sync; its reply marks the mission check as done.
        public void F_PostInfoGetResult(string action, Hashtable ht, RequestCallbackStringTable callBack, bool IfCheckMission)
        {
            Request req = new Request();
            req.Action = action;
            req.Parame = ht;
            req.CallBack = callBack;
            req.IfCheckMission = IfCheckMission;
            ListQueue.Add(req);
        }

        void Update()
        {
            if (m_Posting == null && ListQueue.Count > 0)
            {
                m_Posting = ListQueue[0];
                StartCoroutine(Post(m_Posting));
            }
        }

        IEnumerator Post(Request req)
        {
            WWWForm form = new WWWForm();
            form.AddField("action", req.Action);
            foreach (DictionaryEntry de in req.Parame)
            {
                form.AddField(de.Key.ToString(), de.Value.ToString());
            }
            WWW www = new WWW(ServerUrl, form);
            yield return www;
            ListQueue.Remove(req);
            m_Posting = null;
            if (www.error != null)
            {
                Debug.LogError("请求失败：" + req.Action + " " + www.error);
            }
            else
            {
                if (req.IfCheckMission)
                {
                    GetComponent<PhoneHelper>().HasCheckMission = true;
                }
                req.CallBack(www.text);
            }
        }
    }
}

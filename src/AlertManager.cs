/*
 * Queues pop-up alerts and shows them one at a time under an alert camera object cloned from
 * Alert_PopPanel and parented to the scene's "Camera" object. Callers add requests through
 * F_ShowAlert, either by style or by prefab, and Update shows the front of the queue when no alert
 * is showing and no delayed alert is pending. Alert views close through F_SetAlertRetVal, which
 * destroys the view and then either finishes through F_AfterSetAlertRetVal or sends a named
 * message to the front entry's callback object. F_AfterSetAlertRetVal passes the result to that
 * callback object, removes the entry and frees the queue for the next alert. Tips use a separate
 * single slot: F_ShowPopTipsWindow records the request, and the next Update builds the tip and
 * replaces any earlier one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 弹出框统一管理类
/// </summary>

public class AlertManager : ViewBase, EventHandler {

    public GameObject Alert_PopPanel;//预加载的弹出窗口，
    public GameObject[] Alert_OftenUse;//常规弹窗预制件
    public GameObject[] Tips_OftenUse;//常用提示预制件

    /// <summary>
    /// Set by the style overload of F_ShowAlert and read by the prefab overload to choose which
    /// Alert_OftenUse slot to clear; it is also returned by V_getLastAlertStyle.
    /// </summary>
    private EM_AlertStyle m_ShowAlertStyle;//当前弹出框类型
    private EM_AlertRetVal m_ReturnVal;//返回值
    private string m_alertRetStr;
    /// <summary>
    /// Set by F_ShowPopTipsWindow and cleared in Update. If several requests arrive in one frame,
    /// only one tip is built, using the parameters recorded last.
    /// </summary>
    private bool m_IsShowTips;//判断是否需要显示提示条
    private EM_TipsStyle m_TipsStyleTmp;//显示提示条时候需要的参数记录
    private int m_tipsPosXTmp, m_tipsPosYTmp, m_TipsPosZTmp;
    private string m_tipsParTmp = string.Empty;

    public GameObject Pre_ChangeScenceAnim;

    /// <summary>
    /// True from the frame the front entry's view is set up until F_AfterSetAlertRetVal runs. While
    /// it is true, Update shows nothing new.
    /// </summary>
    private bool m_IsShowAlert;
    /// <summary>
    /// Makes the named-callback branch of F_SetAlertRetVal send its message only once per shown
    /// alert. F_AfterSetAlertRetVal and a level load reset it.
    /// </summary>
    private bool m_IsLevelUpOrRace;
    /// <summary>
    /// One queued request: the prefab to clone, the object and function that receive the result,
    /// the parameter passed to the view, and whether the default background alpha is kept.
    /// </summary>
    private class AlertInfo
    {
        public GameObject AlertObj = null;
        public GameObject AlertCallBack = null;
        public string AlertParame = string.Empty;
        public string AlertFun = string.Empty;
        public bool IfBackGround = true;
    }
    private GameObject m_ScenceRoot;//当前场景的根节点
    private GameObject m_AlertCamera;//用来显示的无UI的摄像机
    private GameObject m_alertView;
    private GameObject m_TipView;
    private UISprite m_AlertBtnImg;
    private ShopPayEnd_pre ShopPayEndPre;
    /// <summary>
    /// Index 0 is the alert being shown or the next one to show. It leaves the list only in
    /// F_AfterSetAlertRetVal, when its view has no AlertHandler, or on a level load.
    /// </summary>
    private List<AlertInfo> m_ShowAlertList = new List<AlertInfo>();
    /// <summary>
    /// True while a WaitForShowAlert coroutine is pending. Update holds back the whole queue until
    /// the coroutine hands its alert over.
    /// </summary>
    private bool HasWaitAlert = false;
    private void Start()
    {
        FindUIRootGameObj();
    }
    private void Update()
    {
        if (m_ShowAlertList.Count > 0 && !m_IsShowAlert && !HasWaitAlert)//检查队列中是否有需要显示的弹窗
        {
            ShowAlertInUpdate();
        }
        if (m_IsShowTips)//检查有无需要提示信息的条被请求
        {
            m_IsShowTips = false;                
            ShowTipsInUpdate();            
        }  
    }

    public  void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
    {
    }

    /// <summary>
    /// The alert camera from the previous scene is replaced by a new one under the new scene root.
    /// All queued alerts and the web helper's queue are dropped and the flags are reset, so
    /// callbacks of alerts that were never shown do not fire.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        FindUIRootGameObj();
        m_IsShowAlert = false;
        m_IsLevelUpOrRace = false;
        m_ShowAlertList.Clear();
        HasWaitAlert = false;
        m_ControlMgr.m_WebHelper.ListQueue.Clear();
    }
    private void FindUIRootGameObj()
    {
        // The scene object named "Camera" is the parent for the alert camera, the tips and the
        // transition animation.
        m_ScenceRoot = GameObject.Find("Camera");
        if (m_ScenceRoot)
        {
            CreatCamera();
        }
        else
        {
            Debug.LogError("没有找到当前场景的根Camera，无法创建弹出框预制件");
        }
    }
    private void CreatCamera()
    {

        // The clone stays inactive until an alert is shown. Its first child UISprite is the
        // dimming background whose alpha F_SetAlertBackAlpha controls.
        m_AlertCamera = GameObject.Instantiate(Alert_PopPanel) as GameObject;
        m_AlertCamera.name = "alertCamera";
        m_AlertCamera.transform.parent = m_ScenceRoot.transform;
        m_AlertCamera.transform.localPosition = new Vector3(0, 0, -300);
        m_AlertCamera.transform.localScale = new Vector3(1, 1, 1);
        m_AlertBtnImg = m_AlertCamera.GetComponentInChildren<UISprite>();    
        if (m_AlertBtnImg == null)
        {
            Debug.LogError("无法获取到弹出窗口的按钮底图对象~");
        }
        m_AlertCamera.transform.gameObject.SetActive(false);       
    }    
    public bool F_IsHasAlert()
    {
        return m_IsShowAlert;
    }  
    /// <summary>
    /// Style overload. names[(int)style] matches only if the enum values run from 0 in declaration
    /// order; for example, value 2 maps to the third name, which gives the Resources path
    /// "AllAlert/" plus that name.
    /// </summary>
    public bool F_ShowAlert(EM_AlertStyle style,string alertParameter, GameObject CallBackObj = null, string CallBackFunName = "", bool BackGround = true)
    {
        Debuger.LogError("弹窗名字：" + style);
        m_ShowAlertStyle = style;
        string[] names = System.Enum.GetNames(typeof(EM_AlertStyle));
        string styleName = names[(int)style];
        //结束界面，购买完成
        if (ShopPayEndPre != null)
        {
            ShopPayEndPre.OnClickClose();
            GameObject.Destroy(ShopPayEndPre.gameObject);
            ShopPayEndPre = null;
        }

        // ShopPayEnd, unless the parameter is "again", skips the queue. A panel is built directly
        // under the alert camera at z -50 and kept in ShopPayEndPre. This branch returns false
        // even when the panel is shown.
        if (style == EM_AlertStyle.ShopPayEnd && alertParameter != "again")
        {
            if (Alert_OftenUse[(int)style] == null)
            {
                if (Resources.Load("AllAlert/" + styleName))
                {
                    GameObject _root = Instantiate(Resources.Load("AllAlert/" + styleName)) as GameObject;
                    _root.transform.SetParent(m_AlertCamera.transform);
                    _root.transform.localPosition = new Vector3(0, 0, -50);
                    _root.transform.localScale = Vector3.one;
                    _root.GetComponent<ShopPayEnd_pre>().F_ShowAlert2(alertParameter, m_alertView);

                    ShopPayEndPre = _root.GetComponent<ShopPayEnd_pre>();
                }

            }
            return false;
        }
        else
        {
            // Loads the prefab into the style's slot when the slot is empty. The prefab overload
            // then clears that slot again, except for EndHasBonus, so most styles load from
            // Resources on every call.
            if (Alert_OftenUse[(int)style] == null)
            {
                if (Resources.Load("AllAlert/" + styleName))
                {
                    Alert_OftenUse[(int)style] = Resources.Load("AllAlert/" + styleName) as GameObject;
                }
            }
            if (Alert_OftenUse[(int)style])
            {
                return F_ShowAlert(Alert_OftenUse[(int)style], alertParameter, CallBackObj, CallBackFunName, BackGround);

            }
            else
            {
                Debug.LogError("没有预制件的引用，警告框类型为：" + style);
                return false;
            }
        }
    }
    /// <summary>
    /// Prefab overload. It returns true for any non-null prefab, including when the request is
    /// merged into an existing entry instead of being queued.
    /// </summary>
    public bool F_ShowAlert(GameObject PreAlertObj, string alertParameter,GameObject CallBackObj = null,string CallBackFunName = "",bool BackGround = true)
    {
        if (PreAlertObj != null)
        {
            // EndHasBonus keeps its cached prefab because IsCanAddNewAlert compares against that
            // slot to allow repeated requests.
            if (m_ShowAlertStyle != EM_AlertStyle.EndHasBonus)
            {
                 Alert_OftenUse[(int)m_ShowAlertStyle] = null;                
            }
            if (IsCanAddNewAlert(PreAlertObj, alertParameter, CallBackObj, CallBackFunName))//检查是否已经添加，已添加且没有处理的话在进ui
            {
                AlertInfo Adddata = new AlertInfo();
                Adddata.AlertObj = PreAlertObj;
                Adddata.AlertCallBack = CallBackObj;
                Adddata.AlertParame = alertParameter;
                Adddata.AlertFun = CallBackFunName;
                // With IfBackGround false, ShowAlertInUpdate sets the background target alpha to
                // 0.2 instead of keeping the current target.
                if (!BackGround)
                {
                    Adddata.IfBackGround = false;
                }
                m_ShowAlertList.Add(Adddata);
            }       
            return true;
        }
        else
        {
            Debug.LogError("需要显示弹窗对象为空");
            return false;            
        }
    }

    /// <summary>
    /// 延迟显示弹窗，防止两个弹窗冲突
    /// </summary>
    /// <param name="style">弹窗样式</param>
    /// <param name="waitForTime">等待时间</param>
    /// <param name="alertParameter">参数</param>
    /// <param name="CallBackObj">回调函数对象</param>
    /// <param name="CallBackFunName">回调函数名</param>
    public void F_WaitForShowAlert(EM_AlertStyle style, float waitForTime, string alertParameter="", GameObject CallBackObj = null, string CallBackFunName = "")
    {
        // Set before the coroutine starts so that Update does not show queued alerts ahead of the
        // delayed one.
        HasWaitAlert = true;
        StartCoroutine(WaitForShowAlert(style, alertParameter, waitForTime, CallBackObj, CallBackFunName));
        Debug.Log("waitForTime秒延迟弹窗");
    }

    /// <summary>
    /// 延迟函数
    /// </summary>
    /// <param name="style">弹窗样式</param>
    /// <param name="alertParameter">参数</param>
    /// <param name="waitForTime">等待时间</param>
    /// <param name="CallBackObj">回调函数对象</param>
    /// <param name="CallBackFunName">回调函数名</param>
    /// <returns></returns>
    public IEnumerator WaitForShowAlert(EM_AlertStyle style, string alertParameter, float waitForTime, GameObject CallBackObj = null, string CallBackFunName = "")
    {
        yield return new WaitForSeconds(waitForTime);

        // While another alert is showing, the coroutine waits the same time again by nesting
        // itself. ShopPayEnd does not wait because that style skips the queue. For example, with
        // waitForTime 1 and an alert closed at 2.5 s, the request is made at about 3 s.
        if (m_IsShowAlert && style != EM_AlertStyle.ShopPayEnd)
        {
            yield return StartCoroutine(WaitForShowAlert(style, alertParameter, waitForTime, CallBackObj, CallBackFunName));
        }
        else
        {
            HasWaitAlert = false;
            yield return F_ShowAlert(style, alertParameter, CallBackObj, CallBackFunName);
        }
    }
  
    /// <summary>
    /// Close path for alert views. An empty name finishes at once. A non-empty name sends that
    /// message, without an argument, to the front entry's callback object once, and leaves the
    /// entry queued with m_IsShowAlert still true until F_AfterSetAlertRetVal is called.
    /// </summary>
    public void F_SetAlertRetVal(EM_AlertRetVal val, string CallBackFunName = "",string retStr = "")
    {
        m_alertRetStr = retStr;
        //背景变亮度
        F_SetAlertBackAlpha(0.2f);
        m_AlertBtnImg.enabled = true;

        //删除UI
        if (m_alertView != null)
        {
            GameObject.Destroy(m_alertView);
            m_alertView = null;
        }
        if (CallBackFunName == string.Empty)
        {
            F_AfterSetAlertRetVal(val);
        }
        else if (CallBackFunName != string.Empty && m_ShowAlertList.Count > 0 && !m_IsLevelUpOrRace && m_ShowAlertList[0].AlertCallBack != null)
		{
			m_IsLevelUpOrRace = true;
            m_ShowAlertList[0].AlertCallBack.SendMessage(CallBackFunName, SendMessageOptions.DontRequireReceiver);      
      	}
    }
    /// <summary>
    /// Hides the alert camera, restores the default 0.8 target alpha, sends the stored result to
    /// the front entry's callback function through SendMessage, removes that entry and clears both
    /// flags so the next Update can show the next alert.
    /// </summary>
    public void F_AfterSetAlertRetVal(EM_AlertRetVal val)
    {
        m_ReturnVal = val;
        m_AlertCamera.transform.gameObject.SetActive(false);
        //背景变暗
        F_SetAlertBackAlpha(0.8f);
        m_AlertBtnImg.enabled = true;
        //再调用回调函数
        if (m_ShowAlertList.Count > 0)
        {
            if (m_ShowAlertList[0].AlertCallBack != null)
            {
                m_ShowAlertList[0].AlertCallBack.SendMessage(m_ShowAlertList[0].AlertFun, m_ReturnVal, SendMessageOptions.DontRequireReceiver);
                m_ShowAlertList[0].AlertCallBack = null;
            }
            m_ShowAlertList.RemoveAt(0);
        }
        m_IsShowAlert = false;
		m_IsLevelUpOrRace = false;
    }

    public EM_AlertRetVal V_getLastAlertRetVal
    {
        get { return m_ReturnVal; }
    }
    public EM_AlertStyle V_getLastAlertStyle
    {
        get { return m_ShowAlertStyle; }
    }
    public string V_getLastAlertRetString
    {
        get { return m_alertRetStr; }
    }

    /// <summary>
    /// Clamps Alpha to 0..1 (for example, 1.5 becomes 1) and makes it the tween target from 0. The
    /// sprite is made transparent right away, so the next play of the tween fades it in.
    /// </summary>
    public void F_SetAlertBackAlpha(float Alpha)
    {
        if (Alpha > 1)
        {
            Alpha = 1;
        }
        else if (Alpha < 0)
        {
            Alpha = 0;
        }
        m_AlertBtnImg.GetComponent<TweenAlpha>().from = 0f;
        m_AlertBtnImg.GetComponent<TweenAlpha>().to = Alpha;
        if (m_AlertBtnImg != null)
        {
            m_AlertBtnImg.color = new Color(m_AlertBtnImg.color.r, m_AlertBtnImg.color.g, m_AlertBtnImg.color.b, 0f);
        }
    }
    /// <summary>
    /// Returns false when a pending entry has the same prefab and parameter, its callback object is
    /// null or the same, and its function name is empty or the same. That entry then takes the new
    /// callback object and name. For example, a request with object X and "OnOk" merges into an
    /// equal entry that has no callback, so X receives OnOk. An entry that already holds a
    /// different object is queued again.
    /// </summary>
    private bool IsCanAddNewAlert(GameObject PreAlertObj, string alertParameter, GameObject CallBackObj, string CallBackFunName)
    {
        if (PreAlertObj == Alert_OftenUse[(int)EM_AlertStyle.EndHasBonus])//如果是三星过场界面，允许多个调用
        {
            return true;
        }

        for (int i = 0; i < m_ShowAlertList.Count; i++)
        {
            if (m_ShowAlertList[i].AlertObj == PreAlertObj && m_ShowAlertList[i].AlertParame == alertParameter)
            {
                if (m_ShowAlertList[i].AlertCallBack == null || m_ShowAlertList[i].AlertCallBack == CallBackObj)
                {
                    if (m_ShowAlertList[i].AlertFun == string.Empty || m_ShowAlertList[i].AlertFun == CallBackFunName)
                    {
                        m_ShowAlertList[i].AlertCallBack = CallBackObj;
                        m_ShowAlertList[i].AlertFun = CallBackFunName;
                        return false;
                    }
                }
            }
        }
        return true;
    }
    /// <summary>
    /// 尝试显示队列最前面的警告
    /// </summary>
    /// 
    private void ShowAlertInUpdate()
    {
        if (m_ShowAlertList[0] != null )
        {
            if (m_ShowAlertList[0].AlertObj != null)
            {
                m_alertView = GameObject.Instantiate(m_ShowAlertList[0].AlertObj) as GameObject;
                // A view without AlertHandler (or without ViewBase) gives null.
                AlertHandler ModuleHandler = m_alertView.GetComponent<ViewBase>() as AlertHandler;
                if (ModuleHandler != null)
                {
                    if (!m_ShowAlertList[0].IfBackGround)
                    {
                        F_SetAlertBackAlpha(0.2f);
                    }
                    // The tween is reset before the camera is activated and then played, so the
                    // background fades from 0 to the target set by F_SetAlertBackAlpha.
                    m_AlertBtnImg.GetComponent<TweenAlpha>().Reset();

                    m_AlertCamera.transform.gameObject.SetActive(true);
                    m_AlertBtnImg.GetComponent<TweenAlpha>().Play(true);

                    ModuleHandler.F_ShowAlert(m_ShowAlertList[0].AlertParame);

                    m_alertView.transform.parent = m_AlertCamera.transform;
                    m_alertView.transform.localPosition = new Vector3(0, 0, -1);
                    m_alertView.transform.localScale = new Vector3(1, 1, 1);
                    m_alertView.SetActive(true);
                    // When setup throws, the flag stays false and the entry stays in front, so
                    // Update tries again every frame.
                    m_IsShowAlert = true;
                  
                }
                else
                {
                    Debug.LogError("弹出框创建了对象，但是无法拿到调用接口");
                    // The view is dropped with its entry, so the queue goes on to the next alert.
                    GameObject.Destroy(m_alertView);
                    m_alertView = null;
                    m_ShowAlertList.RemoveAt(0);
                }

            }
            else
            {
                Debug.LogError("弹出框的预制件对象未找到");
            }
        }

        else
        {
            Debug.LogError("弹出框的预制件对象未找到2");
        }
    }

    /// <summary>
    /// Only records the request; the tip is built on the next Update. The position is local to the
    /// scene root, and z defaults to -205.
    /// </summary>
    public void F_ShowPopTipsWindow(EM_TipsStyle style, string alertParameter, int PosX, int PosY, int PosZ = -205)
    {
        m_TipsStyleTmp = style;
        m_tipsParTmp = alertParameter;
        m_tipsPosXTmp = PosX;  m_tipsPosYTmp = PosY;  m_TipsPosZTmp = PosZ;
        m_IsShowTips = true;
    }
    /// <summary>
    /// 在Update中显示提示框
    /// </summary>
    private void ShowTipsInUpdate()
    {
        //第一步销毁帮助条
        if (m_TipView != null)
        {
            GameObject.Destroy(m_TipView);
        }

        //创建帮助条
        m_TipView = GameObject.Instantiate(Tips_OftenUse[(int)m_TipsStyleTmp]) as GameObject;
        if (m_TipView != null)
        {
            // The view's ViewBase is cast directly to TipsHandler.
            TipsHandler ModuleHandler = (TipsHandler)(m_TipView.GetComponent<ViewBase>());
            if (ModuleHandler != null)
            {
                ModuleHandler.F_ShowTip(m_tipsParTmp);
                m_TipView.transform.parent = this.m_ScenceRoot.transform;
                m_TipView.transform.localPosition = new Vector3(m_tipsPosXTmp, m_tipsPosYTmp, m_TipsPosZTmp);
                m_TipView.transform.localScale = new Vector3(1, 1, 1);
                m_TipView.SetActive(true);
            }
        }
    } 
    /// <summary>
    /// Builds the transition animation under the scene root at z -500 with scale 2000×2000, and
    /// passes the call object and isChange to its ChangeScence_pre. Nothing is created when no
    /// scene root was found.
    /// </summary>
    public void F_PlayChangeAnim(bool isChange,GameObject ChangeScenceCallObj)
    {
        //创建转场动画
        if (m_ScenceRoot != null)
        {
            GameObject _root = GameObject.Instantiate(Pre_ChangeScenceAnim) as GameObject;
            _root.name = "ChangeAnim";
            _root.transform.parent = m_ScenceRoot.transform;
            _root.transform.localPosition = new Vector3(0, 0, -500);
            _root.transform.localScale = new Vector3(2000, 2000, 1);

            ChangeScence_pre tempChangeScence_pre = _root.GetComponentInChildren<ChangeScence_pre>();
            if (tempChangeScence_pre != null)
            {
                tempChangeScence_pre.CallObj = ChangeScenceCallObj;
                tempChangeScence_pre.F_ShowAAnim(isChange);             
            }
            
        }
    }  
}

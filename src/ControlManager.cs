/*
 * Holds references to the shared managers and helpers, sets the frame rate, and runs the
 * rewarded-video ad flow. Each ad outcome is reported as an EM_GAMEEVENT.MoneyNotEnoughAd event
 * whose first parameter is a short string code. StartAd and StartAdFirst set the m_IfStartAd and
 * m_IfAdFirst flags, then RequestBrandEngageOffers asks m_PhoneHelper.CheckAd and passes its
 * answer straight into OnSPBrandEngageResponseReceived, which either plays the ad or reports a
 * code. On Amazon, Update times out a pending request after 15 seconds, and Start schedules the
 * game-circle prefab to spawn after 15 seconds.
 */
using UnityEngine;
using NetManager;

 
// （全局）控制权限管理类
// (02/27/13)
public class ControlManager : MonoBehaviour
{
	[System.NonSerialized]
	[HideInInspector]
	public EM_PlatformType PlatformType=EM_PlatformType.Google;
    public EventManager m_EventMgr;
    public DBManager m_DBMgr;
	public AtlasManager m_AtlasMgr;
    public AlertManager m_AlertMgr;
    public GameSoundManager m_SoundMgr;
    public PhoneHelper m_PhoneHelper;
    public NetManager.WebHelper m_WebHelper;
    public FBHelper m_FbHelper;
    public ResHelper m_ResHelper;
    public GoogleServerHelper m_GoogleServerHelper;
	public AmazonHelper m_AmazonHelper;
	
	public GameObject AmazonGameCircleManager;

    private bool  m_IfStartAd = false;
    private float m_AdTime = 15.0f;//15秒这个广告还没播出来就失败
    private float m_AdTimeGo = 0.0f;//已经过去多少秒
	
	/// <summary>
	/// When set, Start loads the UserLogin scene before doing the platform setup.
	/// </summary>
	public bool IfChange=false;

    /// <summary>
    /// True while the pending request came from StartAdFirst; it selects codes 6 and 7 instead of 1
    /// and 2.
    /// </summary>
    private bool m_IfAdFirst = false;
		
	void Awake () {
		Application.targetFrameRate=60;	
	}
	
    void Start() {
		if(IfChange){
			Application.LoadLevel("UserLogin");	
		}
		switch (PlatformType)
    	{
    		case EM_PlatformType.Google:
       		 	
        	break;
     		case EM_PlatformType.Amazon:
        		if(AmazonGameCircleManager!=null){
        			// Invoke finds the method by its name string, so renaming GetAmazonGameCircle
        			// stops the spawn without a compile error.
        			Invoke("GetAmazonGameCircle",15.0f);	
        		}
        	break;
    	}
    }
    //初始化amazon下的gamecircle
    void GetAmazonGameCircle(){
    	Instantiate(AmazonGameCircleManager);
    }
    void Update()
    {
    	switch (PlatformType)
    	{
    		case EM_PlatformType.Google:
        	break;
     		case EM_PlatformType.Amazon:
		        // Only the Amazon branch times out a request; the Google branch does nothing per
		        // frame.
		        if (m_IfStartAd)
		        {
		            m_AdTimeGo += Time.deltaTime;
		            if (m_AdTimeGo > m_AdTime)
		            {
		                m_IfStartAd = false;
		                m_AdTimeGo = 0.0f;
		                Debug.LogError("请求播放视频失败：");

		                // A timeout reports the same codes as an unavailable offer: 7 for a
		                // first-prompt request, 2 otherwise.
		                if (m_IfAdFirst)
		                {
		                    m_IfAdFirst = false;
		                    m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, "7");
		                }
		                else
		                {
		                    m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, "2");
		                }
		            }
		        }
        	break;
    	}
    }

    //请求广告
    public void RequestBrandEngageOffers(bool IfNotEnough)
    {
        // CheckAd answers synchronously, so the response handler runs before this method returns;
        // IfNotEnough only reaches CheckAd.
        if (m_PhoneHelper.CheckAd(IfNotEnough))
        {
            OnSPBrandEngageResponseReceived(true);
        }
        else
        {
            OnSPBrandEngageResponseReceived(false);
        }
    }

    //播放广告
    public void StartBrandEngage()
    {
        m_PhoneHelper.StartADPlay();
    }
   
//------------

    //请求广告并自动播放
    public void StartAd()
    {
        // A normal request: if an offer is available it is reported with code 1 and played at
        // once.
        m_IfAdFirst = false;
        m_IfStartAd = true;
        m_AdTimeGo = 0.0f;
        RequestBrandEngageOffers(false);
    }

    //请求广告并自动播放(第一次提示金币不足)
    public void StartAdFirst(bool IfNotEnough)
    {
        // A first-prompt request: an available offer is reported with code 6 but not played, so
        // playback needs a later StartBrandEngage call.
        m_IfAdFirst = true;
        m_IfStartAd = true;
        m_AdTimeGo = 0.0f;
        RequestBrandEngageOffers(IfNotEnough);
    }
	//初始化失败玩法
    private void OnNativeExceptionReceivedFromSDK(string message)
    {
        Debug.LogError("登录fyber失败：" + message);
    }
    //成功取到广告视频
    private void OnSPBrandEngageResponseReceived(bool offersAvailable)
    {
        if (offersAvailable)
        {            
            // Ignored when no request is pending, for example after the Amazon timeout has already
            // reported failure.
            if (m_IfStartAd)
            {
                if (m_IfAdFirst)
                {
                    m_IfAdFirst = false;
                    m_IfStartAd = false;
                    m_AdTimeGo = 0.0f;
                    m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, "6");
                }
                else
                {
                    m_IfStartAd = false;
                    m_AdTimeGo = 0.0f;
                    m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, "1");
                    StartBrandEngage();
                }
            }
        }
        else
        {
            m_IfStartAd = false;
            // m_IfAdFirst is not reset here, so it keeps its value until the next StartAd or
            // StartAdFirst.
            m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, m_IfAdFirst ? "7" : "2");
            //播放广告不成功
        }
    }
    //请求播放广告错误
    public void OnSPBrandEngageErrorReceived(string message)
    {
        // Clearing the pending flag keeps the Amazon timeout in Update from sending a second
        // report.
        m_IfStartAd = false;
        m_AdTimeGo = 0.0f;
        Debug.LogError("请求播放视频错误：" + message);
        m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, "4");
    }

    //响应视频播放完成  （自动执行代码）
    public void OnMBEResultReceived(string message)
    {
        // Maps the close result to codes: CLOSE_FINISHED gives 3, CLOSE_DAILYFINISHED gives 8, and
        // any other string gives 40.
        if (message == "CLOSE_FINISHED")
        {//播放完成
            m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, "3");
        }
        else if (message == "CLOSE_DAILYFINISHED")
        {
            m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, "8");
        }
        else
        {
            //没播放完成
            m_EventMgr.SendEvent(EM_GAMEEVENT.MoneyNotEnoughAd, "40");
        }
    }

}

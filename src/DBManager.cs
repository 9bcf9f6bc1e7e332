/*
 * Creates and owns the game's data and config stores, keeps a string dictionary of global values,
 * counts text rows for layout, and runs scene changes behind a loading screen. F_ChangeScence
 * records the target and flags, then either calls OnChangeAnimPlayEnd directly or hands this
 * object to the alert manager's change animation. OnChangeAnimPlayEnd starts an async load held
 * back from activation and may show a mission icon. Update then advances a progress value through
 * SetLoadingPercentage in step with the AsyncOperation and activates the scene at 100%. After an
 * optional 0.7-second delay, FinishLoading hides the screen and clears V_IfChangeing so the next
 * change can start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DBManager : ViewBase
{ 
#region 加载过渡
    private string m_wantScence = string.Empty; //要跳转的场景。 
    public GameObject MissionIconPre; 
    private Img_MissionIconNew_pre MissionIconScp;            //场景资源图
	
	public GameObject UILoadingTips;   //加载提示

    public GameObject LoadingObjLab;              //过渡文字
    public UISlider prog_Load;             //过渡进度条（显示）
    public GameObject prog_LoadBG;
  
    public GameObject LoadingObjFather;        //过度图父节点
    public GameObject LoadingObj;                 //加载过渡
    public UILabel LoadingValue;            //加载比例文本
    /// <summary>
    /// Points added to progress per SetLoadingPercentage call: 0.5 while waiting for resources, 2.5
    /// otherwise.
    /// </summary>
    private float V_LoadingSpeed = 1.0f;               //过渡速度 
    private int m_ScreenWidth, m_ScreenHeight;
    /// <summary>
    /// Filled in Start with three atlases; OnChangeAnimPlayEnd searches all of them for the mission
    /// icon sprite.
    /// </summary>
    private UIAtlas[] PrefabIconAtlas = new UIAtlas[3];	

    public bool m_IfNotice = false;
    public string PackName = string.Empty;
    public string PackNameRes = string.Empty;
    public string PackPath = string.Empty;

    /// <summary>
    /// True from an accepted F_ChangeScence call until loading ends; while it is set, further
    /// change requests are dropped.
    /// </summary>
    public bool V_IfChangeing = false;
    public bool V_IfOnlyIcon = false;
    public bool V_IfHide = true;
    public bool OutLogOpen = false;
    private bool m_IfGame = false;
    private bool m_IfWaitRes = false;
    /// <summary>
    /// Displayed percentage from 0 to 100, advanced in fixed steps rather than copied from
    /// op.progress.
    /// </summary>
    private float progress = 0.0f;
    /// <summary>
    /// Set once the scene is activated with the icon screen shown; Update then waits
    /// m_HideDelayTime before calling FinishLoading.
    /// </summary>
    private bool m_IfHideDelay = false;
    private float m_HideDelayGo = 0.0f;
    private float m_HideDelayTime = 0.7f;
    
#endregion
    //===================================================
    //数据库根节点
	public LevelDB m_LvDB;
	public MissionDB m_MissionDB;
	public SlotsMachineDB m_slotsDB;
	public RedoubleDB m_RedoubleDB;
	public SettingDB m_SettingDB;
	public RaceDB m_RaceDB;
	public ShopDB m_ShopDB;
	public FriendGiftDB m_FriendGiftDB;
	public VIPDB m_VipDB;
	public BagDB m_BagDB;
	//配置文件
	public StringInfoConfig m_StringConfig;
	public RewardInfoConfig m_RewardConfig;
    public RuleInfoConfig m_RuleConfig;
    //数据
    public bool IfIcon = false;
    public int Packindex = 0;
	#region 其他数据
    private Dictionary<EM_GlobalKey, string> m_GlobalKey=new Dictionary<EM_GlobalKey, string>(); //一些全局数据
    #endregion


    void Awake()
    {
        Debug.LogError("进入程序");
        //不允许销毁
        Object.DontDestroyOnLoad(gameObject);
        //初始化数据存储结构
        CreatConfigDB();
        CreatGameDB();
        //初始化全局存储数据
        safeUseDB();
       
        // Captured once, so V_ScreenW and V_ScreenH report the size at startup rather than the
        // live screen size.
        m_ScreenWidth = Screen.width;
        m_ScreenHeight = Screen.height;
    }
	void Update(){
		// Progress only moves while the loading screen is up, a load exists, and the
		// post-activation delay has not begun. Unity holds op.progress at 0.9 while activation is
		// disallowed, so the bar follows the load up to 90% and the 0.9 test lets it run on to
		// 100.
		if(LoadingObj.activeSelf && op!=null && !m_IfHideDelay){
            if (progress / 100.0f < op.progress || op.progress == 0.9f || op.isDone)
            {
                prog_Load.gameObject.SetActive(true);
                LoadingValue.gameObject.SetActive(true);
                SetLoadingPercentage();
            }
		}
        if (m_IfHideDelay)
        {
            m_HideDelayGo += Time.deltaTime;
            if (m_HideDelayGo >= m_HideDelayTime)
            {
                // The tutorial-step event is sent at most once: only while V_TestInfo is "0" and
                // V_TestSttepRes is true, which is then cleared. Level 1 and higher levels use
                // different labels.
                if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level == 1)
                {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
                    {
                        m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_E_N", "TutorialStep", "Tutorial", 1);
                        m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes = false;
                    }
                }
                else if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level > 1)
                {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes)
                    {
                        m_ControlMgr.m_PhoneHelper.GetEventTrack("6_EnterGame_E_N", "TutorialStep", "Tutorial_Old", 1);
                        m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttepRes = false;
                    }
                }
               
                m_IfHideDelay = false;
                m_HideDelayGo = 0.0f;
                prog_LoadBG.SetActive(false);
                FinishLoading();
            }
        }

        // Every 120 seconds while m_IfNeedGetInfo is true, this raises m_IsNeedGetInfo, so
        // GetPostInfo runs in the same frame.
        if (m_IfNeedGetInfo)
        {
            m_NeedGetInfoGo += Time.deltaTime;
            if (m_NeedGetInfoGo > m_NeedGetInfoTime)
            {
                m_NeedGetInfoGo = 0.0f;
                m_IsNeedGetInfo = true;
            }
        }

        if (m_IsNeedGetInfo)
        {
            m_IsNeedGetInfo = false;
            GetPostInfo();
        }
	}
	
	// Use this for initialization
	void Start ()
    {
        m_ControlMgr.m_PhoneHelper.GetEventTrack("launch", "launch", "launch", 1);
		
		if(OutLogOpen){
			WaitForOutLog();
		}
	
		// Loads NewIcon1 to NewIcon3 under the current ScenceType prefix, one per array slot.
		for(int i=0;i<PrefabIconAtlas.Length;i++){
        	PrefabIconAtlas[i]=Resources.Load<UIAtlas>("Game/新UI/"+m_ControlMgr.m_PhoneHelper.ScenceType+"NewIcon"+(i+1));	
        }
	}
	
	void WaitForOutLog(){
		gameObject.AddComponent<OutLog>();
	}

    //初始化游戏数据库
    private void CreatGameDB()
    {
        m_LvDB = new LevelDB();
        m_LvDB.F_InitData();
        m_MissionDB = new MissionDB();
        m_MissionDB.F_InitData();
        m_slotsDB = new SlotsMachineDB();
        m_slotsDB.F_InitData();
        m_RedoubleDB = new RedoubleDB();
        m_RedoubleDB.F_InitData();
        m_SettingDB = new SettingDB();
        m_SettingDB.F_InitData();
        m_RaceDB = new RaceDB();
        m_RaceDB.F_InitData();
        m_ShopDB = new ShopDB();
        m_ShopDB.F_InitData();
        m_FriendGiftDB = new FriendGiftDB();
        m_FriendGiftDB.F_InitData();
        m_VipDB = new VIPDB();
        m_VipDB.F_InitData();
        m_BagDB = new BagDB();
        m_BagDB.F_InitData();
    }
    //配置文件根节点
    private void CreatConfigDB()
    {
        m_StringConfig = new StringInfoConfig();
        m_StringConfig.F_LoadConfig();
        m_RewardConfig = new RewardInfoConfig();
        m_RuleConfig = new RuleInfoConfig();
        m_RuleConfig.F_LoadConfig();
    }
    public string F_GetStrById(int strId)
    {
        return m_StringConfig.F_GetStrById(strId);
    }

    /// <summary>
    /// Counts the rows a string fills when a row holds fontNumInLine wide characters. Chars 0 to
    /// 255 cost one unit, others cost two, and a row holds fontNumInLine*2 units. Literal
    /// backslash-n pairs become line breaks, and "[-]" and any 8-character run from '[' to ']' are
    /// skipped without cost.
    /// </summary>
    public int F_GetStrRowNum(int fontNumInLine, string str)
    {
        int rowNum = 1;
        int rowByteNum = 0;
        int rowMaxByteNum = fontNumInLine * 2;
        string tmpStr = str.Replace(@"\n", "\n");
        int descStrSize = tmpStr.Length;
        for (int i = 0; i < descStrSize; ++i)
        {
            char charByte = tmpStr[i];
            if (charByte == '\n')
            {
                rowByteNum = 0;
                ++rowNum;
            }
            else if (charByte == '[' && i + 2 < descStrSize && tmpStr[i + 1] == '-' && tmpStr[i + 2] == ']')
            {
                i += 2;
            }
            else if (charByte == '[' && i + 7 < descStrSize && tmpStr[i + 7] == ']')
            {
                i += 7;
            }
            else if (charByte >= 0 && charByte <= 255)
            {
                rowByteNum += 1;
                if (rowByteNum > fontNumInLine * 2)
                {
                    rowByteNum = 1;
                    ++rowNum;
                }
            }
            else
            {
                // A two-unit character that would overflow moves whole to the next row: with 4
                // units, three such characters give 2, 4, then 6 > 4, so row 2 starts at 2.
                if (rowByteNum + 2 > rowMaxByteNum)
                {
                    rowByteNum = 2;
                    ++rowNum;
                }
                else
                    rowByteNum += 2;
            }
        }
        return rowNum;
    }

#region 资源地址定位
    public string V_ResPath
    { 
        get{ return Application.persistentDataPath; }
    }
    public string V_StreamPath
    {
        get { return Application.streamingAssetsPath; }
    }
    public string V_GetWantScenceName
    {
        get { return m_wantScence; }
    }
    public int V_ScreenW
    {
        get { return m_ScreenWidth; }
    }
    public int V_ScreenH
    {
        get { return m_ScreenHeight; }
    }
#endregion


#region 加载资源界面
    public void F_ChangeScence(string scenceName, bool IfNotice = false, bool IfHide = true, bool IfOnlyIcon = false, bool IfGame = false)
    {
        // The suffix is added before any other check, so the later Game comparison and
        // m_wantScence both use the suffixed name.
        if (scenceName == "Game" || scenceName == "Scence")
        {
            scenceName += m_ControlMgr.m_PhoneHelper.ScenceType;
        }
        // A request made while a change is running is dropped with no callback or queueing.
        if (V_IfChangeing)
        {
            return;
        }
        if (scenceName != "test")
        {
            IfIcon = IfOnlyIcon;
        }
        m_IfGame = IfGame;

        // Entering the game scene with the icon screen but without IfGame is redirected to "test"
        // with the screen hidden. The recursive call goes through the checks again on its own.
        if (!IfHide && scenceName == "Game" + m_ControlMgr.m_PhoneHelper.ScenceType && !IfGame)
        {
            F_ChangeScence("test", false, true, false, false);
            return;
        }
        
		V_IfChangeing = true;
        m_IfNotice = IfNotice;
        V_IfHide = IfHide;
        V_IfOnlyIcon = IfOnlyIcon;

        m_wantScence = scenceName;

        // With IfNotice the change animation is skipped and loading begins now; otherwise this
        // object is passed to the alert manager's change animation.
        if (m_IfNotice)
        {
            OnChangeAnimPlayEnd();
        }
        else
        {
            m_ControlMgr.m_AlertMgr.F_PlayChangeAnim(true, gameObject);
        }
    }

    public void F_ChangeScenceEnd()
    {
        m_IfNotice = false;
    }

    private void OnChangeAnimPlayEnd()
    {
        LoadingObjLab.SetActive(false);
        // Pack path: taken only when PackName and PackPath are both set and IfGame was passed.
        // Both are cleared here, so the next change takes the plain path unless they are set
        // again.
        if (PackName != string.Empty && PackPath != string.Empty && m_IfGame)
        {
            LoadingObj.SetActive(true);
            if (!V_IfHide)
            {
                LoadingObjFather.SetActive(true);
            }
            else
            {
                LoadingObjFather.SetActive(false);
            }
            m_IfWaitRes = true;
            prog_Load.gameObject.SetActive(false);

            //清除数据
            PackName = string.Empty;
            PackPath = string.Empty;

            // Sets up the slots and starts the async load before the icon is built.
            LoadResFinsh_CallBack(string.Empty);
            if (!V_IfHide)
            {
                GameObject go = (GameObject)Instantiate(MissionIconPre);
                go.name="Img_MissionIcon";
                go.transform.parent = LoadingObjFather.transform;
                // ScenceType "2" puts the icon on the left with bar and tips to the right; any
                // other value stacks the icon above them.
                if (m_ControlMgr.m_PhoneHelper.ScenceType == "2")
                {
                    go.transform.localPosition = new Vector3(-280.0f, 5.0f, -15.0f);
                    go.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    prog_Load.transform.localPosition = new Vector3(200.0f, -220f, 0.0f);
					UILoadingTips.transform.localPosition =new Vector3(200.0f, 0.0f, 150.0f);
                }
                else
                {
                    go.transform.localPosition = new Vector3(0.0f, 180.0f, -15.0f);
                    go.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                    prog_Load.transform.localPosition = new Vector3(0f, -270f, 0.0f);
                    UILoadingTips.transform.localPosition =new Vector3(0.0f, -70f, 150.0f);
                }
                MissionIconScp = go.GetComponent<Img_MissionIconNew_pre>();
                bool IfHadRes=false;
                // A sprite named PackNameRes in any of the three atlases means the icon uses the
                // prefab atlas. Otherwise it is loaded from the icon/ path with the "icon" tag,
                // which FinishLoading later releases.
                for(int i=0;i<PrefabIconAtlas.Length;i++){
        			if(PrefabIconAtlas[i].GetListOfSprites().Contains(PackNameRes)){
        				IfHadRes=true;
        			}
        		}
        		if(IfHadRes){
        			if (m_ControlMgr.m_PhoneHelper.ScenceType == "2")
                    {
        		    	// The suffix is _4 for ScenceType "2" and _1 otherwise; the png fallback
        		    	// uses the same suffixes.
        		    	MissionIconScp.SetPicPrefab(PackNameRes+"_4");
                    }
                    else
                    {
                        MissionIconScp.SetPicPrefab(PackNameRes + "_1");
                    }
        		}else{
                    string resPath;
                    if (m_ControlMgr.m_PhoneHelper.ScenceType == "2")
                    {
                        resPath = "icon/" + PackNameRes + "_4.png";
                    }
                    else
                    {
                        resPath = "icon/" + PackNameRes + "_1.png";
                    }
        		    MissionIconScp.SetPicFromRes(resPath, "icon", string.Empty);
        		}
            }
        }
        else
        {
            // Plain path: resets progress and starts the async load. An icon is only built when
            // the screen is shown and V_IfOnlyIcon is set, and in that case the bar is hidden and
            // the label shown.
            progress = 0;
            StartCoroutine(StartLoading());
            LoadingValue.text = "0%";
            prog_Load.sliderValue = 0.0f;
            LoadingObj.SetActive(true);
            if (!V_IfHide)
            {
                LoadingObjFather.SetActive(true);
                if (V_IfOnlyIcon)
                {
                    prog_Load.gameObject.SetActive(false);
                    LoadingObjLab.SetActive(true);
                    GameObject go = (GameObject)Instantiate(MissionIconPre);
                    go.name="Img_MissionIcon";
                    go.transform.parent = LoadingObjFather.transform;
                    if (m_ControlMgr.m_PhoneHelper.ScenceType == "2")
                    {
                        go.transform.localPosition = new Vector3(-280.0f, 5.0f, -15.0f);
                        go.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                        prog_Load.transform.localPosition = new Vector3(200.0f, -220f, 0.0f);
						UILoadingTips.transform.localPosition =new Vector3(200.0f, 0.0f, 150.0f);
                    }
                    else
                    {
                        go.transform.localPosition = new Vector3(0.0f, 180.0f, -15.0f);
                        go.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                        prog_Load.transform.localPosition = new Vector3(0f, -270f, 0.0f);
                        UILoadingTips.transform.localPosition =new Vector3(0.0f, -70f, 150.0f);
                    }
                    MissionIconScp = go.GetComponent<Img_MissionIconNew_pre>();
                    bool IfHadRes=false;
					for(int i=0;i<PrefabIconAtlas.Length;i++){
						if(PrefabIconAtlas[i].GetListOfSprites().Contains(PackNameRes)){
							IfHadRes=true;
						}
					}
					if(IfHadRes){
						 if (m_ControlMgr.m_PhoneHelper.ScenceType == "2")
						 {
                            MissionIconScp.SetPicPrefab(PackNameRes + "_4");
						 }
                         else
                        {
                            MissionIconScp.SetPicPrefab(PackNameRes + "_1");
                        }
					}else{
                        string resPath;
                        if (m_ControlMgr.m_PhoneHelper.ScenceType == "2")
                        {
                            resPath = "icon/" + PackNameRes + "_4.png";
                        }
                        else
                        {
                            resPath = "icon/" + PackNameRes + "_1.png";
                        }
					    MissionIconScp.SetPicFromRes(resPath, "icon", string.Empty);
					}
                }
            }
            else
            {
                LoadingObjFather.SetActive(false);
            }
            // Not waiting for resources, so progress advances at the faster 2.5 rate.
            m_IfWaitRes = false;
        }
    }
    private AsyncOperation op=null;    

    IEnumerator StartLoading()
    {
        op = Application.LoadLevelAsync(m_wantScence);
        // Keeps the loaded scene from switching in until SetLoadingPercentage reaches 100; the
        // yield only ends after activation.
        op.allowSceneActivation = false;
        yield return op;

        // Stops every coroutine on this component, not only this one.
        StopAllCoroutines();
    }

    private void FinishLoading()
    {
        LoadingValue.text = "0%";
        prog_Load.sliderValue = 0.0f;
        LoadingObj.SetActive(false);
        if (MissionIconScp != null)
        {
            Destroy(MissionIconScp.gameObject);
            MissionIconScp = null;
            // Releases the resources tagged "icon" that the png fallback may have loaded.
            m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("icon", false);
        }
        // Clearing this lets F_ChangeScence accept the next request.
        V_IfChangeing = false;  
    }

    private void SetLoadingPercentage()
    {
        // While waiting for resources, progress crawls at 0.5 and stops once it passes 90.
        if (m_IfWaitRes)
        {
            V_LoadingSpeed = 0.5f;
            if (progress > 90)
            {
                return;
            }
        }
        else
        {
            V_LoadingSpeed = 2.5f;
        }
        progress += V_LoadingSpeed;
        // At 2.5 per call, 40 calls reach exactly 100, which is not enough; the 41st gives 102.5
        // and finishes.
        if (progress > 100.0f)
        {
        	
            // With IfNotice the bar holds at 100 and the scene stays inactive. Update keeps
            // calling here because op.progress stays 0.9, until F_ChangeScenceEnd clears
            // m_IfNotice and the next call activates it.
            if (m_IfNotice)
            {
                progress = 100;
            }
            else
            {
                // Icon screen: activate the scene but keep the screen up through the delay in
                // Update. Hidden screen: tear it down now and activate.
                if (!V_IfHide)
                {
                    prog_LoadBG.SetActive(true);
                    m_HideDelayGo = 0.0f;
                    m_IfHideDelay = true;
                    op.allowSceneActivation = true;
					Debuger.Log("6_EnterGame_D1");
                }
                else
                {
                    LoadingValue.text = "0%";
                    prog_Load.sliderValue = 0.0f;
                    LoadingObj.SetActive(false);
                    if (MissionIconScp != null)
                    {
                        Destroy(MissionIconScp.gameObject);
                        MissionIconScp = null;
                    }
                    V_IfChangeing = false;
                    op.allowSceneActivation = true;
                 }
            }
        }
        else
        {
            if (!V_IfHide)
            {
                LoadingValue.text = progress.ToString("n0") + "%";
                prog_Load.sliderValue = progress / 100.0f;
            }
            else
            {
                LoadingValue.text = progress.ToString("n0") + "%";
                prog_Load.sliderValue = progress / 100.0f;
            }
        }
    }
    // 构建完成
    private void LoadResFinsh_CallBack(string xml)
    {
		// The chapter name is the part of PackNameRes before the first underscore; for example
		// "Farm_3" gives "Farm".
		m_ControlMgr.m_DBMgr.m_slotsDB.F_InitSlots(m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByName(PackNameRes.Split('_')[0]));
        //打开黑屏
        progress = 0;
        prog_Load.gameObject.SetActive(true);

        LoadingValue.text = "0%";
        prog_Load.sliderValue = 0.0f;
        StartCoroutine(StartLoading());
        m_IfWaitRes = false;  
    }

    void OnLevelWasLoaded(int level)
    {
        // Each scene load drops all loaded atlases and ends the change animation that
        // F_ChangeScence started.
        if (m_ControlMgr != null)
        {
            //卸载资源
            m_ControlMgr.m_AtlasMgr.F_RemoveAllAtlas();
        }
        //转场消除
        m_ControlMgr.m_AlertMgr.F_PlayChangeAnim(false, gameObject);
    }
#endregion

#region 全局存储
    public void F_SetGlobalVal(EM_GlobalKey key, string value)
    {
        if (!m_GlobalKey.ContainsKey(key))
        {
            // Adds or overwrites; the "-1" placeholder is replaced on the next line.
            m_GlobalKey.Add(key, "-1");
        }
        m_GlobalKey[key] = value;
    }
    public string F_GetGlobalVal(EM_GlobalKey key, string DefRetVal = "-1")
    {
        // A missing key returns DefRetVal and is not stored.
        if (!m_GlobalKey.ContainsKey(key))
        {
            return DefRetVal;
        }
        return m_GlobalKey[key];
    }
#endregion

    /// <summary>
    /// Timer state for Update: m_IfNeedGetInfo enables the 120-second timer, and m_IsNeedGetInfo is
    /// the one-shot trigger it raises.
    /// </summary>
    private bool m_IfNeedGetInfo = false;
    private float m_NeedGetInfoTime = 120.0f;
    private float m_NeedGetInfoGo = 0.0f;
    private bool m_IsNeedGetInfo = false;
    private void GetPostInfo()
    {
        m_SettingDB.F_GetPostInfo();
    }
}

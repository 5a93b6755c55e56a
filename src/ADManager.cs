/*
 * Persistent singleton that bridges the game to an Android Java class for banner, interstitial,
 * native and rewarded video ads, plus toasts, exit and extra menu calls. Awake fixes the region.
 * Start reads the ad strategy from the current activity and sets the interstitial cooldown. Update
 * refreshes the banner, fires automatic and delayed interstitials and runs setTimeOut callbacks,
 * all on unscaled time. Ad requests are skipped when the "pay_noad" preference is 1 or the
 * strategy is 0. Rewarded video results arrive through the public onVideo methods, which reply to
 * whichever callbacks the last showVideo call stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ADManager : MonoBehaviour {

    [Tooltip("勾选每次都会清除数据，单次清除可选择菜单里的SDKTool,清除")]
    public bool cleanData = false;
    /// <summary>
    /// Region picked in the inspector; Awake maps EN to isGuoNei false and CN to true, which
    /// selects toast language, logo display and automatic interstitials.
    /// </summary>
    public enum gnhw
    {
        EN,
        CN,
    }
    [Tooltip("广告策略，海外版会自动设置固定3")]
    public int ggtype = 0;//0没有广告 1 腾 2 趣 3 联
    [Tooltip("国家地区，cn：国内，en：海外")]
    public gnhw Locale_area = gnhw.EN;

    /// <summary>
    /// InertEnable compares its running enable count against this, so interstitials from enables
    /// begin only once the count exceeds it.
    /// </summary>
    [HideInInspector]
    public int startAdtime;
    [HideInInspector]
    public bool isGuoNei = false;

    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves.
    /// </summary>
    public static ADManager _instance;

    /// <summary>
    /// Reward and failure callbacks stored by the Action overload of showVideo; the ADCallback
    /// overload clears both.
    /// </summary>
    System.Action action;
    System.Action falsecb;

    /// <summary>
    /// Remaining interstitial cooldown in unscaled seconds; showInsert refuses while it is above
    /// zero and refills it from insertTimeLimit.
    /// </summary>
    float insertTimeCount = 0;
    float inserttime = 60;
    /// <summary>
    /// Cooldown length set in Start from ggtype: 60 for 1, 20 for 2, 1 for 3, and 0 for any other
    /// value, which leaves no cooldown.
    /// </summary>
    int insertTimeLimit = 0;

    //-----------
    GameObject logoimg;

    // Use this for initialization
    void Awake () {

        print("===awake==");
        // A negative timer keeps the delayed interstitial in Update idle until DelayShowInsert
        // sets it to zero.
        timer = -1;
        if (_instance == null)
        {
            _instance = this;
            // Runs only for the surviving instance and wipes every preference, including
            // "pay_noad" and unlocked levels.
            if (cleanData)
            {
                PlayerPrefs.DeleteAll();
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
        // Keeps the manager and its Canvas children across scene loads, so timers and stored
        // callbacks outlive scene changes.
        DontDestroyOnLoad(this.gameObject);//不销毁

        if (Locale_area == gnhw.EN)
        {
            isGuoNei = false;
        }
        else if (Locale_area == gnhw.CN)
        {
            isGuoNei = true;
        }
    }

    [Tooltip("是否开启自动弹插屏")]
    public bool hasInsert_Seconds = true;
    [Tooltip("自动弹插屏的间隔设置秒")]
    public int hasInsert_Seconds_time = 30;

    /// <summary>
    /// Pending setTimeOut callbacks mapped to their remaining unscaled seconds.
    /// </summary>
    Dictionary<System.Action, float> times = new Dictionary<System.Action, float>();

    [HideInInspector]
    public string calssl = "com.game.common.UnityMainActivity";
    void Start () {

        print("===Start==");
        // Must follow Awake, because getGGType forces 3 whenever isGuoNei is false.
        ggtype = getGGType();
        if (ggtype == 1)
        {
            insertTimeLimit = 60;
        }
        else if (ggtype == 2)
        {
            insertTimeLimit = 20;
        }
        else if (ggtype == 3)
        {
            insertTimeLimit = 1;
        }

        // Each Find must locate its child; a missing Canvas, Image or ADTest entry yields a null
        // Transform and the chained call throws.
        logoimg = this.transform.Find("Canvas").Find("Image").gameObject;

        insertobj = this.transform.Find("Canvas").Find("ADTest").Find("InsertTest").gameObject;
        banerobj = this.transform.Find("Canvas").Find("ADTest").Find("bannerTest").gameObject;
        videoobj = this.transform.Find("Canvas").Find("ADTest").Find("videoTest").gameObject;
        entergameCenter = this.transform.Find("Canvas").Find("ADTest").Find("gameCenterDialog").gameObject;

        // Moves the banner test object so its y position equals half its rect height; a height of
        // 100 gives y = 50.
        float ww = banerobj.GetComponent<RectTransform>().rect.height;//获取长宽
        banerobj.transform.position = new Vector3(banerobj.transform.position.x, ww / 2, banerobj.transform.position.z);

        // Domestic builds show the logo for three seconds and then load the mainmenu scene;
        // overseas builds hide it and load nothing here.
        if (isGuoNei)
        {
            logoimg.SetActive(true);
            Invoke("logo", 3);
        }
        else
        {
            logoimg.SetActive(false);
        }
        // Requests a banner at once; Update repeats the request every bannerInterval seconds.
        showBanner();

    }


    /// <summary>
    /// Dictionary.Add throws if the same delegate is already pending, so a callback can be
    /// scheduled again only after it has fired.
    /// </summary>
    public void setTimeOut(Action acb, float time)
    {
        times.Add(acb, time);
    }

    /// <summary>
    /// The logo image belongs to this persistent manager, so it is still valid after the scene load
    /// and is hidden here.
    /// </summary>
    void logo()
    {
        SceneManager.LoadScene("mainmenu");
        logoimg.SetActive(false);
    }

    float bannerInterval = 15;
    float bannerTimeCount = 0;
    // Update is called once per frame
    void Update ()
    {
        // Unscaled time keeps every timer running while Time.timeScale is zero.
        if(insertTimeCount > 0)
        {
            insertTimeCount -= Time.unscaledDeltaTime;
        }


        // Any overshoot past the interval is dropped, because the count resets to zero rather than
        // subtracting the interval.
        bannerTimeCount += Time.unscaledDeltaTime;
        if(bannerTimeCount >= bannerInterval)
        {
            bannerTimeCount = 0;
            showBanner();

        }

        // Calls still pass through showInsert, so with ggtype 3 the one-second cooldown never
        // blocks a 30-second cycle.
        if (!isGuoNei)
        {
            if (hasInsert_Seconds)
            {
                insertcount += Time.unscaledDeltaTime;
                if (insertcount >= hasInsert_Seconds_time)
                {
                    insertcount = 0;
                    showInsert();
                }
            }
        }

        // Keys are copied first because finished entries are removed inside the loop; each is
        // removed before its callback runs, so the callback may set it again.
        List<Action> testList = new List<Action>(times.Keys);//keys
        for (int i = 0; i < testList.Count; i++)
        {
            Action key = testList[i];
            times[key] -= Time.unscaledDeltaTime;
            if (times[key] <= 0)
            {
                times.Remove(key);
                key();
            }
        }


        // delayTime stays set after firing; the -1 timer is what stops a repeat. With
        // DelayShowInsert(0.5f) the interstitial is requested on the first frame where accumulated
        // unscaled time reaches 0.5 seconds.
        if(delayTime!= null)
        {
            if(timer >= 0)
            {
                timer += Time.unscaledDeltaTime;
                if(timer >= delayTime)
                {
                    timer = -1;
                    showInsert();
                }
            }
        }
    }


    float insertcount = 0;

    GameObject insertobj;
    GameObject banerobj;
    GameObject videoobj;

    GameObject entergameCenter;

    GameObject native ;
    //native

    float timer;

    System.Action acbb;

    private float timet;

    float? delayTime = null;
    /// <summary>
    /// Calling again before it fires restarts the count with the new delay, replacing the pending
    /// one.
    /// </summary>
    public void DelayShowInsert(float delayTime = 0)
    {
        this.delayTime = delayTime;
        timer = 0;
    }

    System.Action evgcsuccb;
    /// <summary>
    /// Stores the success callback for enterVivoGameCenterSucccess before asking the Java side to
    /// open the center.
    /// </summary>
    public void enterVivoGameCenter(System.Action succcb)
    {
        this.evgcsuccb = succcb;
        AndroidJavaClass jc = new AndroidJavaClass(calssl); 
        jc.CallStatic("enterVivoGameCenter");
    }
    /// <summary>
    /// The stored callback is not cleared, so each call runs it again.
    /// </summary>
    public void enterVivoGameCenterSucccess()
    {
        if (evgcsuccb != null)
        {
            evgcsuccb();
        }
    }


    /// <summary>
    /// Same gates as showInsert but without the cooldown; x, y and size pass through to the Java
    /// side unchanged.
    /// </summary>
    public void showNative(int x,int y,int size)
    {
        int isbuy = PlayerPrefs.GetInt("pay_noad");
        if (isbuy == 1)
        {
            print("==haspaynoad==");
            
            return;
        }
        if (ggtype == 0)
        {
            print("==ggtype == 0==");
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showNative", x, y, size);
    }
    /// <summary>
    /// Not gated, so hiding is forwarded even with ads off or paid removal.
    /// </summary>
    public void hideNative()
    {
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("hideNative");
    }

    /**
     * 插屏广告
     */
    public void showInsert()
    {
        // Gates run in order: paid removal, then strategy 0, then cooldown.
        int isbuy = PlayerPrefs.GetInt("pay_noad");
        if (isbuy == 1)
        {
            print("==haspaynoad==");
            return;
        }
        if (ggtype == 0)
        {
            print("==ggtype == 0==");
            return;
        }
        if (insertTimeCount > 0)//插屏消失才能继续计时
        {
            print("==插屏间隔未到=="+insertTimeCount);


            return;
        }
        // Cooldown starts before the Java call, so the next request is blocked for insertTimeLimit
        // seconds whether or not an ad appears; with ggtype 2 that is 20 seconds.
        insertTimeCount = insertTimeLimit;

        print("==showInsert==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showInsert");
    }
    /**
     * banner条广告 
     */
    public void showBanner()
    {
        // Checks strategy before paid removal, the reverse of the other show methods; either check
        // alone stops the banner.
        if (ggtype == 0)
        {
            print("==ggtype=0=");
            return;
        }

        int isbuy = PlayerPrefs.GetInt("pay_noad");
        if (isbuy == 1)
        {
            print("==haspaynoad==");
            return;
        }

        print("==showBanner==");
        // using disposes the Java class reference right after the call.
        using (AndroidJavaClass jc = new AndroidJavaClass(calssl))
        {
            jc.CallStatic("showBanner");
        }
    }


    /**
     * 观看广告 
     */
    public void showVideo(ADCallback adc,int index)
    {
        // Clears the Action callbacks so the answers go to adc instead.
        action = null;
        falsecb = null;

        print("==showVideo==");

        // ADIndex and adcallback are stored before the gates so the immediate onVideoComplete
        // below reports to this caller.
        ADIndex = index;

        adcallback = adc;

        if (ggtype == 0)
        {
            print("==ggtype=0=");
            // With no ads the reward is granted at once through the normal completion path,
            // including its toast.
            onVideoComplete();
            return;
        }
        int isbuy = PlayerPrefs.GetInt("pay_noad");
        if (isbuy == 1)
        {
            print("==haspaynoad==");

            onVideoComplete();
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showVideo");
    }


    /**
     * 隐私政策
     */
    public void yizc()
    {
        print("==yszc==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("yszc");

    }

    /**
     * 更多游戏
     */
    public void more()
    {
        print("==more==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("more");
    }
    /// <summary>
    /// Clears adcallback so results go only to these callbacks; ADIndex keeps its previous value,
    /// and falsecb receives both failure and early close.
    /// </summary>
    public void showVideo(System.Action action1,System.Action falsecb = null)
    {

        action = action1;
        adcallback = null;

        this.falsecb = falsecb;

        if(ggtype == 0)
        {
            onVideoComplete();
            return;
        }


        int isbuy = PlayerPrefs.GetInt("pay_noad");
        if (isbuy == 1)
        {
            print("==haspaynoad==");

            onVideoComplete();
            return;
        }
        print("==showVideo==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showVideo");
    }

    System.Action exitcb;
    /// <summary>
    /// Runs the one callback last passed to reigstExitCb; each registration replaces the previous
    /// one.
    /// </summary>
    public void unityExitGame()
    {
        print("==unityExitGame==");
        if(exitcb!= null)
        {
            exitcb();
        }
    }
    public void reigstExitCb(System.Action ecb)
    {
        exitcb = ecb;
    }

    public void exitGame()
    {
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("exitGame");
    }

    /// <summary>
    /// Writes the field directly as well as returning it; the native value is read even overseas
    /// and then replaced by 3.
    /// </summary>
    public int getGGType()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                ggtype = jo.Call<int>("getGGtype");
            }
        }
        if (!isGuoNei)
        {
            ggtype = 3;
        }
        print("==ggtype==" + ggtype);
        return ggtype;
    }

    public void androidToast(string str)
    {
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("androidToast", str);
    }


    int ADIndex;//返回广告序号  和广告管理器index匹配
    ADCallback adcallback;

    int lianxfailedtime;

    public  void onVideoComplete()
    {
        // GameObject.Find only sees active objects with this exact name, so the manager's object
        // must be named ADManager and active, or the reward is dropped.
        if (GameObject.Find("ADManager") == null)
        {
            print("ADManager");
            return;
        } 
        print("==onVideoComplete==");
        // The Action callback takes precedence over adcallback; since each showVideo overload
        // clears the other's callback, only one is set after any showVideo call.
        if (action != null)
        {
            action();
        }
        else if (adcallback != null)
        {
            adcallback.onVideoComplete(ADIndex);
        }
        // Stored callbacks stay set after completion, so another completion event runs them again
        // until the next showVideo.
        if (isGuoNei)
        {
            androidToast("成功获得奖励");
        }
        else
        {
            androidToast("Reward for success");
        }

    }

    public  void onVideoFailed()
    {
        print("==onVideoFailed==");

        // Both branches can run, but after either showVideo overload one of adcallback and falsecb
        // is null, so a caller hears about a failure once.
        if (adcallback != null)
        {
            adcallback.onVideoFailed(ADIndex);
        }
        if (falsecb != null)
        {
            falsecb();
        }
        if (isGuoNei)
        {
            androidToast("暂时无广告");
        }
        else
        {
            androidToast("No advertising for the time being");
        }
    }

    public  void onVideoClose()
    {
        print("==onVideoClose==");
        if (adcallback != null)
        {
            adcallback.onVideoClose(ADIndex);
        }
        // Closing early reuses the failure callback, so callers of the Action overload cannot tell
        // a close from a failure.
        if (falsecb != null)
        {
            falsecb();
        }
        if (isGuoNei)
        {
            androidToast("未观看完整视频无法获得奖励");
        }
        else
        {
            androidToast("No reward for not watching full video");
        }
    }

    public  void onVideoShow()
    {
        print("==onVideoShow==");
        // Only ADCallback callers are told the video started; Action callers get no notice.
        if (adcallback != null)
        {
            adcallback.onVideoShow(ADIndex);
        }
        if (isGuoNei)
        {
            androidToast("观看完整视频可获得奖励");
        }
        else
        {
            androidToast("Watch the full video for a reward");
        }
    }

    GameObject g;
    /// <summary>
    /// Unity's bool conversion of g is false for a destroyed object, so a button destroyed during
    /// the wait is skipped.
    /// </summary>
    void ShowBtn()
    {
        if (g)
        {
            g.SetActive(true);
        }
    }

    /// <summary>
    /// A second call within two seconds replaces g, and both queued invokes then activate the newer
    /// object.
    /// </summary>
    public void DelayShowBtn(GameObject g)
    {
        this.g = g;
        Invoke("ShowBtn", 2f);
    }
}

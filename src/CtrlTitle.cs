/*
 * Runs the title scene. On start it picks Korean or Japanese artwork, loads the four saved best
 * scores, letterboxes the 1080x1920 layout with black bars and starts the banner ad. Button
 * handlers swap which panel is active, and Update sends touches to the how-to pages or the ranking
 * table only while one of them is open. SystemCtrl.flag_dialog is shared by every dialog: it is
 * set when a dialog opens and cleared when it closes, and while it is set Update ignores all
 * input. The ranking path checks reachability, then DataServer fetches ranks and top scores that
 * Rankingview later reads. Choosing a stage stores the fade start time in TimeFade and activates
 * UI_Fade, and FadeTitleOutGame times its fade from that value.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CtrlTitle : MonoBehaviour
{
    //-----inspector-----//
    public GameObject UI_Main;
    public GameObject UI_Title, UI_Level, UI_About, UI_Howto, UI_Fade, UI_Loading;
    public GameObject SoundOBJ, AdMobOBJ, EventSystem;
    public UI_RANKING UI_Ranking;
    public UI_DIALOG UI_Dialog;
    /// <summary>
    /// Base address that DataServer appends the three script names to, so it has to end with a
    /// slash.
    /// </summary>
    public string ServerURL = "http://203.0.113.10/03_space/";
    //-----private-----//
    ScoreStage ClassScore;
    Ranking ClassRanking;
    CtrlSound ClassSound;
    Admob ClassAdmob;
    //-----public-----//
    public SYSTEM SystemCtrl;
    /// <summary>
    /// Time.time when a stage button was pressed. It is static so that FadeTitleOutGame can read it
    /// as the zero point of its one-second fade.
    /// </summary>
    public static float TimeFade;
    /// <summary>
    /// score holds the saved bests in the order stage1, stage2, stage3, stageA. rank is filled in
    /// the same order by DataServer and is null until the player-data request succeeds.
    /// </summary>
    public PLAYERSTATUS Player;
    public TOUCHSTATUS TouchStatus;
    //-----struct-----//
    public struct PLAYERSTATUS
    {
        public string id;
        public int[] score, rank;
    }
    public struct SYSTEM
    {
        /// <summary>
        /// flag_network is refreshed by NetworkStatus before each ranking fetch. flag_dialog stops
        /// Update from handling touches or Escape while a dialog is shown.
        /// </summary>
        public bool flag_network, flag_dialog;
        /// <summary>
        /// Current how-to page, kept in 1..4 and read as howtoimage[htp_page - 1].
        /// </summary>
        public int htp_page;
    }
    public struct TOUCHSTATUS
    {
        public Touch touch;
        /// <summary>
        /// firstX is the x position at press, and moveX is the horizontal drag from it, negative
        /// when dragging left. time_flick is the press time. flag_flick is set by TapUp and cleared
        /// by CtrlPage or CtrlRanking once used.
        /// </summary>
        public float firstX, moveX, time_flick;
        public bool flag_flick;
    }
    //-----[System.Serializable]-----//
    [System.Serializable]
    public struct UI_DIALOG
    {
        public GameObject Application, Network, Server, Store;
    }
    [System.Serializable]
    public struct UI_RANKING
    {
        public GameObject OBJLEVEL, OBJDATA, OBJSTORE;
        public Image imagebanner;
        public Sprite[] spriterank, spritebanner,spritestore;
        /// <summary>
        /// Chosen at random, 0 or 1, each time the ranking opens. It selects both the store banner
        /// sprite and the link that Dialog_Store_Ok opens, and is never set from the inspector.
        /// </summary>
        [System.NonSerialized]
        public int StoreNumber;
    }
    //---------------------------------//
    static readonly float SP_HEIGHT = Screen.height;
    static readonly float SP_WIDTH = Screen.width;
    static readonly float SP_SCALER = SP_HEIGHT / SP_WIDTH;
    static readonly float UI_HEIGHT = 1920f;
    static readonly float UI_WIDTH = 1080f;
    static readonly float UI_SCALER = UI_HEIGHT / UI_WIDTH;
    /// <summary>
    /// Indices into language.
    /// </summary>
    static readonly int JAPANESE = 0, KOREAN = 1;
    /// <summary>
    /// Stage shown in the ranking table, 0..3, in the same order as Player.score, Player.rank and
    /// the ten-score blocks of rankdata.
    /// </summary>
    private int rankinglevel;
    //<-----standard----->//
    WWW result;
    WWWForm form;
    public GameObject backpanel;
    GameObject backobj;
    RectTransform rt;
    /// <summary>
    /// Thickness of each black bar in UI units; it is passed to the banner ad.
    /// </summary>
    public static float BB_SIZE;
    /// <summary>
    /// Screen pixels per UI unit along the axis that fits exactly.
    /// </summary>
    public static float UI_SCALE;
    public static Vector2 UISIZE;
    /// <summary>
    /// Indexed by JAPANESE or KOREAN. Each entry needs at least four how-to images and four dialog
    /// images.
    /// </summary>
    public languageStatus[] language;
    [System.Serializable]
    public struct languageStatus
    {
        public string languagename;
        public Sprite titleimage;
        public Sprite aboutimage;
        public Sprite[] howtoimage;
        public Sprite[] dialogimage;
    }
    private int LANGUAGE;
    //<-----Mainly function----->//
    void Start()
    {
        System.GC.Collect();//強制的にガベージコレクション実行
        // vSync is switched off so that targetFrameRate takes effect and the title runs at 30 fps.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;
        // Only Korean swaps the artwork. Every other system language keeps the sprites already
        // placed in the scene and uses the Japanese entry for how-to pages. The GetChild indices
        // depend on the child order inside each panel.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            LANGUAGE = KOREAN;
            UI_Title.transform.GetChild(2).GetComponent<Image>().sprite = language[LANGUAGE].titleimage;
            UI_Dialog.Application.transform.GetChild(1).GetComponent<Image>().sprite = language[LANGUAGE].dialogimage[0];
            UI_Dialog.Network.transform.GetChild(1).GetComponent<Image>().sprite = language[LANGUAGE].dialogimage[1];
            UI_Dialog.Server.transform.GetChild(1).GetComponent<Image>().sprite = language[LANGUAGE].dialogimage[2];
            UI_Dialog.Store.transform.GetChild(1).GetComponent<Image>().sprite = language[LANGUAGE].dialogimage[3];
            UI_About.transform.GetChild(0).GetComponent<Image>().sprite = language[LANGUAGE].aboutimage;
        }
        else
        {
            LANGUAGE = JAPANESE;
        }

        //<-----Mainly function----->//
        ClassScore = UI_Level.GetComponent<ScoreStage>();
        ClassRanking = UI_Ranking.OBJDATA.GetComponent<Ranking>();
        ClassSound = SoundOBJ.GetComponent<CtrlSound>();
        ClassAdmob = AdMobOBJ.GetComponent<Admob>();

        ClassSound.Title();ClassSound.Play();

        ClassScore.Load();
        ClassRanking.Load();

        UI_Level.SetActive(false);
        UI_Ranking.OBJDATA.SetActive(false);

        // A stage with no saved result reads as 99999.
        Player.score = new int[4];
        Player.score[0] = PlayerPrefs.GetInt("stage1", 99999);
        ClassScore.View("stage1", Player.score[0]);
        Player.score[1] = PlayerPrefs.GetInt("stage2", 99999);
        ClassScore.View("stage2", Player.score[1]);
        Player.score[2] = PlayerPrefs.GetInt("stage3", 99999);
        ClassScore.View("stage3", Player.score[2]);
        Player.score[3] = PlayerPrefs.GetInt("stageA", 99999);
        ClassScore.View("stageA", Player.score[3]);

        // Black_Bar has to run before the banner starts, because it sets BB_SIZE.
        Black_Bar();

        ClassAdmob.StartBanner(BB_SIZE);

        System.GC.Collect();//強制的にガベージコレクション実行
    }

    void Update()
    {
        // While a dialog is open nothing below runs, including the Escape check, so the quit
        // dialog cannot open on top of another one.
        if (SystemCtrl.flag_dialog == true) { return; }
        // The how-to panel is checked first. When neither it nor the ranking data panel is active,
        // touches are not tracked at all.
        if (UI_Howto.activeSelf == true)
        {
            CtrlTouch();CtrlPage();
        }
        else if (UI_Ranking.OBJDATA.activeSelf == true)
        {
            CtrlTouch();CtrlRanking();
        }
        ApplicationEnd();
    }

    //<-----Mainly function----->//
    void CtrlPage()
    {
        // Turns a finished flick into a page change. A left drag (negative moveX) goes forward and
        // any other flick goes back, wrapping 4 to 1 and 1 to 4. Clearing flag_flick makes each
        // flick count only once.
        if (TouchStatus.flag_flick == true)
        {
            if (TouchStatus.moveX < 0.0f)
            {
                SystemCtrl.htp_page++;
                if (SystemCtrl.htp_page == 5) { SystemCtrl.htp_page = 1; }
            }
            else
            {
                SystemCtrl.htp_page--;
                if (SystemCtrl.htp_page == 0) { SystemCtrl.htp_page = 4; }
            }
            ClassSound.Tap();
            TouchStatus.flag_flick = false;
            UI_Howto.transform.GetChild(1).GetComponent<Image>().sprite = language[LANGUAGE].howtoimage[SystemCtrl.htp_page - 1];
        }
    }

    void CtrlRanking()
    {
        // Same flick handling for the ranking stage, wrapping 3 to 0 and 0 to 3. Rankingview plays
        // the tap sound and redraws.
        if (TouchStatus.flag_flick == true)
        {
            if (TouchStatus.moveX < 0.0f)
            {
                rankinglevel++;
                if (rankinglevel == 4) { rankinglevel = 0; }
            }
            else
            {
                rankinglevel--;
                if (rankinglevel == -1) { rankinglevel = 3; }
            }
            TouchStatus.flag_flick = false;
            Rankingview();
        }
    }
    //<-----Touch Control----->//
    void CtrlTouch()
    {
        // In the editor the mouse button drives the gesture. On a device only single-finger
        // touches are handled, so a two-finger touch neither starts nor ends one. In both cases
        // the Tap methods read positions from Input.mousePosition.
        if (Application.isEditor)
        {
            if (Input.GetMouseButtonDown(0)) { TapDown(); }
            else if (Input.GetMouseButton(0)) { TapMove(); }
            else if (Input.GetMouseButtonUp(0)) { TapUp(); }
        }
        else
        {
            if (Input.touchCount == 1)
            {
                TouchStatus.touch = Input.GetTouch(0);
                if (TouchStatus.touch.phase == TouchPhase.Began) { TapDown(); }
                else if (TouchStatus.touch.phase == TouchPhase.Moved) { TapMove(); }
                else if (TouchStatus.touch.phase == TouchPhase.Ended) { TapUp(); }
            }
        }
    }
    //<-----Touch----->//
    void TapDown()
    {
        // Resets the gesture at press: any unused flick is dropped, and the press time starts the
        // 0.25 s window.
        TouchStatus.flag_flick = false;
        TouchStatus.firstX = Input.mousePosition.x;
        TouchStatus.moveX = 0.0f;
        TouchStatus.time_flick = Time.time;
    }

    void TapMove()
    {
        TouchStatus.moveX = Input.mousePosition.x - TouchStatus.firstX;
    }

    void TapUp()
    {
        // A flick needs release within 0.25 s of the press and a horizontal drag of more than 100
        // pixels. For example, press at x = 500 and release at x = 350 after 0.2 s gives moveX =
        // -150, so flag_flick is set and the view moves forward. The same drag taking 0.3 s is
        // discarded and moveX is reset to 0.
        if (TouchStatus.time_flick + 0.25f > Time.time && Mathf.Abs(TouchStatus.moveX) > 100.0f)
        {
            TouchStatus.flag_flick = true;
        }
        else
        {
            TouchStatus.moveX = 0.0f;
        }
    }
    //<-----Dialog_Application----->//
    public void Dialog_Appli_Ok()
    {
        ClassSound.Tap();
        Application.Quit();
    }

    public void Dialog_Appli_Cancel()
    {
        ClassSound.Tap();
        SystemCtrl.flag_dialog = false;
        UI_Dialog.Application.SetActive(false);
    }
    //<-----Dialog_Network----->//
    public void Dialog_Network_Ok()
    {
        ClassSound.Tap();
        SystemCtrl.flag_dialog = false;
        UI_Dialog.Network.SetActive(false);
    }

    public void Dialog_Server_Ok()
    {
        ClassSound.Tap();
        SystemCtrl.flag_dialog = false;
        UI_Dialog.Server.SetActive(false);
    }
    //<-----Dialog_Store_Link----->//
    public void Dialog_Store_Ok()
    {
        // Opens the store page that matches StoreNumber but leaves the dialog and flag_dialog set.
        // OnApplicationPause closes them when the app resumes.
        ClassSound.Tap();
        if(UI_Ranking.StoreNumber == 0) { Application.OpenURL("https://play.google.com/store/apps/details?id=jp.dratetec.runningrabbit");}
        else if(UI_Ranking.StoreNumber == 1) { Application.OpenURL("https://play.google.com/store/apps/details?id=jp.dratetec.diverabbit");}
    }

    public void Dialog_Store_Cancel()
    {
        ClassSound.Tap();
        SystemCtrl.flag_dialog = false;
        UI_Dialog.Store.SetActive(false);
    }
    //<-----Title----->//
    public void Button_Start()
    {
        ClassSound.Tap();
        UI_Level.SetActive(true); UI_Title.SetActive(false);
    }

    public void Button_Ranking()
    {
        ClassSound.Tap();
        // Without a network route the network dialog opens and no request is made. Otherwise the
        // loading panel stays up until DataServer finishes or fails. Random.Range with int bounds
        // returns 0 or 1 here, which picks one of two store banners.
        NetworkStatus();
        if (SystemCtrl.flag_network == true)
        {
            UI_Loading.SetActive(true);
            UI_Ranking.StoreNumber = UnityEngine.Random.Range(0,2);
            UI_Ranking.OBJSTORE.GetComponent<Image>().sprite = UI_Ranking.spritestore[UI_Ranking.StoreNumber];
            StartCoroutine(DataServer());
        }
        else
        {
            SystemCtrl.flag_dialog = true;
            UI_Dialog.Network.SetActive(true);
        }
    }

    public void Button_About()
    {
        ClassSound.Tap();
        UI_About.SetActive(true); UI_Title.SetActive(false);
    }

    public void Button_Howto()
    {
        ClassSound.Tap();
        // The how-to view always restarts on page 1.
        SystemCtrl.htp_page = 1;
        UI_Howto.transform.GetChild(1).GetComponent<Image>().sprite = language[LANGUAGE].howtoimage[SystemCtrl.htp_page-1];
        UI_Howto.SetActive(true); UI_Title.SetActive(false);
    }

    public void Button_AboutTwitter()
    {
        ClassSound.Tap();
        Application.OpenURL("https://twitter.com/draralio_DK");
    }
    public void Button_AboutOfficial()
    {
        ClassSound.Tap();
        Application.OpenURL("http://dratetec.example/Extremely-Rabbit/");
    }

    public void Button_AboutBack()
    {
        ClassSound.Tap();
        UI_Title.SetActive(true); UI_About.SetActive(false);
    }
    //<-----LevelSelect----->//
    public void Button_Stage1()
    {
        CtrlGame.flag_allrun = false;
        LevelCtrl(1);
    }

    public void Button_Stage2()
    {
        CtrlGame.flag_allrun = false;
        LevelCtrl(2);
    }

    public void Button_Stage3()
    {
        CtrlGame.flag_allrun = false;
        LevelCtrl(3);
    }

    public void Button_StageA()
    {
        // The all-stages run starts from stage 1 with CtrlGame.flag_allrun set. The other stage
        // buttons clear the flag, so a value left over from an earlier choice does not carry into
        // them.
        CtrlGame.flag_allrun = true;
        LevelCtrl(1);
    }

    void LevelCtrl(int level)
    {
        ClassSound.Tap();
        // Disabling the EventSystem blocks further button presses during the fade. TimeFade is set
        // before UI_Fade is activated, so the fade reads the right start time from its first
        // frame.
        StartCoroutine(ClassSound.BgmFadeOut(30));
        EventSystem.SetActive(false);
        CtrlGame.StageLevel = level;
        TimeFade = Time.time;
        UI_Fade.SetActive(true);
        ClassAdmob.StopBanner();
    }

    public void Button_StageBack()
    {
        ClassSound.Tap();
        UI_Title.SetActive(true); UI_Level.SetActive(false);
    }
    //<-----HowtoPlayBack----->//
    public void Button_HowToPlayNEXT()
    {
        ClassSound.Tap();
        // Same wrap-around as a forward flick in CtrlPage.
        SystemCtrl.htp_page++;
        if (SystemCtrl.htp_page == 5) { SystemCtrl.htp_page = 1; }
        UI_Howto.transform.GetChild(1).GetComponent<Image>().sprite = language[LANGUAGE].howtoimage[SystemCtrl.htp_page-1];
    }

    public void Button_HowToPlayPREV()
    {
        ClassSound.Tap();
        SystemCtrl.htp_page--;
        if (SystemCtrl.htp_page == 0) { SystemCtrl.htp_page = 4; }
        UI_Howto.transform.GetChild(1).GetComponent<Image>().sprite = language[LANGUAGE].howtoimage[SystemCtrl.htp_page-1];
    }

    public void Button_HowToPlayBack()
    {
        ClassSound.Tap();
        UI_Title.SetActive(true); UI_Howto.SetActive(false);
    }
    //------Ranking(Debug)------//
    public void Button_RankStage1()
    {
        // These set the stage directly and redraw. Rankingview supplies the tap sound.
        rankinglevel = 0;
        Rankingview();
    }

    public void Button_RankStage2()
    {
        rankinglevel = 1;
        Rankingview();
    }

    public void Button_RankStage3()
    {
        rankinglevel = 2;
        Rankingview();
    }

    public void Button_RankStageA()
    {
        rankinglevel = 3;
        Rankingview();
    }
    //------Ranking(SelectBack)------//
    public void Button_RankingSelectBack()
    {
        ClassSound.Tap();
        // Leaves the ranking stage list and returns to the title.
        UI_Title.SetActive(true); UI_Ranking.OBJLEVEL.SetActive(false);
    }
    //------Ranking(PREVorNEXT)------//
    public void Button_RankNext()
    {
        // Same wrap-around as CtrlRanking.
        rankinglevel++;
        if (rankinglevel == 4) { rankinglevel = 0; }
        Rankingview();
    }

    public void Button_RankPrev()
    {
        rankinglevel--;
        if (rankinglevel == -1) { rankinglevel = 3; }
        Rankingview();
    }
    //------Ranking(Back)------//
    public void Button_RankBack()
    {
        ClassSound.Tap();
        // Returns from one stage's table to the stage list; rankinglevel keeps its value.
        UI_Ranking.OBJLEVEL.SetActive(true);
        UI_Ranking.OBJDATA.SetActive(false);
    }
    //------Ranking(StoreLink)------//
    public void Button_RankStoreLink()
    {
        // No tap sound is played here.
        SystemCtrl.flag_dialog = true;
        UI_Dialog.Store.SetActive(true);
    }
    //<-----PHPRanking----->//
    IEnumerator DataServer()
    {
        // The three requests run in order, each waiting for the one before: register if needed,
        // send scores and receive ranks, then receive the top scores. Any error opens the server
        // dialog, hides the loading panel and stops, so later steps never run after a failed one.
        url[0] = ServerURL + "player_entry.php";
        url[1] = ServerURL + "player_data.php";
        url[2] = ServerURL + "ranking_data.php";

        // "newplayer" is the default for a missing id and marks the device as not yet registered.
        // The id is saved only after a successful entry request, so a failed registration is tried
        // again on the next visit.
        Player.id = PlayerPrefs.GetString("id", "newplayer");
        form = new WWWForm();
        form.AddField("applikey", "YOUR_APP_KEY");
        if (Player.id.Equals("newplayer"))
        {
            result = new WWW(url[0], form);
            yield return result;
            if (result.error == null)
            {
                // The id comes from the USERID field of the first element of the returned JSON
                // array.
                JSONObject jsonObject = new JSONObject(result.text);
                PlayerPrefs.SetString("id", jsonObject[0].GetField("USERID").str);
                Player.id = jsonObject[0].GetField("USERID").str;
            }
            else
            {
                SystemCtrl.flag_dialog = true;
                UI_Dialog.Server.SetActive(true);
                UI_Loading.SetActive(false);
                yield break;
            }
        }

        // The same form, which already holds the app key field, gains the id and the four scores.
        // It is then sent unchanged to both remaining scripts.
        form.AddField("id", Player.id);
        form.AddField("stage1", Player.score[0]);
        form.AddField("stage2", Player.score[1]);
        form.AddField("stage3", Player.score[2]);
        form.AddField("stageA", Player.score[3]);

        result = new WWW(url[1], form);
        yield return result;
        if (result.error == null)
        {
            // Elements 0..3 carry RANK as strings and are parsed in stage order.
            JSONObject jsonObject = new JSONObject(result.text);
            Player.rank = new int[4];
            for (int i = 0; i < 4; i++)
            {
                Player.rank[i] = int.Parse(jsonObject[i].GetField("RANK").str);
            }
        }
        else
        {
            SystemCtrl.flag_dialog = true;
            UI_Dialog.Server.SetActive(true);
            UI_Loading.SetActive(false);
            yield break;
        }

        result = new WWW(url[2], form);
        yield return result;
        if (result.error == null)
        {
            // Forty SCORE values arrive as four blocks of ten, one block per stage in rankinglevel
            // order. For example, stage 3 fills rankdata[20..29].
            JSONObject jsonObject = new JSONObject(result.text);
            for (int i = 0; i < 40; i++)
            {
                rankdata[i] = int.Parse(jsonObject[i].GetField("SCORE").str);
            }
            // Only a full success shows the stage list and hides the title.
            UI_Ranking.OBJLEVEL.SetActive(true);
            UI_Loading.SetActive(false);
            UI_Title.SetActive(false);
        }
        else
        {
            SystemCtrl.flag_dialog = true;
            UI_Dialog.Server.SetActive(true);
            UI_Loading.SetActive(false);
            yield break;
        }
    }

    void Rankingview()
    {
        // Redraws the table for rankinglevel from the data DataServer stored. It reads
        // Player.rank, which exists only after the player-data request has succeeded.
        ClassSound.Tap();
        UI_Ranking.imagebanner.sprite = UI_Ranking.spritebanner[rankinglevel];
        ClassRanking.MyData(Player.rank[rankinglevel], Player.score[rankinglevel]);
        // Ranks 1 to 3 get spriterank[0..2], and every other rank value uses spriterank[3]. The
        // GetChild(4) index depends on the MYRANK hierarchy.
        switch (Player.rank[rankinglevel])
        {
            case 1: ClassRanking.RankingData.MYRANK.transform.GetChild(4).gameObject.GetComponent<Image>().sprite = UI_Ranking.spriterank[0]; break;
            case 2: ClassRanking.RankingData.MYRANK.transform.GetChild(4).gameObject.GetComponent<Image>().sprite = UI_Ranking.spriterank[1]; break;
            case 3: ClassRanking.RankingData.MYRANK.transform.GetChild(4).gameObject.GetComponent<Image>().sprite = UI_Ranking.spriterank[2]; break;
            default: ClassRanking.RankingData.MYRANK.transform.GetChild(4).gameObject.GetComponent<Image>().sprite = UI_Ranking.spriterank[3]; break;
        }

        // The ten rows come from this stage's block; for example, rankinglevel 1 reads
        // rankdata[10..19].
        for (int i = 0; i < 10; i++)
        {
            ClassRanking.View(i, rankdata[rankinglevel * 10 + i]);
        }
        // Shows the table and hides the stage list, whichever way the view was reached.
        if (UI_Ranking.OBJDATA.activeSelf == false) { UI_Ranking.OBJDATA.SetActive(true); }
        if (UI_Ranking.OBJLEVEL.activeSelf == true) { UI_Ranking.OBJLEVEL.SetActive(false); }
    }

    void NetworkStatus()
    {
        // Both reachable kinds count as online. Failures at the server itself are handled
        // separately in DataServer.
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable: SystemCtrl.flag_network = false; break;
            case NetworkReachability.ReachableViaCarrierDataNetwork: SystemCtrl.flag_network = true; break;
            case NetworkReachability.ReachableViaLocalAreaNetwork: SystemCtrl.flag_network = true; break;
        }
    }
    //<-----standard----->//
    private readonly string[] url = new string[3];//url[0]=entry,url[1]=player,url[2]=ranking
    /// <summary>
    /// Ten scores for each of the four stages, overwritten on each successful fetch.
    /// </summary>
    private readonly int[] rankdata = new int[40];
    //<-----Debug Function----->//
    public void OnClick_Debug()
    {
        // Removes every saved key, including the player id and the best scores. The next ranking
        // visit registers a new player, and every stage reads 99999 on the next title load.
        PlayerPrefs.DeleteAll();
    }
    //<-----QuitApplication----->//
    void ApplicationEnd()
    {
        // Unity also reports the Android back button as Escape. Pressing it opens the quit
        // confirmation.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SystemCtrl.flag_dialog = true;
            UI_Dialog.Application.SetActive(true);
        }
    }
    //<-----ApplicationPause----->//
    void OnApplicationPause(bool pauseStatus)
    {
        // Only resuming is handled. Coming back to the app closes the store dialog and allows
        // input again.
        if (pauseStatus)
        {
        }
        else
        {
            if (UI_Dialog.Store.activeSelf == true)
            {
                SystemCtrl.flag_dialog = false;
                UI_Dialog.Store.SetActive(false);
            }
        }
    }
    ///////////////Black Bar////////////////////////////
    void Black_Bar()
    {
        // UI_Main's size in UI units is compared with the 1080x1920 layout, and the excess on one
        // axis is split into two bars.
        UISIZE = UI_Main.GetComponent<RectTransform>().sizeDelta;

        // When the ratios are equal, no bars are added and BB_SIZE and UI_SCALE keep their current
        // values.
        if (UI_SCALER != SP_SCALER)
        {
            // A lower height/width ratio than 1920/1080 means the screen is wider, so the bars go
            // left and right. Example: UI_Main width 1440 gives BB_SIZE = 180 and barX = 540 + 90
            // = 630. Each panel is 190 wide and centred at ±635, so it spans from the layout edge
            // at 540 out to 730, 10 units past the bar.
            if (UI_SCALER > SP_SCALER)
            {
                BB_SIZE = System.Math.Abs(UISIZE.x - UI_WIDTH) / 2;

                float barX = UI_WIDTH / 2 + BB_SIZE / 2;
                // Instantiate places the panel in world space. SetParent with worldPositionStays
                // false keeps those numbers as the local position inside UI_Main.
                backobj = Instantiate(backpanel, new Vector2(barX+5, 0), Quaternion.identity);
                rt = backobj.GetComponent<RectTransform>();
                rt.transform.SetParent(UI_Main.transform, false);
                rt.sizeDelta = new Vector2(BB_SIZE + 10f, UI_HEIGHT + 10f);

                backobj = Instantiate(backpanel, new Vector2(-barX-5, 0), Quaternion.identity);
                rt = backobj.GetComponent<RectTransform>();
                rt.transform.SetParent(UI_Main.transform, false);
                rt.sizeDelta = new Vector2(BB_SIZE + 10f, UI_HEIGHT + 10f);

                // Height fits exactly in this case, so one UI unit is SP_HEIGHT/1920 pixels.
                UI_SCALE = SP_HEIGHT / UI_HEIGHT;
            }
            else
            {
                // Otherwise the screen is taller than the layout, so the bars go above and below,
                // sized from the extra height in the same way.
                BB_SIZE = System.Math.Abs(UISIZE.y - UI_HEIGHT) / 2;

                float barY = UI_HEIGHT / 2 + BB_SIZE / 2;
                backobj = Instantiate(backpanel, new Vector2(0, barY+5), Quaternion.identity);
                rt = backobj.GetComponent<RectTransform>();
                rt.transform.SetParent(UI_Main.transform, false);
                rt.sizeDelta = new Vector2(UI_WIDTH + 10f, BB_SIZE + 10f);

                backobj = Instantiate(backpanel, new Vector2(0, -barY - 5), Quaternion.identity);
                rt = backobj.GetComponent<RectTransform>();
                rt.transform.SetParent(UI_Main.transform, false);
                rt.sizeDelta = new Vector2(UI_WIDTH + 10f, BB_SIZE + 10f);

                // Width fits exactly in this case.
                UI_SCALE = SP_WIDTH / UI_WIDTH;
            }
        }
    }
}

/*
 * Runs one stage scene. It counts 3-2-1, then plays the waves in WaveGoal: each wave spawns its
 * carrots, the four item pieces and two blocks at random points in the field, and ends once
 * PlayCount reaches the wave's goal. SceneNumber picks what Update does each frame, and the
 * rabbit's velocity is rebuilt each frame from the last accepted flick. After the last wave it
 * shows the times, keeps best times in PlayerPrefs and, 3 seconds later, fades either to the next
 * stage of an all-stages run or to the title. Its static fields outlive scene loads; Start resets
 * PlayCount, SceneNumber and the item flags but leaves StageLevel and flag_allrun as they are.
 */
using UnityEngine;

public class CtrlGame : MonoBehaviour
{
    //-----inspector-----//
    public GameObject PlayerOBJ, SoundOBJ, ScoreOBJ, TimeOBJ, ResultOBJ, MagnetOBJ;
    public GameObject FadeOutGame, FadeOutTitle;
    public GameObject[] ItemOBJ;//index = item ID
    public ITEMEFFECT[] ItemEffect;//0=power,1=magnet,2=boost
    //-----private-----//
    CtrlPlayer ClassPlayer;
    CtrlSound ClassSound;
    CtrlScore ClassScore;
    CtrlTime ClassTime;
    CtrlResult ClassResult;
    //-----public-----//
    public static int StageLevel = 1, PlayCount, SceneNumber, itemid;//SceneNumber 0=count,1=play,3=wave clear,6=result,7=fade out
    public static bool flag_allrun, flag_dummy, flagmagnet;
    /// <summary>
    /// objx, objy, objz, bx, by and itemid are set right before each ItemObject.Create call.
    /// </summary>
    public static float TimeInGame, TimeOutGame, objx, objy, objz, bx, by;
    public static readonly int ITEM_CARROT = 0, ITEM_POWER = 1, ITEM_MAGNET = 2, ITEM_BOOST = 3, ITEM_DUMMY = 4, ITEM_SCATTER = 5, ITEM_BLOCK = 7, ITEM_BLOCK2 = 8;
    public ITEMSTATUS[] ItemStatus = { new ITEMSTATUS(), new ITEMSTATUS(), new ITEMSTATUS { time = 5f }, new ITEMSTATUS { time = 5f } };
    public TIMESTATUS TimeStatus;
    public PLAYERSTATUS PlayerStatus;
    public TOUCHSTATUS TouchStatus;
    //-----game numbers-----//
    public int[] WaveGoal = { 3, 4, 5 };//carrots of each wave
    /// <summary>
    /// The flick velocity is a unit direction times speed times PlayerStatus.speed: 12 units/s
    /// normally, 24 with a PlayerStatus.speed of 2. Items are placed within ±field on each axis,
    /// and scattered carrots get offsets within ±scatter.
    /// </summary>
    public float speed = 12f, scatter = 30f, field = 8f;
    //-----struct-----//
    [System.Serializable]
    public struct ITEMEFFECT
    {
        public GameObject ITEM;
    }
    [System.Serializable]
    public struct ITEMSTATUS
    {
        public float time;
    }
    public struct TIMESTATUS
    {
        public float magnet, boost, wave, result;
    }
    public struct PLAYERSTATUS
    {
        public float speed;
    }
    public struct TOUCHSTATUS
    {
        public Touch touch;
        public float firstX, firstY, moveX, moveY, time_flick;
        public bool flag_flick;
    }
    private int wave, count, total;
    private int[] WaveTime;
    /// <summary>
    /// Reset only when stage 1 starts, so it sums the totals across a run of stages 1 to 3.
    /// </summary>
    private static int TimeAll;//all-stages run: the stages' totals so far
    //<-----Mainly function----->//
    void Start()
    {
        ClassPlayer = PlayerOBJ.GetComponent<CtrlPlayer>();
        ClassSound = SoundOBJ.GetComponent<CtrlSound>();
        ClassScore = ScoreOBJ.GetComponent<CtrlScore>();
        ClassTime = TimeOBJ.GetComponent<CtrlTime>();
        ClassResult = ResultOBJ.GetComponent<CtrlResult>();
        ClassTime.load();
        ClassResult.load();
        // Registers each prefab under its index as its item ID.
        for (int i = 0; i < ItemOBJ.Length; i++)
        {
            if (ItemOBJ[i] != null) { ItemObject.SetObjectitem(ItemOBJ[i], i); }
        }

        if (StageLevel == 1) { ClassSound.Stage1(); TimeAll = 0; }
        else if (StageLevel == 2) { ClassSound.Stage2(); }
        else { ClassSound.Stage3(); }
        ClassSound.Play();
        StartCoroutine(ClassSound.BgmFadeIn(30));

        PlayCount = 0; SceneNumber = 0;
        flag_dummy = false; flagmagnet = false;
        PlayerStatus.speed = 1f;
        WaveTime = new int[WaveGoal.Length];
        ClassTime.TimeView(0);
    }

    void Update()
    {
        // SceneNumber 3 lasts a single frame, in which the next wave spawns and play resumes.
        // SceneNumber 7, or any other value, does nothing while a fade runs.
        if (SceneNumber == 0) { CtrlCount(); }
        else if (SceneNumber == 1) { CtrlTouch(); CtrlPlay(); }
        else if (SceneNumber == 3) { SceneNumber = 1; WaveCreate(); }
        else if (SceneNumber == 6) { CtrlResultView(); }
    }

    //<-----Count 3-2-1 after the fade in----->//
    void CtrlCount()
    {
        // count starts at 0. With TimeInGame at 10, the Count sound plays after 11, 12 and 13 s;
        // Go plays after 14 s and wave 1 starts.
        if (TimeInGame + 1f + count < Time.time)
        {
            count++;
            if (count < 4) { ClassSound.Count(); }
            else { ClassSound.Go(); SceneNumber = 1; WaveCreate(); }
        }
    }

    void CtrlPlay()
    {
        if (TouchStatus.flag_flick == true)
        {
            // After a flick moveX and moveY form a unit vector, so the rabbit keeps moving until
            // the next TapDown clears flag_flick and the velocity becomes zero.
            CtrlPlayer.rb.velocity = new Vector3(TouchStatus.moveX, TouchStatus.moveY, 0f) * (speed * PlayerStatus.speed);
        }
        else
        {
            CtrlPlayer.rb.velocity = Vector3.zero;
        }
        // TimeStatus.magnet and TimeStatus.boost are end times not set in this class; once they
        // pass, the effect is switched off.
        if (flagmagnet == true && TimeStatus.magnet < Time.time)
        {
            flagmagnet = false;
            MagnetOBJ.SetActive(false);
            ItemEffect[1].ITEM.SetActive(false);
        }
        if (PlayerStatus.speed != 1f && TimeStatus.boost < Time.time)
        {
            PlayerStatus.speed = 1f;
            ItemEffect[2].ITEM.SetActive(false);
        }

        // Hundredths of a second since the wave began: 3.456 s gives 345. The display adds the
        // earlier waves' total.
        int time = (int)((Time.time - TimeStatus.wave) * 100);
        ClassTime.TimeView(total + time);
        if (PlayCount >= WaveGoal[wave])
        {
            WaveTime[wave] = time;
            total += time;
            PlayCount = 0;
            CtrlPlayer.rb.mass = 1f;//power lasts to the end of the wave
            ItemEffect[0].ITEM.SetActive(false);
            wave++;
            // StageClear sets SceneNumber to 6 in this same call, so CtrlPlay never reads WaveGoal
            // past its end.
            if (wave < WaveGoal.Length) { ClassSound.Wave(); SceneNumber = 3; }
            else { StageClear(); }
        }
    }

    //<-----Wave----->//
    void WaveCreate()
    {
        // Wave 2, with a goal of 4, spawns 4 carrots, 4 items and 2 blocks, 10 pieces in all.
        TimeStatus.wave = Time.time;
        ClassScore.ScoreView(PlayCount);
        ClassScore.GoalScoreView(WaveGoal[wave]);
        for (int i = 0; i < WaveGoal[wave]; i++) { ItemCreate(ITEM_CARROT); }
        // This loop covers power, magnet, boost and dummy.
        for (int id = ITEM_POWER; id <= ITEM_DUMMY; id++) { ItemCreate(id); }
        ItemCreate(ITEM_BLOCK);
        ItemCreate(ITEM_BLOCK2);
    }

    void ItemCreate(int id)
    {
        itemid = id;
        objx = Random.Range(-field, field);
        objy = Random.Range(-field, field);
        objz = 0f;
        ItemObject.Create(id);
    }

    public void Carrotcreate(int num)
    {
        for (int i = 0; i < num; i++)
        {
            // Each scattered carrot gets its own offset within ±scatter.
            bx = Random.Range(-scatter, scatter);
            by = Random.Range(-scatter, scatter);
            itemid = ITEM_SCATTER;
            ItemObject.Create(ITEM_SCATTER);
        }
        flag_dummy = false;
    }

    //<-----Result----->//
    void StageClear()
    {
        // Set first, so Update stops calling CtrlPlay from the next frame on.
        SceneNumber = 6;
        ClassSound.Clear();
        TimeStatus.result = Time.time;
        ResultOBJ.SetActive(true);
        for (int i = 0; i < WaveTime.Length; i++)
        {
            ClassResult.WaveView(i, WaveTime[i]);
        }
        ClassResult.ResultView(WaveTime.Length, total);
        Record("stage" + StageLevel, total);
        if (flag_allrun == true)
        {
            TimeAll += total;
            if (StageLevel == 3) { Record("stageA", TimeAll); }
        }
        // The ending plays unless more stages of an all-stages run remain.
        if (flag_allrun == false || StageLevel == 3) { ClassSound.Ending(); }
    }

    void Record(string key, int time)
    {
        // A lower time is better. A missing key counts as 99999, so the first clear is saved: with
        // a best of 1234, a time of 1200 replaces it.
        if (time < PlayerPrefs.GetInt(key, 99999))
        {
            PlayerPrefs.SetInt(key, time);
            ClassSound.Record();
        }
    }

    void CtrlResultView()
    {
        if (TimeStatus.result + 3f < Time.time)
        {
            SceneNumber = 7;
            for (int i = 0; i < ItemOBJ.Length; i++)
            {
                if (ItemOBJ[i] != null) { ItemObject.PoolClear(i); }
            }
            TimeOutGame = Time.time;
            if (flag_allrun == true && StageLevel < 3)
            {
                // Raised before the fade, so the next stage's Start sees the new level.
                StageLevel++;
                FadeOutGame.SetActive(true);
            }
            else
            {
                FadeOutTitle.SetActive(true);
            }
        }
    }
    //<-----Touch Control----->//
    void CtrlTouch()
    {
        // The editor reads the mouse; a device reads touches only while exactly one finger is
        // down. Both paths take positions from Input.mousePosition in TapDown and TapMove.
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
        // Clearing the flag stops the rabbit from the next frame on.
        TouchStatus.flag_flick = false;
        TouchStatus.firstX = Input.mousePosition.x;
        TouchStatus.firstY = Input.mousePosition.y;
        TouchStatus.time_flick = Time.time;
    }

    void TapMove()
    {
        TouchStatus.moveX = Input.mousePosition.x - TouchStatus.firstX;
        TouchStatus.moveY = Input.mousePosition.y - TouchStatus.firstY;
    }

    //a flick sets moveX/moveY to its direction
    void TapUp()
    {
        float length = new Vector2(TouchStatus.moveX, TouchStatus.moveY).magnitude;
        // A flick needs a release within 0.25 s and a move longer than 100 px. A move of (300,
        // 400) has length 500 and gives the direction (0.6, 0.8), so at speed 12 the velocity is
        // (7.2, 9.6). Anything slower or shorter zeroes the move, so the rabbit stays still.
        if (TouchStatus.time_flick + 0.25f > Time.time && length > 100.0f)
        {
            TouchStatus.moveX /= length;
            TouchStatus.moveY /= length;
            TouchStatus.flag_flick = true;
            ClassPlayer.RabbitAnimation(TouchStatus.moveX, TouchStatus.moveY);
        }
        else
        {
            TouchStatus.moveX = 0.0f;
            TouchStatus.moveY = 0.0f;
        }
    }
}

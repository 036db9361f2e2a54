// Unity's part for the game's scenes: each builder makes in code the objects, children and inspector
// references that the scene files would hold, with blank sprites named after what they show.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// A button as Unity's Button calls it: the method of the object's name on the scene's script.
public class Button : MonoBehaviour
{
    /// <summary>
    /// The script on which Program.Tap invokes the method named after the button's object.
    /// </summary>
    public MonoBehaviour target;
}

public static class Scenes
{
    /// <summary>
    /// Set by Program.Start before the scenes load; the Title builder copies it into CtrlTitle.
    /// </summary>
    public static string ServerURL;
    /// <summary>
    /// The Title builder sets this to its EventSystem object and Stage sets it to null, so
    /// Program.Tap checks it only on the title screen.
    /// </summary>
    public static GameObject EventSystem;

    public static void Register()
    {
        // Builders are stored by scene name. All three stage names share one builder, so the stage
        // being played is decided by CtrlGame's static StageLevel, not by the scene.
        Engine.Scenes["Title"] = Title;
        Engine.Scenes["Stage1"] = Engine.Scenes["Stage2"] = Engine.Scenes["Stage3"] = Stage;
        // These numbers match the layers the builders give: the rabbit and its magnet area get 8,
        // the power/magnet/boost/dummy items 9, the carrot 10, the blocks 11 and the scattered
        // carrot 12.
        Engine.Layers[8] = "Player"; Engine.Layers[9] = "Item"; Engine.Layers[10] = "Carrot";
        Engine.Layers[11] = "Block"; Engine.Layers[12] = "Dummy";
        // Pieces on layer 12, the scattered carrots, never meet anything on layer 8, which covers
        // both the rabbit and its magnet area.
        Physics.IgnoreLayerCollision(8, 12);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true, string sprite = null)
    {
        var go = new GameObject(name);
        // Passing false keeps the child's local position as it is rather than its world position.
        if (parent != null) { go.transform.SetParent(parent.transform, false); }
        if (sprite != null) { go.AddComponent<Image>().sprite = new Sprite(sprite); }
        go.SetActive(active);
        return go;
    }

    static GameObject Digits(string name, GameObject parent, int count)
    {
        var row = Obj(name, parent);
        // The children are named digit0 to digit(count-1) and each starts at sprite "0", so
        // Digits(..., 5) prints as 00000 in the show command.
        for (int i = 0; i < count; i++) { Obj("digit" + i, row, sprite: "0"); }
        return row;
    }

    static void Buttons(GameObject parent, MonoBehaviour target, params string[] names)
    {
        foreach (var name in names) { Obj(name, parent).AddComponent<Button>().target = target; }
    }

    /// <summary>
    /// Each name is appended to the prefix: Sprites("medal_", "gold") gives a sprite named
    /// medal_gold.
    /// </summary>
    static Sprite[] Sprites(string prefix, params string[] names) => names.Select(n => new Sprite(prefix + n)).ToArray();

    static GameObject Numbers()
    {
        var go = Obj("Numbers");
        // Eleven sprites: index i is digit i for 0 to 9, and index 10 is "-".
        go.AddComponent<CtrlNumber>().NUMBER = Sprites("", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "-");
        return go;
    }

    static GameObject Sound()
    {
        var go = Obj("Sound");
        go.AddComponent<AudioSource>();
        var sound = go.AddComponent<CtrlSound>();
        // Every public AudioClip field of CtrlSound gets a clip named after the field, so a newly
        // added clip field is filled with no change here.
        foreach (var field in typeof(CtrlSound).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sound, new AudioClip(field.Name));
        }
        return go;
    }

    static GameObject Fade<T>(string name, GameObject parent, bool active) where T : MonoBehaviour, new()
    {
        var go = Obj(name, parent, active);
        // It is dynamic so that the fields window, face and faceimage are set by name on any fade
        // type without a shared base class. A type that lacks one of them throws a
        // RuntimeBinderException when the line runs.
        dynamic fade = go.AddComponent<T>();
        fade.window = Obj("Window", go, sprite: "black");
        // FadeInGame gets only the black window, with no face.
        if (typeof(T) != typeof(FadeInGame))
        {
            fade.face = Obj("Face", go, sprite: "face0");
            fade.faceimage = Sprites("face", "0", "1", "2", "3", "4", "5", "6", "7");
        }
        return go;
    }

    static GameObject Dialog(GameObject parent, string name, MonoBehaviour target, params string[] buttons)
    {
        // Dialogs start hidden. The text sprite uses the Japanese name, so "Network" gives
        // dialog_network_ja.
        var dialog = Obj("Dialog" + name, parent, false);
        Obj("Frame", dialog, sprite: "dialog_frame");
        Obj("Text", dialog, sprite: "dialog_" + name.ToLower() + "_ja");
        Buttons(dialog, target, buttons);
        return dialog;
    }

    /// <summary>
    /// Builds the asset set for one language code, for example "ko" gives title_ko, about_ko,
    /// howto_ko_1 to howto_ko_4, and the dialogs in the order application, network, server, store.
    /// </summary>
    static CtrlTitle.languageStatus Language(string l) => new CtrlTitle.languageStatus
    {
        languagename = l,
        titleimage = new Sprite("title_" + l),
        aboutimage = new Sprite("about_" + l),
        howtoimage = Sprites("howto_" + l + "_", "1", "2", "3", "4"),
        dialogimage = Sprites("dialog_", "application_" + l, "network_" + l, "server_" + l, "store_" + l),
    };

    static void Title()
    {
        var numbers = Numbers();
        // Admob comes first: its Start sets the banner's place before CtrlTitle.Start asks for the banner.
        var admob = Obj("AdMob");
        admob.AddComponent<Admob>();
        var title = Obj("Title").AddComponent<CtrlTitle>();
        title.AdMobOBJ = admob;
        title.ServerURL = ServerURL;
        // The canvas scales the 1080x1920 layout to fit, so its size grows along the screen's longer side.
        var main = title.UI_Main = new GameObject("UI_Main", typeof(RectTransform));
        // On a 720x1280 screen the scale is 0.667, giving 1080x1920. On a 1080x2160 screen the
        // scale is 1, giving 1080x2160.
        float scale = System.Math.Min(Screen.width / 1080f, Screen.height / 1920f);
        ((RectTransform)main.transform).sizeDelta = new Vector2(Screen.width / scale, Screen.height / scale);
        // Inactive holder, so the black bar template under it is never shown itself.
        var prefabs = Obj("Prefabs", null, false);
        title.backpanel = new GameObject("BlackBar", typeof(RectTransform));
        title.backpanel.transform.SetParent(prefabs.transform);
        title.backpanel.AddComponent<Image>().sprite = new Sprite("black");

        var top = title.UI_Title = Obj("UI_Title", main);
        Buttons(top, title, "Button_Start", "Button_Ranking");
        Obj("TitleImage", top, sprite: "title_ja");
        Buttons(top, title, "Button_Howto", "Button_About", "OnClick_Debug");

        var level = title.UI_Level = Obj("UI_Level", main);
        var score = level.AddComponent<ScoreStage>();
        // The same Numbers object is given once for each of the four best-time rows.
        score.NumberObject = new[] { numbers, numbers, numbers, numbers };
        score.STAGE1 = Digits("Best1", level, 5);
        score.STAGE2 = Digits("Best2", level, 5);
        score.STAGE3 = Digits("Best3", level, 5);
        score.STAGEALL = Digits("BestAll", level, 5);
        Buttons(level, title, "Button_Stage1", "Button_Stage2", "Button_Stage3", "Button_StageA", "Button_StageBack");

        var about = title.UI_About = Obj("UI_About", main, false);
        Obj("AboutImage", about, sprite: "about_ja");
        Buttons(about, title, "Button_AboutTwitter", "Button_AboutOfficial", "Button_AboutBack");

        var howto = title.UI_Howto = Obj("UI_Howto", main, false);
        Buttons(howto, title, "Button_HowToPlayBack");
        Obj("Page", howto, sprite: "howto_ja_1");
        Buttons(howto, title, "Button_HowToPlayNEXT", "Button_HowToPlayPREV");

        var rankingLevel = Obj("UI_RankingLevel", main, false);
        Buttons(rankingLevel, title, "Button_RankStage1", "Button_RankStage2", "Button_RankStage3", "Button_RankStageA", "Button_RankingSelectBack");
        var data = Obj("UI_RankingData", main);
        var ranking = data.AddComponent<Ranking>();
        ranking.OBJ_number = numbers;
        var banner = Obj("Banner", data, sprite: "banner_stage1");
        ranking.RankingData.MYRANK = Digits("MyRank", data, 4);
        // The Medal leaf has a multi-character sprite name, so the show command prints MyRank as a
        // tree rather than as one number.
        Obj("Medal", ranking.RankingData.MYRANK, sprite: "medal_other");
        ranking.RankingData.MYSCORE = Digits("MyTime", data, 5);
        // Ten rows, Top1 to Top10, each five digits wide.
        ranking.RankingData.RANK = Enumerable.Range(1, 10).Select(i => Digits("Top" + i, data, 5)).ToArray();
        Buttons(data, title, "Button_RankNext", "Button_RankPrev", "Button_RankBack");
        // Buttons makes objects without a sprite, so this button, which has an image, is made with
        // Obj and given its Button by hand.
        var store = Obj("Button_RankStoreLink", data, sprite: "store0");
        store.AddComponent<Button>().target = title;
        title.UI_Ranking = new CtrlTitle.UI_RANKING
        {
            OBJLEVEL = rankingLevel, OBJDATA = data, OBJSTORE = store, imagebanner = banner.GetComponent<Image>(),
            spriterank = Sprites("medal_", "gold", "silver", "bronze", "other"),
            spritebanner = Sprites("banner_", "stage1", "stage2", "stage3", "stageA"),
            spritestore = Sprites("store", "0", "1"),
        };
        // Each dialog button's name must match a CtrlTitle method, because Program.Tap invokes the
        // method of the button's name.
        title.UI_Dialog = new CtrlTitle.UI_DIALOG
        {
            Application = Dialog(main, "Application", title, "Dialog_Appli_Ok", "Dialog_Appli_Cancel"),
            Network = Dialog(main, "Network", title, "Dialog_Network_Ok"),
            Server = Dialog(main, "Server", title, "Dialog_Server_Ok"),
            Store = Dialog(main, "Store", title, "Dialog_Store_Ok", "Dialog_Store_Cancel"),
        };

        title.UI_Fade = Fade<FadeTitleOutGame>("UI_Fade", main, false);
        title.UI_Loading = Obj("UI_Loading", main, false, "loading");
        title.SoundOBJ = Sound();
        // Stored both on the title script and in the static field that Program.Tap reads.
        title.EventSystem = EventSystem = Obj("EventSystem");
        title.language = new[] { Language("ja"), Language("ko") };
        Obj("Background").AddComponent<Background>().RabbitImage = Obj("BackgroundRabbit", main, sprite: "rabbit");
    }

    static Collider Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<Collider>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    // An item piece: a body that stays inside the walls, and a child trigger tagged with what it is.
    static GameObject Item(GameObject prefabs, string name, int layer, string tag, float size = 1f)
    {
        var item = Obj(name, prefabs);
        // The body and its trigger both take the layer, because ignored layer pairs are checked on
        // each collider's own object.
        item.layer = layer;
        item.AddComponent<Rigidbody>();
        Box(item, size, size);
        item.AddComponent<ItemObject>();
        // Blocks pass a null tag, so they get no trigger child and their body box is their only
        // collider.
        if (tag != null)
        {
            var pick = Obj("Pick", item, sprite: name.ToLower());
            pick.tag = tag;
            pick.layer = layer;
            Box(pick, size, size, true);
        }
        return item;
    }

    static void Stage()
    {
        // Cleared so that Program.Tap skips the event-system check during a stage.
        EventSystem = null;
        var numbers = Numbers();
        var game = Obj("Game").AddComponent<CtrlGame>();
        var sound = game.SoundOBJ = Sound();

        var score = game.ScoreOBJ = Obj("Score");
        var ctrlScore = score.AddComponent<CtrlScore>();
        // The count and goal views share the one Numbers object.
        ctrlScore.ScoreObject = ctrlScore.GoalScoreObject = numbers;
        // Makes four leaf children: count0, count1, goal0, goal1. Show prints them in reverse
        // order, goal1 goal0 count1 count0, as one four-digit number.
        for (int i = 0; i < 4; i++) { Obj(i < 2 ? "count" + i : "goal" + (i - 2), score, sprite: "0"); }
        game.TimeOBJ = Digits("Time", null, 3);
        game.TimeOBJ.AddComponent<CtrlTime>().NumberObject = numbers;
        var result = game.ResultOBJ = Obj("Result", null, false);
        var ctrlResult = result.AddComponent<CtrlResult>();
        ctrlResult.NumberWaveObject = ctrlResult.NumberResultObject = numbers;
        // The rows are waves 1 to 3 and then the total, matching CtrlGame's three WaveGoal
        // entries: it calls WaveView(i) for each wave and then ResultView(3, total).
        ctrlResult.TimeObject = new[] { Digits("Wave1", result, 5), Digits("Wave2", result, 5), Digits("Wave3", result, 5), Digits("Total", result, 5) };

        var rabbit = game.PlayerOBJ = Obj("Rabbit", sprite: "rabbit");
        rabbit.tag = "Player";
        rabbit.layer = 8;
        rabbit.AddComponent<Rigidbody>();
        Box(rabbit, 1.5f, 1.5f);
        var player = rabbit.AddComponent<CtrlPlayer>();
        player.GameOBJ = game.gameObject;
        player.SoundOBJ = sound;
        player.ScoreOBJ = score;
        player.AnimeOBJ = rabbit;
        rabbit.AddComponent<Animator>();
        // A hidden 8x8 trigger tagged "Magnet", placed under the rabbit on the rabbit's layer.
        var magnet = game.MagnetOBJ = Obj("MagnetArea", rabbit, false);
        magnet.tag = "Magnet";
        magnet.layer = 8;
        Box(magnet, 8f, 8f, true);
        // The order power, magnet, boost matches the indexes 0, 1 and 2 that CtrlGame uses. Every
        // effect object is named "Effect".
        game.ItemEffect = new[] { "power", "magnet", "boost" }.Select(n => new CtrlGame.ITEMEFFECT { ITEM = Obj("Effect", rabbit, false, "effect_" + n) }).ToArray();
        foreach (var (x, y) in new[] { (-10.5f, 0f), (10.5f, 0f), (0f, -10.5f), (0f, 10.5f) })
        {
            var wall = Obj("Wall");
            wall.tag = "Stage";
            wall.transform.position = new Vector3(x, y, 0);
            Box(wall, x == 0 ? 22 : 1, y == 0 ? 22 : 1);
        }

        var prefabs = Obj("Prefabs", null, false);
        // The slots are indexed by CtrlGame's item IDs. Slots 6 and 9 stay null, and CtrlGame's
        // null checks skip them. Slot 5, the scattered carrot, is a carrot on layer 12.
        game.ItemOBJ = new GameObject[10];
        game.ItemOBJ[0] = Item(prefabs, "Carrot", 10, "ItemCarrot");
        game.ItemOBJ[1] = Item(prefabs, "Power", 9, "ItemPower");
        game.ItemOBJ[2] = Item(prefabs, "Magnet", 9, "ItemMagnet");
        game.ItemOBJ[3] = Item(prefabs, "Boost", 9, "ItemBoost");
        game.ItemOBJ[4] = Item(prefabs, "Dummy", 9, "ItemDummy");
        game.ItemOBJ[5] = Item(prefabs, "Carrot", 12, "ItemCarrot");
        game.ItemOBJ[7] = Item(prefabs, "Block", 11, null, 2f);
        game.ItemOBJ[8] = Item(prefabs, "Block", 11, null, 3f);

        // Only the fade-in starts active. CtrlGame turns on one of the two fade-outs at the end of
        // a stage.
        Fade<FadeInGame>("FadeIn", null, true);
        game.FadeOutGame = Fade<FadeGameOutGame>("FadeOutGame", null, false);
        game.FadeOutTitle = Fade<FadeGameOutTitle>("FadeOutTitle", null, false);
    }
}

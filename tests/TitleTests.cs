/*
 * Drives the title scene's menus with taps, flicks and the back key, and checks what they show or
 * log: the saved bests, the fade into a stage, how-to-play page wrapping, the about links, the
 * quit dialog, the debug reset, the Korean images and the background rabbit's swing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void The_title_starts_with_its_music_banner_black_bars_and_the_saved_bests()
    {
        PlayerPrefs.SetInt("stage2", 1234);
        Start();
        Assert.Contains("bgm: title", Engine.Records);
        Assert.Contains("banner: shown at 20,660", Engine.Records);
        // The shared test screen is taller than 9:16, so two black bars are expected under
        // UI_Main.
        Assert.Equal(2, Engine.Live().Count(g => g.name == "BlackBar(Clone)" && g.transform.parent.gameObject.name == "UI_Main"));
        Do("tap Button_Start");
        // A best shows as five digits with leading zeros, and a missing best shows as five dashes.
        Assert.Equal("01234", Row("Best2"));
        Assert.Equal("-----", Row("Best1"));
        Assert.Equal("-----", Row("BestAll"));
    }

    [Fact]
    public void A_stage_button_fades_to_its_stage_and_the_all_stages_button_sets_the_run()
    {
        Start();
        Do("tap Button_Start", "tap Button_Stage2");
        Assert.Contains("banner: hidden", Engine.Records);
        Assert.StartsWith("face", Sprite("Face"));
        Do("tap Button_StageBack");
        // A tap during the fade does nothing, and the stage button tapped before it still decides
        // the scene.
        Assert.Contains("the buttons are off", Engine.Records);
        Do("wait 1.2");
        // The music volume has reached zero after 1.2 s, and the stage is loaded after 2.4 s.
        Assert.Equal(0f, Find("Sound").GetComponent<AudioSource>().volume);
        Do("wait 1.2");
        Assert.Equal("Stage2", Engine.SceneName);
        Assert.False(CtrlGame.flag_allrun);
        Assert.Contains("bgm: stage2", Engine.Records);

        // Starting again in the same test goes back to the title, and the all-stages button must
        // then open Stage1 with the run flag set.
        Start();
        Do("tap Button_Start", "tap Button_StageA", "wait 2.4");
        Assert.Equal("Stage1", Engine.SceneName);
        Assert.True(CtrlGame.flag_allrun);
    }

    [Fact]
    public void How_to_play_pages_wrap_round_by_buttons_and_by_flicks()
    {
        Start();
        Do("tap Button_Howto");
        Assert.Equal("howto_ja_1", Sprite("Page"));
        Do("tap Button_HowToPlayPREV");
        Assert.Equal("howto_ja_4", Sprite("Page"));
        Do("tap Button_HowToPlayNEXT");
        Assert.Equal("howto_ja_1", Sprite("Page"));
        // A rightward flick goes back a page, wrapping from page 1 to page 4, and a leftward flick
        // goes forward.
        Do("flick 300 0");
        Assert.Equal("howto_ja_4", Sprite("Page"));
        Do("flick -300 0", "flick -300 0");
        Assert.Equal("howto_ja_2", Sprite("Page"));
        Engine.Touch(TouchPhase.Began, new Vector2(0, 0));// a tap that does not move
        Engine.Frame();
        Engine.Touch(TouchPhase.Ended, new Vector2(0, 0));
        Engine.Frame();
        Assert.Equal("howto_ja_2", Sprite("Page"));
        // A flick of 50 is too short to turn the page.
        Do("flick -50 0");
        Assert.Equal("howto_ja_2", Sprite("Page"));
        Do("tap Button_HowToPlayBack");
        Assert.NotNull(Find("UI_Title"));
        Assert.Null(Find("UI_Howto"));
    }

    [Fact]
    public void About_opens_both_links_and_goes_back()
    {
        Start();
        Do("tap Button_About", "tap Button_AboutTwitter", "tap Button_AboutOfficial", "tap Button_AboutBack");
        Assert.Equal(2, Engine.Records.Count(r => r.StartsWith("url opened: http")));
        Assert.NotNull(Find("UI_Title"));
        Assert.Null(Find("UI_About"));
    }

    [Fact]
    public void The_back_key_asks_before_quitting()
    {
        Start();
        Do("escape");
        Assert.NotNull(Find("DialogApplication"));
        Do("tap Dialog_Appli_Cancel");
        Assert.Null(Find("DialogApplication"));
        Assert.DoesNotContain("application quit", Engine.Records);
        Do("escape", "tap Dialog_Appli_Ok");
        Assert.Contains("application quit", Engine.Records);
    }

    [Fact]
    public void The_debug_button_clears_the_saved_bests()
    {
        PlayerPrefs.SetInt("stage1", 500);
        Start();
        Do("tap OnClick_Debug");
        // Starting again reads the bests afresh, so the cleared best shows as dashes.
        Start();
        Do("tap Button_Start");
        Assert.Equal("-----", Row("Best1"));
    }

    [Fact]
    public void Korean_phones_get_the_korean_images()
    {
        Start("--korean");
        Assert.Equal("title_ko", Sprite("TitleImage"));
        Do("tap Button_Howto");
        Assert.Equal("howto_ko_1", Sprite("Page"));
        Do("tap Button_HowToPlayBack", "tap Button_About");
        Assert.Equal("about_ko", Sprite("AboutImage"));
        Do("escape");
        Assert.Equal("dialog_application_ko", Find("DialogApplication").transform.GetChild(1).gameObject.GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void The_background_rabbit_turns_at_45_either_side()
    {
        Start();
        // 200 samples taken 0.04 s apart cover 8 seconds of the rabbit's swing.
        var heights = Enumerable.Range(0, 200).Select(i => { Do("wait 0.04"); return Find("BackgroundRabbit").transform.position.y; }).ToList();
        // 1170 is half of the test screen's height of 2340, and the rabbit goes 45 above and below
        // it and no further.
        Assert.Equal(1170f + 45f, heights.Max());
        Assert.Equal(1170f - 45f, heights.Min());
    }
}

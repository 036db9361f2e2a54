/*
 * Checks the ranking screens against the server at Scenes.ServerURL: the rank and top times shown
 * for stage 1 after other players post, the banner's wrap by button and by flick, the store link,
 * the offline and failed-server dialogs, and that the player id is asked for once and then kept in
 * PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class RankingTests : GameTest
{
    /// <summary>
    /// Posts a stage 1 time straight to player_data.php under an id the test picks, with no time
    /// for the other modes, as another player's phone would.
    /// </summary>
    static void OtherPlayer(string id, int stage1)
    {
        var fields = new Dictionary<string, string> { ["id"] = id, ["stage1"] = stage1.ToString(), ["stage2"] = "99999", ["stage3"] = "99999", ["stageA"] = "99999" };
        new HttpClient().PostAsync(Scenes.ServerURL + "player_data.php", new FormUrlEncodedContent(fields)).Result.EnsureSuccessStatusCode();
    }

    [Fact]
    public void The_ranking_shows_my_rank_and_the_top_ten_of_each_mode()
    {
        PlayerPrefs.SetInt("stage1", 1500);
        Start();
        OtherPlayer("a", 1200);
        OtherPlayer("b", 1800);
        Do("tap Button_Ranking", "wait 0.2");
        Assert.NotNull(Find("UI_RankingLevel"));
        Do("tap Button_RankStage1");
        // Of the other posted times only 1200 is lower than 1500, so the rank is 2; the row also
        // holds a medal sprite, which is cut out so that only the digits are compared.
        Assert.Equal("2", Row("MyRank").Replace("medal_silver", ""));
        Assert.Equal("1500", Row("MyTime"));
        Assert.Equal("1200", Row("Top1"));
        Assert.Equal("1500", Row("Top2"));
        Assert.Equal("1800", Row("Top3"));
        // Only three times exist, so the fourth of the ten places holds no time and shows dashes.
        Assert.Equal("-----", Row("Top4"));
        Do("tap Button_RankPrev");
        Assert.Equal("banner_stageA", Sprite("Banner"));
        Do("flick -300 0");
        Assert.Equal("banner_stage1", Sprite("Banner"));
        Do("tap Button_RankStoreLink", "tap Dialog_Store_Ok", "pause", "resume");
        Assert.Contains(Engine.Records, r => r.StartsWith("url opened: https://play.google.com/"));
        Assert.Null(Find("DialogStore"));
        Do("tap Button_RankBack", "tap Button_RankingSelectBack");
        Assert.NotNull(Find("UI_Title"));
    }

    [Fact]
    public void Offline_the_network_dialog_shows()
    {
        Start("--offline");
        Do("tap Button_Ranking");
        Assert.NotNull(Find("DialogNetwork"));
        Do("tap Dialog_Network_Ok");
        Assert.Null(Find("DialogNetwork"));
    }

    [Fact]
    public void A_server_that_does_not_answer_shows_the_server_dialog()
    {
        Start("--server", "http://127.0.0.1:9/03_space/");
        Do("tap Button_Ranking", "wait 0.2");
        Assert.NotNull(Find("DialogServer"));
        Assert.Null(Find("UI_RankingLevel"));
        Do("tap Dialog_Server_Ok");
        Assert.Null(Find("DialogServer"));
        Assert.Null(Find("UI_Loading"));
    }

    [Fact]
    public void A_second_visit_uses_the_kept_id()
    {
        Start();
        Do("tap Button_Ranking", "wait 0.2");
        var id = PlayerPrefs.GetString("id", "");
        Engine.Load("Title");
        Do("wait 0.1", "tap Button_Ranking", "wait 0.2");
        Assert.NotNull(Find("UI_RankingLevel"));
        Assert.Single(Engine.Records, r => r.StartsWith("saved id"));
        Assert.Equal(id, PlayerPrefs.GetString("id", ""));
    }
}

/*
 * Plays stages through the engine and checks their rules: a run by flicks saving its best, a
 * cleared wave reusing its pieces and ending the power item, magnet and boost timing, the dummy
 * scattering carrots, the all-stages run summing its stages, and a slower time leaving the best
 * alone. Three tests start in stage 1 once its first wave is live and move the rabbit straight
 * onto a piece instead of flicking.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : GameTest
{
    static CtrlGame Game => Find("Game").GetComponent<CtrlGame>();
    /// <summary>
    /// Pieces are clones, so their names carry the (Clone) suffix that Instantiate adds.
    /// </summary>
    static GameObject Piece(string name) => Engine.Live().First(g => g.name == name + "(Clone)");

    static void StartFirstWave()
    {
        Start();
        LoadStage(1);
        Do("wait 4.5");
    }

    static void TouchPiece(string name)
    {
        // Placing the rabbit on the piece and letting frames pass stands in for steering it there.
        Find("Rabbit").transform.position = Piece(name).transform.position;
        Do("wait 0.1");
    }

    [Fact]
    public void A_stage_played_by_flicks_saves_its_best_and_the_level_select_shows_it()
    {
        Start();
        Do("tap Button_Start", "tap Button_Stage1", "wait 2.5");
        Assert.Equal("Stage1", Engine.SceneName);
        PlayUntil(() => Find("Result") != null);
        int best = PlayerPrefs.GetInt("stage1", 99999);
        Assert.True(best < 99999);
        Assert.Equal(best, int.Parse(Row("Total")));
        Assert.Contains("sound: record", Engine.Records);
        Do("wait 6", "tap Button_Start");
        Assert.Equal("Title", Engine.SceneName);
        Assert.Equal(best, int.Parse(Row("Best1")));
    }

    [Fact]
    public void A_cleared_wave_sends_its_pieces_back_to_the_pool_and_ends_the_power()
    {
        StartFirstWave();
        var pieces = Engine.Live().Where(g => g.GetComponent<ItemObject>() != null).ToList();
        Assert.Equal(9, pieces.Count);
        TouchPiece("Power");
        Assert.Equal(2f, CtrlPlayer.rb.mass);
        // These are the pieces still live after Power is taken; each must come back in the next
        // wave as the same object, not as a new one.
        var pooled = pieces.Where(g => g.activeInHierarchy).ToList();
        CtrlGame.PlayCount = 3;
        Do("wait 0.1");
        var next = Engine.Live().Where(g => g.GetComponent<ItemObject>() != null).ToList();
        Assert.Equal(10, next.Count);
        Assert.All(pooled, g => Assert.Contains(g, next));
        Assert.Contains("sound: wave", Engine.Records);
        Assert.Equal("0400", Row("Score"));
        Assert.Equal(1f, CtrlPlayer.rb.mass);
        Assert.Null(Find("Effect"));
    }

    [Fact]
    public void Magnet_and_boost_end_at_their_time()
    {
        StartFirstWave();
        TouchPiece("Magnet");
        TouchPiece("Boost");
        Assert.True(CtrlGame.flagmagnet);
        Assert.NotNull(Find("MagnetArea"));
        Assert.Equal(1.5f, Game.PlayerStatus.speed);
        Do("wait 4.5");
        Assert.Equal(1.5f, Game.PlayerStatus.speed);
        Do("wait 0.6");
        Assert.False(CtrlGame.flagmagnet);
        Assert.Null(Find("MagnetArea"));
        Assert.Equal(1f, Game.PlayerStatus.speed);
        Assert.Null(Find("Effect"));
    }

    [Fact]
    public void A_dummy_scatters_the_lost_carrots_from_the_rabbit()
    {
        StartFirstWave();
        CtrlGame.PlayCount = 2;
        TouchPiece("Dummy");
        var scattered = Engine.Live().Where(g => g.layer == 12 && g.GetComponent<ItemObject>() != null).ToList();
        // With PlayCount at 2 before the touch, the scattered count equals 2 minus what is left,
        // so the dummy must lower PlayCount and drop each lost carrot as a layer 12 piece.
        Assert.Equal(2 - CtrlGame.PlayCount, scattered.Count);
        Assert.NotEmpty(scattered);
        Do("wait 1");
        // A second later the scattered carrots are back on layer 10, the layer that PlayUntil
        // steers toward.
        Assert.All(scattered, g => Assert.Equal(10, g.layer));
    }

    [Fact]
    public void The_all_stages_run_chains_the_stages_and_saves_their_sum()
    {
        Start();
        Do("tap Button_Start", "tap Button_StageA", "wait 2.5");
        int sum = 0;
        foreach (var stage in new[] { "Stage1", "Stage2", "Stage3" })
        {
            Assert.Equal(stage, Engine.SceneName);
            PlayUntil(() => Find("Result") != null);
            sum += int.Parse(Row("Total"));
            PlayUntil(() => Engine.SceneName != stage);
        }
        Assert.Equal("Title", Engine.SceneName);
        Assert.Equal(sum, PlayerPrefs.GetInt("stageA", 99999));
    }

    [Fact]
    public void A_slower_time_keeps_the_best()
    {
        Start();
        // A best of one hundredth of a second cannot be beaten, so the run must leave it as it is.
        PlayerPrefs.SetInt("stage2", 1);
        LoadStage(2);
        PlayUntil(() => Find("Result") != null);
        Assert.Equal(1, PlayerPrefs.GetInt("stage2", 99999));
        Assert.DoesNotContain("sound: record", Engine.Records);
    }
}

/*
 * Checks the game's jobs end to end. Each test types commands through Program.Execute, then
 * asserts on the returned screen text or reads state directly through Cell, StaticUserData,
 * PlayerPrefs and scene fields. GameTest gives every test a fresh PlayerPrefs file and a scene
 * rebuilt with random seed 7. Restart saves and rebuilds mid-test to check what outlives a
 * restart. StaticUserData and EngineStandIn are static, which is why the assembly runs tests one
 * at a time. Most board tests set cells with FillBut and pieces with Offer before dragging, so
 * results don't hang on generated pieces.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Enums;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// One test a job of the game, played through the start program's scene and commands.
public class JobTests : GameTest
{
    [Fact]
    public void StartShowsSavedBestScoreRotationsAndSound()
    {
        PlayerPrefs.SetInt("BestScore_0", 12);
        PlayerPrefs.SetInt("BestScore_1", 30);
        PlayerPrefs.SetInt("Rotations", 5);
        PlayerPrefs.SetFloat("AudioVolume", 0f);
        // Restart saves the values set above and rebuilds, so the new scene reads them at start.
        // The menu shows 30, the BestScore_1 value, not the 12 under BestScore_0.
        Restart();

        Assert.Equal("BEST SCORE: 30", scene.core.mn_best_score_txt.text);
        Assert.Equal(5, StaticUserData.rotation);
        Assert.Equal("sound_off", scene.soundButton.spr.sprite.name);
    }

    [Fact]
    public void ModePanelOpensAndBackClosesIt()
    {
        Assert.Contains("panels: Menu, ModeGame", Run("play"));
        // Back here only closes ModeGame. It quits only when Menu is alone, as
        // BackInMenuLeavesTheApp shows.
        string screen = Run("back");
        Assert.Contains("panels: Menu\n", screen);
        Assert.DoesNotContain("quit", screen);
    }

    [Fact]
    public void BarkBeetleStartsWithStonesShadowsPiecesAndBanner()
    {
        Run("play");
        string screen = Run("barkbeetle");

        Assert.Contains("panels: Play", screen);
        Assert.Contains("ad: banner shown", screen);
        int stones = 0;
        bool shadow = false;
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 14; y++)
            {
                if (Cell(x, y).isLock) stones++;
                shadow |= Cell(x, y).GetComponent<ShadowNode>().top_center.enabled;
            }
        }
        // Stones are checked as a count within a range over the 140 cells, not an exact number.
        Assert.InRange(stones, 20, 80);
        Assert.True(shadow);
        Assert.All(scene.groups, g => Assert.NotEqual(FigureForm.NONE, g.current));

        // A new map over the old nodes starts with no busy cells.
        scene.generator.GenerateMap(ModeGame.CLASSIC);
        // Index i covers the 10 by 14 board as x = i % 10, y = i / 10, so 23 is cell 3, 2.
        Assert.DoesNotContain(Enumerable.Range(0, 140), i => Cell(i % 10, i / 10).isBusy || Cell(i % 10, i / 10).isLock);
    }

    [Fact]
    public void SavedGameComesBackAfterRestart()
    {
        Run("play");
        Run("classic");
        // Splitting at "tray" keeps the panels, mode line and board, and drops the tray and log
        // lines.
        string board = Run("put L 0 0").Split("tray")[0];
        Run("menu");
        Run("play");
        // A bark beetle game in between must leave the classic board as it was, which the next
        // assertion checks.
        Run("barkbeetle");
        Run("menu");
        Run("play");
        Assert.Equal(board, Run("classic").Split("tray")[0]);
        Assert.Equal(2, scene.generator.count_figure_candidate);
        Assert.Equal(FigureForm.NONE, scene.groups[0].current);

        Run("menu");
        // After leaving play, the classic reserve starts with "0^" while the left slot is empty.
        Assert.StartsWith("0^", SaveManager.GetInstance().SM_getFigureReserv(ModeGame.CLASSIC));
        // Restart saves PlayerPrefs and builds a new scene, so the board must come back from saved
        // data alone.
        Restart();
        Run("play");
        Assert.Equal(board, Run("classic").Split("tray")[0]);
        Assert.Equal(FigureForm.NONE, scene.groups[0].current);
    }

    [Fact]
    public void PlacedPieceScoresAndRefusedSpotSendsItBack()
    {
        Run("play");
        Run("classic");
        Offer(FigureForm.CUBE_2x2, FigureForm.DOT, FigureForm.DOT);
        // The 2x2 cube anchored at 8, 0 covers cells 8 to 9 by 0 to 1 and scores one point a cell,
        // 4 in all.
        Run("put L 8 0");
        Assert.Equal(4, StaticUserData.score);
        Assert.True(Cell(9, 1).isBusy && Cell(8, 0).isBusy);
        Assert.Equal(FigureForm.NONE, scene.groups[0].current);

        // Cell 9, 0 is taken, so the dot is refused. The score stays 4 and the piece returns to
        // its slot's rest position.
        Run("put B 9 0");
        Assert.Equal(4, StaticUserData.score);
        Assert.Equal(FigureForm.DOT, scene.groups[1].current);
        Assert.Equal(scene.groups[1].initPosition, scene.groups[1].transform.position);
        // The free top-left corner takes the dot for one more point.
        Run("put B 0 13");
        Assert.Equal(5, StaticUserData.score);
    }

    [Fact]
    public void FullRowClearsBreaksStoneAndLeavesLampThatAPieceSetsOff()
    {
        Run("play");
        Run("classic");
        // Row 0 is full except for 0, 0. Every other row is emptied next, so only row 0 can
        // complete.
        FillBut((0, 0), (0, 1), (1, 1), (2, 1), (3, 1), (4, 1), (5, 1), (6, 1), (7, 1), (8, 1), (9, 1));
        for (int y = 2; y < 14; y++) for (int x = 0; x < 10; x++) { Cell(x, y).isBusy = false; Cell(x, y).ChangeColor(ColorNode.NONE); }
        Cell(5, 0).isLock = true;
        Cell(5, 0).ChangeColor(ColorNode.GREY);
        Offer(FigureForm.DOT, FigureForm.DOT, FigureForm.DOT);

        // The dot scores 1 and the full row 10, giving 11.
        string screen = Run("put L 0 0");
        Assert.Contains("popup: +10", screen);
        Assert.Contains("sound: line_explosion", screen);
        Assert.Equal(11, StaticUserData.score);
        Assert.All(Enumerable.Range(0, 10), x => Assert.False(Cell(x, 0).isBusy));
        Assert.True(Cell(5, 0).isLampBonus);
        Assert.Contains("sound: show_lamp", screen);
        // The lamp sits where the stone was, in the bottom row as the board prints it.
        Assert.Contains(" 0 . . . . . * . . . . ", screen);

        // A dot dropped on the lamp sets it off, clearing the flag and removing the LampBonus
        // copy.
        Run("put B 5 0");
        Assert.False(Cell(5, 0).isLampBonus);
        Assert.DoesNotContain(EngineStandIn.Objects(), go => go.name == "LampBonus(Clone)");
    }

    [Fact]
    public void RotateTurnsAllPiecesAndSpendsOne()
    {
        StaticUserData.rotation = 2;
        Run("play");
        Run("classic");
        Offer(FigureForm.LINE_2_VERTICAL, FigureForm.ANGLE_3_TOP, FigureForm.CUBE_2x2);

        string screen = Run("rotate");
        // All three pieces turn: the vertical line becomes horizontal, ANGLE_3_TOP becomes
        // ANGLE_3_RIGHT, and the cube is unchanged. One rotation is spent and saved.
        Assert.Contains("tray: L LINE_2_HORISONTAL   B ANGLE_3_RIGHT   R CUBE_2x2", screen);
        Assert.Contains("rotations: 1", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("Rotations"));
    }

    // Fills the board but (0, 4), (0, 5), (2, 4), (2, 5) and puts a dot on (2, 4), with the other
    // piece left in the tray; no line is completed.
    string PutDotLeavingFourCells(FigureForm other)
    {
        // With the dot on 2, 4, the free cells are 0, 4 and 0, 5 in a column plus 2, 5 alone. A
        // horizontal two-cell line then fits only after a turn, and a 2x2 cube never fits.
        FillBut((0, 4), (0, 5), (2, 4), (2, 5));
        Offer(FigureForm.DOT, other, FigureForm.NONE);
        return Run("put L 2 4");
    }

    [Fact]
    public void OnlyATurnWouldHelpWithNoneLeftOpensRotationsPanel()
    {
        Run("play");
        Run("classic");
        // Fresh prefs give no rotations, so the rotations panel opens. The board is saved at that
        // point as MapReserv_0: the 140 colour values joined by ^ in index order.
        Assert.Contains("panels: Play, Rotation", PutDotLeavingFourCells(FigureForm.LINE_2_HORISONTAL));
        Assert.Equal(string.Join("^", Enumerable.Range(0, 140).Select(i => (int)Cell(i % 10, i / 10).colorNode)), PlayerPrefs.GetString("MapReserv_0"));

        // The rewarded ad in the store opened from the panel brings the panel back.
        Run("store");
        // The ad watched from the store closes the store and leaves the rotations panel over Play.
        Assert.Contains("panels: Play, Rotation\n", Run("ad"));

        // Unlimited rotations never run out.
        Run("close");
        // With -1, no panel appears even though the line still needs a turn.
        StaticUserData.rotation = -1;
        Assert.Contains("panels: Play\n", PutDotLeavingFourCells(FigureForm.LINE_2_HORISONTAL));
    }

    [Fact]
    public void GameOverThenRetryStartsAfreshAndMenuLeavesPlay()
    {
        Run("play");
        Run("classic");
        // The 2x2 cube fits nowhere even when turned, so the game ends.
        string screen = PutDotLeavingFourCells(FigureForm.CUBE_2x2);
        Assert.Contains("panels: Play, GameOver", screen);
        Assert.Contains("sound: gameover", screen);
        Assert.Contains("panels: Play\n", Run("retry"));
        Assert.DoesNotContain(Enumerable.Range(0, 140), i => Cell(i % 10, i / 10).isBusy);
        Assert.Equal(0, StaticUserData.score);

        PutDotLeavingFourCells(FigureForm.CUBE_2x2);
        Assert.Contains("panels: Menu\n", Run("menu"));

        // The next game takes drags again.
        Run("play");
        Run("barkbeetle");
        Offer(FigureForm.DOT, FigureForm.NONE, FigureForm.NONE);
        // Cell 3, 3 is freed first so the bark beetle map cannot block the dot.
        Cell(3, 3).isBusy = false;
        Cell(3, 3).isLock = false;
        Run("put L 3 3");
        Assert.Equal(FigureForm.NONE, scene.groups[0].current);
    }

    [Fact]
    public void StoreOpensClosesAndAPaidPackAddsRotations()
    {
        Run("store");
        // Opening the store hides the menu's first button, play, and shows the ghost removead
        // element. Closing brings play back.
        Assert.False(scene.core.Menu_panel.listButtons[0].activeSelf);
        Assert.True(scene.core.Store_panel.listGhostElements[0].activeSelf);
        Run("close");
        Assert.True(scene.core.Menu_panel.listButtons[0].activeSelf);

        Run("store");
        // Without approval the purchase fails with PaymentDeclined and adds nothing.
        Assert.Contains("failed, PaymentDeclined", Run("buy 10"));
        Assert.Equal(0, StaticUserData.rotation);

        StandInStore.testApprovesPurchases = true;
        Run("store");
        // An approved purchase closes the store back to Menu and adds the pack's 10 rotations.
        Assert.Contains("panels: Menu\n", Run("buy 10"));
        Assert.Equal(10, StaticUserData.rotation);
        Run("store");
        Run("buy -1");
        Assert.Equal(-1, PlayerPrefs.GetInt("Rotations"));
        // An unknown product id leaves the unlimited state alone, and so does buying 10 while
        // unlimited.
        scene.core.StoreBuySuccess("unknown");
        Assert.Equal(-1, StaticUserData.rotation);
        Run("store");
        Run("buy 10");
        Assert.Equal(-1, StaticUserData.rotation);
    }

    [Fact]
    public void RemovedAdsShowNoBannerOrInterstitial()
    {
        StandInStore.testApprovesPurchases = true;
        // The approved remove-ads purchase must outlast a restart: afterwards neither the banner
        // nor the interstitial appears.
        Run("removead");
        Restart();
        Run("play");

        Assert.DoesNotContain("ad: banner shown", Run("classic"));
        Assert.DoesNotContain("ad: interstitial shown", Run("menu"));
    }

    [Fact]
    public void RewardedAdGivesTwoSavedRotations()
    {
        Run("store");
        // The rewarded ad gives two rotations and returns to Menu with play visible, and the count
        // survives Restart.
        Assert.Contains("panels: Menu\n", Run("ad"));
        Assert.True(scene.core.Menu_panel.listButtons[0].activeSelf);
        Assert.Equal(2, StaticUserData.rotation);
        Restart();
        Assert.Equal(2, StaticUserData.rotation);

        // With unlimited rotations, the ad keeps -1 instead of adding two.
        StaticUserData.rotation = -1;
        Run("store");
        Run("ad");
        Assert.Equal(-1, PlayerPrefs.GetInt("Rotations"));
    }

    [Fact]
    public void LeavingPlayShowsInterstitialThenMenuWithoutBanner()
    {
        Run("play");
        Run("classic");
        // Leaving a game shows an interstitial, hides the banner and reopens Menu.
        string screen = Run("menu");
        Assert.Contains("ad: interstitial shown", screen);
        Assert.Contains("ad: banner hidden", screen);
        Assert.True(scene.core.Menu_panel.gameObject.activeSelf);
    }

    [Fact]
    public void SoundSwitchIsKeptAcrossStarts()
    {
        // One press mutes the listener, and the off state is saved for the next start. Calling
        // Switch directly persists it too.
        Run("sound");
        Assert.Equal(0f, AudioListener.volume);
        Restart();
        Assert.Equal("sound_off", scene.soundButton.spr.sprite.name);
        Run("sound");
        Assert.Equal("sound_on", scene.soundButton.spr.sprite.name);

        scene.soundButton.Switch();
        Restart();
        Assert.Equal("sound_off", scene.soundButton.spr.sprite.name);
    }

    [Fact]
    public void RateMoreGamesAndShareInTheDevicesLanguage()
    {
        // Like opens the market page for Application.identifier, and more opens a publisher
        // search.
        Assert.Contains("open url: market://details?id=" + Application.identifier, Run("like"));
        Assert.Contains("open url: market://search?q=pub:", Run("more"));
        CultureInfo ui = CultureInfo.CurrentUICulture;
        // The share title follows the current UI culture. The culture is restored in finally so a
        // failing share cannot leave later tests in Russian.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        try
        {
            Run("share");
        }
        finally
        {
            CultureInfo.CurrentUICulture = ui;
        }
        Assert.Equal("Мой рекорд", ShareSheet.title);
        Run("share");
        Assert.Equal("My best score", ShareSheet.title);

        Run("play");
        Run("classic");
        Offer(FigureForm.CUBE_2x2, FigureForm.DOT, FigureForm.DOT);
        Run("put L 8 0");
        Run("menu");
        Run("share");
        // After scoring 4 in classic, the share message ends with that best score.
        Assert.EndsWith(" 4", ShareSheet.message);
    }

    [Fact]
    public void BackInMenuLeavesTheApp()
    {
        TextReader stdin = System.Console.In;
        TextWriter stdout = System.Console.Out;
        StringWriter output = new StringWriter();
        // Back on a lone Menu quits, so Main stops before reading "play". The quit log line is
        // printed indented by Program.Screen, and the console is restored in finally.
        System.Console.SetIn(new StringReader("back\nplay\n"));
        System.Console.SetOut(output);
        try
        {
            Program.Main(new string[0]);
        }
        finally
        {
            System.Console.SetIn(stdin);
            System.Console.SetOut(stdout);
        }
        Assert.Contains("  quit", output.ToString());
        Assert.DoesNotContain("> play", output.ToString());
    }

    [Fact]
    public void ButtonPressShrinksItAndEffectsRemoveThemselves()
    {
        ButtonSize button = scene.buttons[0].Key.GetComponent<ButtonSize>();
        // ButtonSize shrinks to minSize on pointer down and returns to scale 1 on pointer up; a
        // null event is enough.
        button.OnPointerDown(null);
        Assert.Equal(button.minSize, button.transform.localScale.x);
        button.OnPointerUp(null);
        Assert.Equal(1f, button.transform.localScale.x);

        // A copy of an effect template is listed at once and removes itself within one second of
        // waiting.
        GameObject fx = Object.Instantiate(scene.generator.effect_wall_expl, Vector3.zero, Quaternion.identity);
        Assert.Contains(fx, EngineStandIn.Objects());
        EngineStandIn.Wait(1f);
        Assert.DoesNotContain(fx, EngineStandIn.Objects());
    }
}

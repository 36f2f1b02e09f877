// One short test a job of ../shared/jobs.md, through play/'s scenes and the real scripts, then the
// rules they rest on. They share the engine's static state, so they run one at a time.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        GameManager.Instance.character = 1;
        GameManager.Instance.sound = 1;
        GameManager.Instance.vibration = 1;
        Gameplay.score = 0;
        UnityEngine.Random.InitState(1);
        Console.SetOut(output);
    }

    /// <summary>
    /// Passes each command to Play.Run in the order given, so Do("wait 2.5", "click play") finishes
    /// the wait before it clicks.
    /// </summary>
    static void Do(params string[] commands) => Array.ForEach(commands, Play.Run);

    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Waits 2.5 seconds because the menu shows settings only after more than 2 seconds (see the
    /// first test), then clicks play to load the round.
    /// </summary>
    static void StartRound()
    {
        Play.Start();
        Do("wait 2.5", "click play");
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    static void Until(Func<bool> condition, float seconds)
    {
        // The frame budget is seconds divided by the frame time, so if a frame lasted 0.02 s, 10
        // seconds would allow 500 frames. The condition is checked before each frame, so a
        // condition that already holds runs no frame at all.
        for (int i = 0; i < seconds / Time.deltaTime && !condition(); i++) Engine.Frame();
    }

    /// <summary>Waits for an object of this name or tag.</summary>
    static GameObject WaitFor(string name)
    {
        // Matching name or tag lets "enemy" find any bomb by its tag and "advancebullet(Clone)"
        // find a bullet by its name. The lookup is a lambda so it can be run again after waiting,
        // because the object may only appear during the frames.
        Func<GameObject> find = () => Engine.Objects.FirstOrDefault(o => o.name == name || o.tag == name);
        Until(() => find() != null, 10);
        // Returns null if nothing appeared within 10 seconds, so a caller that uses the result
        // fails at that point.
        return find();
    }

    /// <summary>
    /// Projects a world x on the y = 0 line to a screen x through the main camera and sends it as a
    /// drag command. The invariant culture keeps a dot as the decimal separator whatever the
    /// machine's locale is.
    /// </summary>
    static void DragTo(float x) =>
        Do("drag " + Camera.main.WorldToScreenPoint(new Vector3(x, 0, 0)).x.ToString(CultureInfo.InvariantCulture));

    /// <summary>
    /// These helpers assume the named object exists, so a missing object throws instead of giving a
    /// default value.
    /// </summary>
    static string TextOf(string name) => Find(name).GetComponent<Text>().text;

    static string SpriteOf(string name) => Find(name).GetComponent<Image>().sprite.name;

    static bool Enabled(string name) => Find(name).GetComponent<Button>().enabled;

    static bool Playing(string name) => Find(name).GetComponent<AudioSource>().isPlaying;

    /// <summary>Plays as a player would: keeps the gun under the lowest bomb (or gift) still above
    /// the player, until done.</summary>
    static void Aim(Func<bool> done, string tag = "enemy")
    {
        // The 2000-step cap ends the loop even if done never becomes true. Each step either drags
        // toward a target or runs one frame.
        for (int i = 0; i < 2000 && !done(); i++)
        {
            var player = Find("player").transform.position;
            // Only objects more than 0.5 above the player count, so bombs that have already passed
            // the gun are ignored. The lowest remaining one is the next to arrive. When tag is
            // "gift", gifts are targeted as well as bombs.
            var target = Engine.Objects.Where(o => (o.tag == "enemy" || o.tag == tag) && o.transform.position.y > player.y + 0.5f)
                .OrderBy(o => o.transform.position.y).FirstOrDefault();
            // Drags only when the gun is more than 0.01 off the target's x, which avoids repeating
            // drags to the same spot.
            if (target != null && Math.Abs(target.transform.position.x - player.x) > 0.01f) DragTo(target.transform.position.x);
            else Engine.Frame();
        }
    }

    /// <summary>Moves the player so that the next bomb passes beside the gun's line of fire but on the player.</summary>
    static void LetABombHitThePlayer()
    {
        // Puts the player 0.6 toward the centre from the bomb's x: a bomb at 1.2 puts the player
        // at 0.6, and one at -1.0 puts it at -0.4. The bullets then miss the bomb while the bomb
        // can still land on the player.
        var x = WaitFor("enemy").transform.position.x;
        DragTo(x > 0 ? x - 0.6f : x + 0.6f);
        Until(() => Find("gameover") != null, 3);
    }

    [Fact]
    public void MenuOpensWithBestScoreAndUnlockedCards()
    {
        PlayerPrefs.SetInt("highscore", 150);
        PlayerPrefs.SetInt("unlock", 2);
        Play.Start();
        Do("wait 2");
        Assert.NotNull(Find("play"));
        // Play is already shown after 2 seconds, but settings only appears after another half
        // second.
        Assert.Null(Find("settings"));
        Do("wait 0.5");
        Assert.NotNull(Find("settings"));
        Assert.Equal(30, Find("Title").transform.position.y);
        Assert.Equal("Best :150", TextOf("highscoremain"));
        Do("click characters");
        Assert.Equal("Best :150", TextOf("highscore"));
        // With a saved unlock count of 2, cards 2 and 3 show as unlocked while cards 1 and 4 stay
        // locked. Range(1, 4) checks unlock1 through unlock4.
        Assert.Equal(new[] { "locked", "unlocked", "unlocked", "locked" }, Enumerable.Range(1, 4).Select(n => SpriteOf("unlock" + n)));
    }

    [Fact]
    public void CarouselSlidesToEachCharacterAndStopsAtBothEnds()
    {
        Play.Start();
        Do("wait 2.5", "click characters", "click next", "wait 1");
        Assert.Equal(5.482202f, Find("char2").transform.position.x);
        Assert.Equal(-100, Find("char1").transform.position.x);
        Assert.Equal("Unlock at Score : 100", TextOf("unlockat"));
        Assert.True(Enabled("next") && Enabled("prev"));
        // Five more clicks reach the last card, whose unlock text reads 1600. Next is then
        // disabled, and the console logs that it was disabled.
        Do("click next", "click next", "click next", "click next", "click next");
        Assert.Equal("Unlock at Score : 1600", TextOf("unlockat"));
        Assert.False(Enabled("next"));
        Assert.Contains("next is disabled", output.ToString());
        // Five clicks back return to the first card: its unlock text is empty, prev is disabled,
        // and char1 is back at the same x that char2 had before.
        Do("click prev", "click prev", "click prev", "click prev", "click prev", "wait 1");
        Assert.Equal("", TextOf("unlockat"));
        Assert.False(Enabled("prev"));
        Assert.Equal(5.482202f, Find("char1").transform.position.x);
    }

    [Fact]
    public void SelectingNeedsTheBestScoreAndTheRoundPlaysTheChoice()
    {
        PlayerPrefs.SetInt("highscore", 200);
        Play.Start();
        // With a best of 200, select4 changes nothing and the shown character stays char1. Select2
        // then select3 leaves card 2 unlocked and card 3 selected.
        Do("wait 2.5", "click characters", "click select4");
        Assert.Equal("char1", SpriteOf("charshow"));
        Do("click select2", "click select3");
        Assert.Equal("unlocked", SpriteOf("unlock2"));
        Assert.Equal("selected", SpriteOf("unlock3"));
        Assert.True(Enabled("unlock2"));
        Assert.Equal("char3", SpriteOf("charshow"));
        // The round then spawns the chosen char3 instead of the default char1.
        Do("click back", "click play");
        Assert.NotNull(Find("char3"));
        Assert.Null(Find("char1"));
    }

    [Fact]
    public void UnlockingNeedsTheBestScoreAndSavesTheCount()
    {
        PlayerPrefs.SetInt("highscore", 400);
        Play.Start();
        // With a best of 400, unlock5 is refused, while cards 2 and 3 unlock and raise the saved
        // count to 2.
        Do("wait 2.5", "click characters", "click unlock5", "click unlock2", "click unlock3");
        Assert.Equal("locked", SpriteOf("unlock5"));
        Assert.Equal("unlocked", SpriteOf("unlock3"));
        Assert.Equal(2, PlayerPrefs.GetInt("unlock"));
        // PlayerPrefs is not cleared between these two starts, so the second start shows the count
        // survives a restart and unlock4 raises it to 3.
        Play.Start();
        Do("wait 2.5", "click characters", "click unlock4");
        Assert.Equal(3, PlayerPrefs.GetInt("unlock"));
    }

    [Fact]
    public void SettingsToggleSoundAndVibrationAndSoundOffMutesClicks()
    {
        Play.Start();
        Do("wait 2.5", "click settings");
        Assert.True(Playing("clicksound"));
        Do("click sound");
        Assert.False(Playing("bgsound"));
        Assert.Equal("off", SpriteOf("sound"));
        // Stops the click sound by hand so the next assertion shows that the vibration click makes
        // no sound while sound is off.
        Find("clicksound").GetComponent<AudioSource>().Stop();
        Do("click vibration");
        Assert.False(Playing("clicksound"));
        Assert.Equal("off", SpriteOf("vibration"));
        Assert.Contains("vibrates", output.ToString());
        Do("click sound");
        Assert.True(Playing("bgsound"));
        Assert.Equal("on", SpriteOf("sound"));
        Do("click back");
        Assert.NotNull(Find("play"));
    }

    [Fact]
    public void PlayLoadsTheRoundAndTheMusicGoesOn()
    {
        Play.Start();
        var music = Find("bgsound");
        Do("wait 2.5", "click play");
        Assert.NotNull(Find("Gameplay"));
        Assert.Null(Find("Mainmenu"));
        // Assert.Same shows that the music object from the menu is the same one playing in the
        // round.
        Assert.Same(music, Find("bgsound"));
        Assert.True(Playing("bgsound"));
    }

    [Fact]
    public void RoundDropsBombsWithinTheScreenAndAGiftAndShowsTheScore()
    {
        PlayerPrefs.SetInt("highscore", 50);
        StartRound();
        Assert.NotNull(Find("char1"));
        // This is the same range that the dragging test shows the player is limited to.
        Assert.InRange(WaitFor("enemy").transform.position.x, -2.3125f, 2.3125f);
        Assert.Equal("Score :" + Gameplay.score + "/50", TextOf("score"));
        Aim(() => Find("gift(Clone)") != null);
        var gift = Find("gift(Clone)");
        var time = Time.time;
        Aim(() => Engine.Objects.Any(o => o.tag == "gift" && o != gift));
        // Aim keeps shooting bombs so the round lasts until a second gift appears. The gap between
        // the two gifts must round to 20 seconds at one decimal place.
        Assert.Equal(20, Time.time - time, 1);
    }

    [Fact]
    public void BombsFallFasterEveryFiveSeconds()
    {
        StartRound();
        var bomb = Find("Gameplay").GetComponent<Gameplay>().bombarray[0].GetComponent<bombmovement>();
        // The first bomb in bombarray starts at speed 6 and is expected to reach 7 five seconds
        // later.
        Assert.Equal(6, bomb.speed);
        var time = Time.time;
        Aim(() => bomb.speed == 7);
        Assert.Equal(5, Time.time - time, 1);
        // Pausing and resuming does not raise the speed; only another 5 seconds of play raises it
        // to 8.
        Do("click pause", "click resume");
        Assert.Equal(7, bomb.speed);
        Do("wait 5");
        Assert.Equal(8, bomb.speed);
    }

    [Fact]
    public void DraggingMovesThePlayerWithinTheScreen()
    {
        StartRound();
        Do("drag 540");
        // A drag to screen x 540 stops the player at 2.3125, and a drag to 0 stops it at -2.3125.
        // The character follows the player, and the player's y stays at -4.
        Assert.Equal(2.3125f, Find("player").transform.position.x, 3);
        Assert.Equal(2.3125f, Find("char1").transform.position.x, 3);
        Do("drag 0");
        Assert.Equal(-2.3125f, Find("player").transform.position.x, 3);
        Assert.Equal(-4, Find("player").transform.position.y);
    }

    [Fact]
    public void TheGunFiresUpwardEveryTenthOfASecond()
    {
        StartRound();
        Do("wait 0.48");
        var bullets = Engine.Objects.Where(o => o.name == "bullet(Clone)").ToList();
        // Half a second of play leaves 5 or 6 bullets, all at the player's starting x of 0. The
        // first bullet listed is expected to be higher than the second.
        Assert.InRange(bullets.Count, 5, 6);
        Assert.All(bullets, b => Assert.Equal(0, b.transform.position.x, 3));
        Assert.True(bullets[0].transform.position.y > bullets[1].transform.position.y);
    }

    [Fact]
    public void ABulletBlowsABombUpForFivePoints()
    {
        StartRound();
        Aim(() => Gameplay.score > 0);
        // One bomb hit is worth 5 points. The extra 0.1 s lets the score text, the explosion and
        // its sound show; the best is 0, hence "/0".
        Do("wait 0.1");
        Assert.Equal("Score :5/0", TextOf("score"));
        Assert.NotNull(Find("explosion"));
        Assert.True(Playing("destroysound"));
    }

    [Fact]
    public void BombsFallAtTheirSpeedStopWhilePausedAndGoAfterThreeSeconds()
    {
        StartRound();
        var bomb = WaitFor("enemy");
        // Moving the player to the far side keeps the gun from hitting this bomb, so its fall is
        // measured undisturbed.
        DragTo(bomb.transform.position.x > 0 ? -3 : 3);
        var y = bomb.transform.position.y;
        Do("wait 0.5");
        Assert.Equal(y - bomb.GetComponent<bombmovement>().speed * 26 * Time.deltaTime, bomb.transform.position.y, 3);
        y = bomb.transform.position.y;
        // While paused the bomb does not move for 1 second. After 2 more seconds it has been
        // removed from Engine.Objects.
        Do("click pause", "wait 1");
        Assert.Equal(y, bomb.transform.position.y);
        Do("wait 2");
        Assert.DoesNotContain(bomb, Engine.Objects);
    }

    [Fact]
    public void PauseStopsTheRoundAndResumeGoesOn()
    {
        StartRound();
        Do("wait 1", "click pause");
        Assert.NotNull(Find("pausepanel"));
        Assert.False(Playing("basicgun"));
        // After 3 seconds of pause no bomb remains, and resume brings the gun sound and new bombs
        // back.
        Do("wait 3");
        Assert.DoesNotContain(Engine.Objects, o => o.tag == "enemy");
        Do("click resume");
        Assert.Null(Find("pausepanel"));
        Assert.True(Playing("basicgun"));
        Assert.NotNull(WaitFor("enemy"));
    }

    [Fact]
    public void ABombOnThePlayerEndsTheRoundAndSavesANewBest()
    {
        PlayerPrefs.SetInt("highscore", 50);
        StartRound();
        // Sets the score above the saved best of 50 before the hit, so the end of the round must
        // store it. Home then shows it, and char2 becomes selectable.
        Gameplay.score = 100;
        LetABombHitThePlayer();
        Assert.NotNull(Find("gameover"));
        Assert.NotNull(Find("Explosion"));
        Assert.Contains("vibrates", output.ToString());
        Assert.False(Enabled("pause"));
        var best = Gameplay.score;
        Assert.Equal(best, PlayerPrefs.GetInt("highscore"));
        Do("click home");
        Assert.Equal("Best :" + best, TextOf("highscoremain"));
        Do("wait 2.5", "click characters", "click select2");
        Assert.Equal("char2", SpriteOf("charshow"));
    }

    [Fact]
    public void ACaughtGiftBringsTheAdvancedGun()
    {
        StartRound();
        var basicgun = Find("basicgun");
        // Aim with the "gift" tag steers the gun under gifts too, so the player catches one and
        // the basic gun is swapped out and silenced.
        Aim(() => Find("advancegun") != null, "gift");
        Assert.False(basicgun.activeSelf);
        Assert.False(basicgun.GetComponent<AudioSource>().isPlaying);
        Assert.True(Playing("advancegun"));
        Assert.NotNull(WaitFor("advancebullet(Clone)"));
    }

    [Fact]
    public void PlayAgainStartsAFreshRoundAndHomeRestartsTheMusic()
    {
        PlayerPrefs.SetInt("highscore", 50);
        Play.Start();
        // Sound is turned off before the round. The score of 10 is below the best of 50, so the
        // best is left at 50.
        Do("wait 2.5", "click settings", "click sound", "click back", "click play");
        Gameplay.score = 10;
        LetABombHitThePlayer();
        Assert.Equal(50, PlayerPrefs.GetInt("highscore"));
        Do("click playagain");
        Assert.Null(Find("gameover"));
        Assert.Equal("Score :0/50", TextOf("score"));
        // Going home from pause sets sound back to 1 and leaves exactly one music object, which is
        // playing.
        Do("click pause", "click home");
        Assert.NotNull(Find("Mainmenu"));
        Assert.Equal(1, GameManager.Instance.sound);
        Assert.Single(Engine.Objects, o => o.name == "bgsound");
        Assert.True(Playing("bgsound"));
    }

    [Fact]
    public void AdsAreSetUpAndShownOnPause()
    {
        StartRound();
        Assert.Contains("initialized for app unexpected_platform", output.ToString());
        Assert.Contains("HandleInterstitialLoaded", output.ToString());
        Do("click pause");
        Assert.Contains("InterstitialAd YOUR_INTERSTITIAL_AD_UNIT_ID shows", output.ToString());
        // RequestBanner is called directly because no click in the round triggers it here.
        Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestBanner();
        Assert.Contains("HandleAdLoaded", output.ToString());
    }

    [Fact]
    public void PurchasesAreRefusedUnpaidAndSavedOncePaid()
    {
        Play.Start();
        Do("click noads");
        Assert.Contains("OnPurchaseFailed", output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("ShowAds"));
        // The paid flag is static, so the finally block clears it even if a click throws;
        // otherwise later tests would run with purchases paid.
        UnityEngine.Purchasing.UnityPurchasing.paid = true;
        try
        {
            Do("click noads", "click unlockall");
        }
        finally
        {
            UnityEngine.Purchasing.UnityPurchasing.paid = false;
        }
        Assert.Equal(1, PlayerPrefs.GetInt("ShowAds"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnLockedAllRockets"));
    }

    [Fact]
    public void ABombTouchingThePlayerWhilePausedEndsNothing()
    {
        StartRound();
        var bomb = WaitFor("enemy");
        DragTo(bomb.transform.position.x > 0 ? -3 : 3);
        // Waits until the bomb has fallen below the player's y of -4 while the player is away. It
        // then pauses and drags under the bomb, and no game over follows.
        Until(() => bomb.transform.position.y < -4, 2);
        Do("click pause");
        DragTo(bomb.transform.position.x);
        Do("wait 0.1");
        Assert.Null(Find("gameover"));
        Assert.Contains(bomb, Engine.Objects);
    }
}

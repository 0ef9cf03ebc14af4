/*
 * xUnit tests that drive the game through text commands to a host and then check its state after
 * simulated time. xUnit builds a new instance for each test, so the constructor redirects console
 * output and calls Host.Start before every test. Count then searches that output for log lines
 * such as sounds, ads and analytics events. Do sends commands in order, and the static helpers
 * reach the player, car, level and coin balance through singletons. Many tests depend on the order
 * of commands: play, then wait, then release.
 */
using System;
using System.IO;
using System.Linq;
using Heyzap;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: they share the engine's static state.
public class GameTests
{
    /// <summary>
    /// Holds the console output of one test only, because each test gets a new instance and a new
    /// writer.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Redirected before Host.Start, so lines written during launch are counted as well.
        Console.SetOut(log);
        Host.Start();
    }

    static PlayerController Player => Controller.self.playerController;
    static PlayerView Car => Player.playerView;
    static LevelController Level => Controller.self.levelController;
    static int Coins => StoreManager.GetBalance("VIRTUAL_CURRENCY");
    static GameObject Popup => IncentivePopUp.Instance.panel;

    /// <summary>
    /// Fails the test at the first command the host answers with its usage text, instead of going
    /// on after a command it did not take.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (var command in commands) Assert.NotEqual(Host.Usage, Host.Command(command));
    }

    /// <summary>
    /// Matches whole lines after trimming, so a line that merely contains the text does not count;
    /// Trim also drops the '\r' that Split('\n') leaves behind.
    /// </summary>
    int Count(string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);

    /// <summary>
    /// Saves the level before loading scene 0, so the loaded scene starts from that level, then
    /// lets 0.1 seconds of game time pass before any check.
    /// </summary>
    static void LoadScene(int level)
    {
        PlayerPrefs.SetInt(LevelController.LEVEL_KEY, level);
        Navigation.Instance.LoadScene(0);
        Do("wait 0.1");
    }

    // Released early enough to fall short of the first gap's far side.
    static void Fall() => Do("click play", "wait 0.6", "release", "wait 3");

    [Fact]
    public void LaunchOpensTheStoreAndAdsAndStandsTheSavedCarOnLevel0()
    {
        Assert.True(StoreManager.IsPurchased("char0"));
        Assert.True(HZBannerAd.shown);
        Assert.Equal("char0", PlayerPrefs.GetString(CONSTANT.CAR_PREFAB_KEY));
        Assert.True(Car.rb.isKinematic);
        // Vector3 has no equality of its own here, so Assert.Equal compares the float fields
        // exactly.
        Assert.Equal(new Vector3(0, 1.8f, 1.64f), Car.transform.position);
        Assert.Single(Engine.All<PlatformSetView>());
    }

    [Fact]
    public void HeldTheCarDrivesReleasedItSlowsInTheAirItPitches()
    {
        Do("click play", "wait 0.5");
        float speed = Car.rb.velocity.z;
        Assert.True(speed > 10 && Car.transform.position.z > 3);
        Do("release", "wait 0.3");
        // After release the forward speed must fall by at least 0.5 but stay above 1, so the car
        // slows without stopping.
        Assert.InRange(Car.rb.velocity.z, 1, speed - 0.5f);
        // Moved 30 up and far ahead, so the car is in the air when the press comes.
        Car.transform.position = new Vector3(0, 30, 200);
        Do("press", "wait 0.3");
        Assert.True(Quaternion.Angle(Quaternion.identity, Car.transform.rotation) > 3);
    }

    [Fact]
    public void HoldingFromPlayReachesEveryPlatformAndFinishesTheLevel()
    {
        Do("click play", "wait 10");
        // Holding for 10 seconds scores every platform, so the score reaches the level's total
        // progression.
        Assert.Equal(Level.totalLevelProgression, ScoreManager.score);
        Assert.Equal(1, PlayerPrefs.GetInt(LevelController.LEVEL_KEY));
        Assert.True(GlobalData.isGameOver);
        Assert.False(UIGameOver.Instance.revivePanel.activeSelf);
        Assert.True(UIGameOver.Instance.menu.activeSelf);
    }

    [Fact]
    public void FallingBelowTheWaterEndsTheRunOnce()
    {
        Fall();
        Assert.True(Car.transform.position.y < -0.5f && GlobalData.isGameOver);
        // Exactly one game-over event, although the car goes on sinking through the rest of Fall's
        // 3-second wait.
        Assert.Equal(1, Count("Analytics: game_over_scene"));
    }

    [Fact]
    public void ReviveIsOfferedOnceAndACompleteVideoReloadsIntoPlayWithTheScore()
    {
        Fall();
        Assert.True(UIGameOver.Instance.revivePanel.activeSelf);
        // With this flag set, the ad reports an incomplete result on a later frame, which "wait
        // 0.1" lets arrive; the run stays over.
        HZIncentivizedAd.closedEarly = true;
        Do("click revive", "wait 0.1");
        Assert.True(GlobalData.isGameOver);

        // Cleared again so that the next video completes.
        HZIncentivizedAd.closedEarly = false;
        int score = ScoreManager.score;
        Do("click revive", "wait 0.05");
        Assert.True(GlobalData.isInGamePlay && !Car.rb.isKinematic);
        // A completed video reloads straight into play and keeps the score from before the fall.
        Assert.Equal(score, ScoreManager.score);

        Do("wait 0.5", "release", "wait 3");
        Assert.False(UIGameOver.Instance.revivePanel.activeSelf);
        Do("click replay");
        Fall();
        Do("wait 5");
        // After a replay and another fall, five more seconds end on the menu with no revive panel.
        Assert.False(UIGameOver.Instance.revivePanel.activeSelf);
        Assert.True(UIGameOver.Instance.menu.activeSelf);
    }

    [Fact]
    public void ReplayStartsANewRunAtZeroOnTheMenu()
    {
        Do("click play", "wait 10", "click replay");
        Assert.Equal(0, ScoreManager.score);
        Assert.Equal("menu", UI.Instance.shownScreen.name);
        Assert.False(GlobalData.isGameOver || GlobalData.isInGamePlay);
        Assert.True(Car.rb.isKinematic);
    }

    [Fact]
    public void PauseStopsTimeAndGoesOn()
    {
        Do("click play", "wait 0.3", "click pause");
        float z = Car.transform.position.z;
        Do("wait 1");
        // While paused, a full second of waiting leaves the car's z position unchanged.
        Assert.Equal(z, Car.transform.position.z);
        Do("click pause", "wait 0.3");
        Assert.True(Car.transform.position.z > z);
    }

    [Fact]
    public void ShopBuysWithEnoughCoinsOffersCoinsOtherwiseAndSelectsOwnedCars()
    {
        Do("click shop", "click car1");
        Assert.True(Popup.activeSelf);
        Assert.False(StoreManager.IsPurchased("char1"));
        // Without coins, the tap plays the not-enough sound once and opens the coin popup.
        Assert.Equal(1, Count("Sound: notEnoughVC"));

        Do("click close");
        StoreManager.GiveProduct("VIRTUAL_CURRENCY", 150);
        var car = Car;
        Do("click car1");
        // The balance goes from 150 to 50, so car1 costs 100 here.
        Assert.Equal(50, Coins);
        Assert.True(StoreManager.IsPurchased("char1"));
        Assert.Equal("char1", PlayerPrefs.GetString(CONSTANT.CAR_PREFAB_KEY));
        // The car fetched before the purchase now compares equal to null while a new car is in
        // place, so buying swaps the car object.
        Assert.True(car == null && Car != null);
        Assert.False(Engine.All<ItemInfo>().Single(i => i.gameObject.name == "char1").locker.activeSelf);

        Do("swipe car0");
        Assert.Equal("char0", PlayerPrefs.GetString(CONSTANT.CAR_PREFAB_KEY));
    }

    [Fact]
    public void AWatchedCoinVideoAdds50Coins()
    {
        // Starting from 0 coins, "ok" plays the coin video, and the 0.1-second wait lets its
        // completed result arrive on a later frame.
        Do("click shop", "click car1", "click ok", "wait 0.1");
        Assert.Equal(50, Coins);
    }

    [Fact]
    public void AcceptingTheRandomCarOfferAfterAPurchaseBuysAnUnownedCar()
    {
        // 200 coins pay for car1 and then for the offered car, so the balance is expected to end
        // at 0.
        StoreManager.GiveProduct("VIRTUAL_CURRENCY", 200);
        Do("click shop", "click car1");
        Assert.True(Popup.activeSelf);
        Do("click ok");
        string bought = PlayerPrefs.GetString(CONSTANT.CAR_PREFAB_KEY);
        Assert.Contains(bought, new[] { "char2", "char3" });
        Assert.True(StoreManager.IsPurchased(bought));
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void RemoveAdsIsUnpaidUntilTheProductIsGiven()
    {
        var button = Engine.All<UIRemoveAd>().Single().gameObject;
        Do("click removead");
        // BuyRemoveAd only reports unpaid here, so the banner and the button stay.
        Assert.True(HZBannerAd.shown && button.activeSelf);
        StoreManager.GiveProduct("remove_ads");
        Do("click removead");
        Assert.False(HZBannerAd.shown || button.activeSelf);
    }

    [Fact]
    public void AFullTurnInTheAirShowsPerfectOnceUntilTheNextPlatform()
    {
        Do("click play", "wait 0.3");
        // With nothing levelling it, a car held in the air turns over.
        Car.GetComponent<StickToGround>().enabled = false;
        Car.transform.position = new Vector3(0, 100, 200);
        Do("wait 4");
        Assert.Equal(1, Count("Sound: bonus"));

        // Placed above a platform, level and at rest, so the car lands upright; landing lets
        // Perfect show again on the next jump.
        Car.transform.position = new Vector3(0, 2, 28);
        Car.transform.rotation = Quaternion.identity;
        Car.rb.velocity = Vector3.zero;
        Do("wait 0.5");
        Assert.False(Car.isFlipped);
        Car.transform.position = new Vector3(0, 100, 200);
        Do("wait 2");
        Assert.Equal(2, Count("Sound: bonus"));
    }

    [Fact]
    public void WaterPanelsStayUnderTheCapAndAreRecycledFarBehind()
    {
        Do("wait 0.1");
        var panels = Engine.All<WaterView>().ToHashSet();
        Assert.Equal(Level.maxWaterPanelCount, panels.Count);
        Do("click play");
        Car.transform.position = new Vector3(0, 30, 150);
        Do("wait 0.1");
        // The set of panels is the same before and after the jump to z 150, so panels are moved
        // rather than created; one of them now lies at z 300 or more.
        Assert.Equal(panels, Engine.All<WaterView>().ToHashSet());
        Assert.Contains(panels, panel => panel.transform.position.z >= 300);
    }

    [Fact]
    public void TheSavedLevelSetsHowManyPlatformSetsAreChained()
    {
        // Pairs of saved level and expected set count, taken at the edges of each band: 1 gives 1,
        // 2–4 give 2, 5–14 give 3, 15–34 give 4, and 35 gives 5.
        foreach (var (level, sets) in new[] { (1, 1), (2, 2), (4, 2), (5, 3), (14, 3), (15, 4), (34, 4), (35, 5) })
        {
            LoadScene(level);
            Assert.Equal(sets, Engine.All<PlatformSetView>().Count());
        }
        // Chained in one go, within a millisecond or two, the sets are still picked apart.
        Level.GenerateLevel(20);
        Assert.True(Engine.All<PlatformSetView>().Select(set => set.gameObject.name).Distinct().Count() > 3);
    }

    [Fact]
    public void AWinPicksTheNextLookAndLevel0KeepsTheScenesOwn()
    {
        // Read before any win, to compare with the colour after a reload at level 0.
        Color own = Camera.main.backgroundColor;
        Do("click play", "wait 10", "click replay");
        var look = Level.levelEnvironments[LevelController.environmentIndex];
        Assert.Equal(look.environmentColor, Camera.main.backgroundColor);
        Assert.Equal(look.environmentColor, RenderSettings.fogColor);
        Assert.Same(look.waterTexture, Level.waterMaterial.mainTexture);
        LoadScene(0);
        Assert.Equal(own, Camera.main.backgroundColor);
    }

    [Fact]
    public void APressOverAUIGraphicStartsNoHold()
    {
        Do("click play", "release");
        // A press at screen point (1000, 1850), which this test expects a UI graphic to cover,
        // runs for one frame and must not start a hold.
        Engine.Press(new Vector3(1000, 1850, 0));
        Engine.Frame();
        Assert.False(Player.isDown);
        Do("press");
        Assert.True(Player.isDown);
    }

    [Fact]
    public void AnInterstitialShowsOnEveryFourthCheckOrForAScoreOf200()
    {
        // Select is deferred, so Assert.Equal runs the six checks once, in order, counting after
        // each; enumerating it twice would double the checks.
        var shown = Enumerable.Range(0, 6).Select(i =>
        {
            AdService.Instance.CheckToShowFullScreenAd();
            return Count("Show Ad");
        });
        // Ads come on the 2nd and 6th checks, four apart; then a score of 200 forces a third on
        // the very next check.
        Assert.Equal(new[] { 0, 1, 1, 1, 1, 2 }, shown);
        ScoreManager.score = 200;
        AdService.Instance.CheckToShowFullScreenAd();
        Assert.Equal(3, Count("Show Ad"));
    }

    [Fact]
    public void KeyGAddsTwoPlatformSets()
    {
        Do("key G");
        // The one set from launch plus the two added by key G.
        Assert.Equal(3, Engine.All<PlatformSetView>().Count());
        Assert.Equal(9, Level.totalLevelProgression);
    }
}

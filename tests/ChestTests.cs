/*
 * Each test builds a fresh home scene through Host, drives it with text commands ("tap x y",
 * "click Name", "call Method args", "wait seconds") and then reads the outcome back from the
 * scene's active objects and from SaveDataManager's save data. Start can write a crafted save
 * first and rebuild the host from it, while Restart rebuilds it from whatever the last run wrote,
 * so persistence is checked by starting over. All tests share one temporary folder per test
 * instance and capture console output, so save messages can be counted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the game's singletons are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the reward chests do, and the rules that rests on, each through the example's home
/// scene, driven by the host's tap, click, call and wait commands.
/// </summary>
public class ChestTests : IDisposable
{
    /// <summary>
    /// A new folder per test instance keeps one test's save file from being loaded by another;
    /// Dispose deletes it.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "chests-" + Guid.NewGuid());
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Kept before the redirect so Dispose can put the real console back.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    private Host host;

    public ChestTests()
    {
        // Debug.Log writes to the console, so "Saved" lines become visible in output.
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    [Fact]
    public void Countdown_ShowsTheSavedTimeLeft_ThenOpen()
    {
        // 1 h 30 min 30 s left shows as 1:31, because partial minutes round up.
        Start(_save => _save.chestRewardTime.FromSystemTime(In(1, 30, 30)));
        Assert.Equal("1:31", Text("Chest1Timer"));
        Assert.Equal("chestOutline_n", Material("Chest1"));

        // A reward time one second in the past counts as ready.
        Start(_save => _save.chestRewardTime.FromSystemTime(In(0, 0, -1)));
        Assert.Equal("OPEN", Text("Chest1Timer"));
        Assert.Equal("chestOutline_y", Material("Chest1"));
    }

    [Fact]
    public void Countdown_RoundsUpToTheMinute_AndStaysClosedWhileSecondsAreLeft()
    {
        // 59 min 30 s rounds up to 1:00; the 30 s case below shows 0:01 rather than OPEN.
        Start(_save => _save.chestRewardTime.FromSystemTime(In(0, 59, 30)));
        Assert.Equal("1:00", Text("Chest1Timer"));

        Start(_save => _save.chestRewardTime.FromSystemTime(In(0, 0, 30)));
        Assert.Equal("0:01", Text("Chest1Timer"));
    }

    [Fact]
    public void Tap_OnTheChestOpensIt_BesideItNothing()
    {
        Start();
        // x 350 misses the first chest, so its timer still reads OPEN; the tap at x 200 below
        // opens it and starts a three-hour cooldown.
        Run("tap 350 300");
        Assert.Equal("OPEN", Text("Chest1Timer"));

        Run("tap 200 300");
        Assert.Equal("3:00", Text("Chest1Timer"));
    }

    [Fact]
    public void FreeChest_AppliesTwoDropsAndANewCooldown_SavedThreeSecondsLater()
    {
        Start();
        int cards = Cards();
        // Two seconds after opening, the chest is closed again but nothing has been saved yet.
        Run("tap 200 300", "wait 2");
        Assert.Equal("chestOutline_n", Material("Chest1"));
        Assert.DoesNotContain("Saved", output.ToString());

        // Four seconds in total have now passed, so the save is written before Restart reads it
        // back.
        Run("wait 2");
        Restart();
        // Cards() counts unlocks and pieces, so two drops add between two and six cards.
        Assert.InRange(Cards() - cards, 2, 6);
        // The new cooldown is compared with the current time, so a few seconds of test run still
        // fall within 2:59 to 3:00.
        Assert.InRange(SaveDataManager.singleton.saveData.chestRewardTime.ToSystemTime(), In(2, 59, 0), In(3, 0, 0));
    }

    [Fact]
    public void ChestNotReady_OffersTheVideo_WithItsTimeLeftOrReady()
    {
        Start(_save =>
        {
            _save.chestRewardTime.FromSystemTime(In(1, 0, 0));
            _save.chestVideoReadyTime.FromSystemTime(In(1, 30, 30));
        });
        Run("tap 200 300");
        Assert.Equal("1:30", Text("WatchVideoTime"));
        Assert.False(GameObject.Find("WatchButton").GetComponent<Button>().interactable);

        // Only the video time is crafted here, so the chest time comes from the default save and
        // the tap still offers the video.
        Start(_save => _save.chestVideoReadyTime.FromSystemTime(In(0, 0, -1)));
        Run("tap 200 300");
        Assert.Equal("Ready", Text("WatchVideoTime"));
        Assert.True(GameObject.Find("WatchButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void WatchVideo_MovesTheChestTwoHoursEarlierOnce_AfterACancelledOrRepeatedOffer()
    {
        Start(_save => _save.chestRewardTime.FromSystemTime(In(2, 30, 30)));
        // Cancelling, then tapping twice, must not stack the reward: 2:30:30 minus two hours
        // leaves 0:30:30, shown as 0:31.
        Run("tap 200 300", "click CancelButton", "tap 200 300", "tap 200 300", "click WatchButton");
        Assert.False(Shown("WatchVideoPanel"));
        Assert.Equal("0:31", Text("Chest1Timer"));

        // Saved at once, with the video's cooldown restarted.
        Restart();
        Assert.Equal("0:31", Text("Chest1Timer"));
        Run("tap 200 300");
        // The watch restarted the video cooldown, which now reads just under three hours.
        Assert.Equal("2:59", Text("WatchVideoTime"));
    }

    [Fact]
    public void Reveal_StepsGoldSoulDiamond_ThenTheTwoCards()
    {
        // Each summoner beyond the first raises every roll by its increment.
        Start(_save => _save.summonerUnlocked = 3);
        Run("tap 200 300");
        string[] sprites = { "gold", "soul", "diamond" };
        string[] counters = { "GoldCounter", "SoulCounter", "DiamondCounter" };
        int[] least = { 200, 20, 3 };
        int[] most = { 299, 29, 6 };
        for (int i = 0; i < 3; i++)
        {
            Run("wait 1");
            Assert.Equal(sprites[i], GameObject.Find("RewardButton").GetComponent<Image>().sprite.name);
            Run("click RewardButton", "wait 1");
            // The floating texts are taken in turn, so the i-th reward uses FloatingText(i+1).
            string floating = Text("FloatingText" + (i + 1));
            Run("wait 1");
            // The counters start at zero, so each counter equals its floating text without the
            // plus sign.
            Assert.Equal(floating, "+" + Text(counters[i]));
            Assert.InRange(int.Parse(Text(counters[i])), least[i], most[i]);
        }
        Assert.Equal(2, RevealCards().Count);

        // The reveal is over, so the chest, not ready, offers the video.
        Run("tap 200 300");
        Assert.True(Shown("WatchVideoPanel"));
    }

    [Fact]
    public void ResourceTexts_AddARewardAndRefreshAfterAPurchaseOrSpend()
    {
        Start();
        // Each call below spends the next floating text in turn: FloatingText1, then 2, then 3.
        Run("call SpawnRewardGoldText 50");
        Assert.Equal("+50", Text("FloatingText1"));
        Run("wait 1");
        Assert.Equal("50", Text("GoldCounter"));

        // The purchase has added its diamonds already.
        SaveDataManager.singleton.saveData.totalDiamond += 60;
        Run("call SpawnRewardDiamondText 60 true", "wait 1");
        Assert.Equal("60", Text("DiamondCounter"));
        Assert.True(GameObject.Find("ShopDiamondItem").GetComponent<Button>().interactable);

        // The spending screen has lowered the gold already.
        SaveDataManager.singleton.saveData.totalGold -= 20;
        Run("call SpawnSpendGoldText 20");
        Assert.Equal("-20", Text("FloatingText3"));
        Run("wait 1");
        Assert.Equal("30", Text("GoldCounter"));
    }

    [Fact]
    public void Saving_WritesOnceThreeSecondsAfterTheLastRequest_AndTheNextRunLoadsIt()
    {
        Start();
        // Requests at 0, 2 and 4 seconds; by the end of the last three-second wait no file has
        // been written yet.
        Run("call SpawnRewardGoldText 10", "wait 2", "call SpawnRewardGoldText 10", "wait 2", "call SpawnRewardGoldText 10", "wait 3");
        Assert.False(File.Exists(Path.Combine(folder, "save.xml")));

        Run("wait 1");
        // One save for all three requests, holding 3 × 10 gold.
        Assert.Single(Regex.Matches(output.ToString(), "Saved"));
        Restart();
        Assert.Equal("30", Text("GoldCounter"));
    }

    [Fact]
    public void SwitchChest_MovesTheLabelAndOutline()
    {
        Start();
        Run("call SetCurrentChest 1");
        Assert.Equal("OPEN", Text("Chest2Timer"));
        Assert.Equal("chestOutline_y", Material("Chest2"));

        // After the switch, x 500 is on the second chest, which opens and restarts at 3:00.
        Run("tap 500 300");
        Assert.Equal("3:00", Text("Chest2Timer"));
    }

    [Fact]
    public void TutorialChest_GivesItsRewardAndSummonersMinions_SpendsTheUnlockCard_AndSavesNothing()
    {
        // The tutorial flag is passed only to the first host; Restart always starts without it.
        Start(null, true);
        Run("wait 1");
        Assert.True(Shown("ChestIndicator"));
        Assert.Equal("OPEN", Text("Chest1Timer"));

        Run("tap 200 300", "wait 1", "click RewardButton", "wait 1", "click RewardButton", "wait 1", "click RewardButton", "wait 2");
        Assert.False(Shown("ChestIndicator"));
        // The tutorial chest gives fixed amounts, unlike the ranged rolls of the free chest.
        Assert.Equal(new[] { "100", "20", "10" }, new[] { Text("GoldCounter"), Text("SoulCounter"), Text("DiamondCounter") });

        // The first minion is owned at a new game; the second is unlocked by its first card.
        Assert.Equal(new[] { "Minion1-1 x 3", "Minion1-2 x 3 new" }, RevealCards());
        // Three cards of the second minion: one unlocks it and two remain as pieces.
        Assert.Equal(new[] { 3, 2 }, SaveDataManager.singleton.saveData.summonerData[0].minionData.Take(2).Select(_minion => _minion.totalPieces));
        Assert.True(Shown("ShopIndicator"));

        // Even after four more seconds no save file exists, since the tutorial writes nothing.
        Run("wait 4");
        Assert.False(File.Exists(Path.Combine(folder, "save.xml")));
    }

    [Fact]
    public void TutorialPremiumChest_SpendsEightDiamondsOnFiveFirstWorldMinions_ThenEndsTheTutorial()
    {
        // After the tutorial chest, which unlocks the second minion.
        Start(_save => _save.totalDiamond = 8, true);
        Run("wait 1", "tap 200 300", "wait 1", "click RewardButton", "wait 1", "click RewardButton", "wait 1", "click RewardButton", "wait 2");
        RevealCards();
        // Captured before the premium reward, so the test knows which minions were locked before
        // it.
        bool[] owned = SummonerManager.singleton.summonerList[0].minion.Select(_minion => _minion.unlocked).ToArray();
        int cards = Cards();
        Run("call GetPremiumTutorialReward");
        List<string> picks = RevealCards();
        // 8 crafted diamonds plus the tutorial chest's 10, minus 8 spent, leave 10.
        Assert.Equal("10", Text("DiamondCounter"));
        Assert.Equal(5, picks.Count);
        Assert.All(picks, _pick => Assert.Matches("^Minion1-[0-9] x 1", _pick));
        // Only a minion that was locked shows as new, on its first pick.
        List<string> minions = picks.Select(_pick => _pick.Split(' ')[0]).ToList();
        // "Minion1-" is eight characters, so Substring(8) gives the single digit that the regex
        // above allows, e.g. "Minion1-3" becomes index 2 of owned.
        Assert.Equal(minions.Distinct().Where(_minion => !owned[int.Parse(_minion.Substring(8)) - 1]), picks.Where(_pick => _pick.EndsWith(" new")).Select(_pick => _pick.Split(' ')[0]));
        Assert.False(SummonerUIManager.singleton.isTutorial);

        Restart();
        // The five premium cards outlive the restart, so this reward is saved although the
        // tutorial chest was not.
        Assert.Equal(cards + 5, Cards());
    }

    /// <summary>
    /// A -1 in either number column skips that check for the row.
    /// </summary>
    [Theory]
    [InlineData("GetPremiumReward 7", 7, -1)]
    [InlineData("GetPremiumReward1", 5, 0)]
    [InlineData("GetPremiumReward2", 15, 1)]
    [InlineData("GetPremiumReward3", -1, 2)]
    [InlineData("GetPremiumWorldReward 2", 15, 1)]
    public void PremiumChest_AppliesAndRevealsItsCards( string _call, int _total, int _enhancements )
    {
        Start();
        int cards = Cards();
        Run("call " + _call);
        int applied = Cards() - cards;
        List<string> shown = RevealCards();

        // Every card added to the save must also be shown, and none extra.
        Assert.Equal(applied, shown.Sum(Amount));
        if (_total >= 0) Assert.Equal(_total, applied);
        if (_enhancements >= 0) Assert.Equal(_enhancements, shown.Where(_card => _card.StartsWith("Enhancement")).Sum(Amount));
        List<string> minions = shown.Where(_card => _card.StartsWith("Minion")).Select(_card => _card.Split(' ')[0]).ToList();
        // No minion appears twice in one reveal.
        Assert.Equal(minions.Count, minions.Distinct().Count());
        if (_call.StartsWith("GetPremiumWorldReward")) Assert.All(minions, _minion => Assert.StartsWith("Minion3-", _minion));
    }

    // Starts the game. With _craft, a first run writes the crafted save and the game starts again
    // from that file.
    private void Start( Action<SaveData> _craft = null, bool _tutorial = false )
    {
        // The first host makes a save that the craft action can change.
        host = new Host(folder, _tutorial);
        if (_craft == null) return;
        _craft(SaveDataManager.singleton.saveData);
        // The crafted data is written to disk before the second host is built.
        SaveDataManager.singleton.SaveFile();
        host = new Host(folder, _tutorial);
    }

    private void Restart()
    {
        // Loads what the previous host saved, outside the tutorial.
        host = new Host(folder, false);
    }

    private void Run( params string[] _commands )
    {
        foreach (string command in _commands)
        {
            host.Execute(command);
        }
    }

    // Clicks through the loot slots while one is shown; each card as the user saw it, such as
    // "Minion1-2 x 3 new".
    private List<string> RevealCards()
    {
        List<string> cards = new List<string>();
        // One frame of waiting lets the first slot appear before the loop looks for it.
        Run("wait 1");
        // A new-card slot is taken before a plain one; each click is followed by a second's wait
        // so the next slot can show.
        for (GameObject slot; (slot = GameObject.Find("NewCardSlot") ?? GameObject.Find("CardSlot")) != null; Run("click " + slot.name, "wait 1"))
        {
            string part = slot.name == "NewCardSlot" ? "NewCard" : "Card";
            cards.Add(GameObject.Find(part + "Pic").GetComponent<Image>().sprite.name + " " + Text(part + "Amount") + (Shown("NewCardEffect") ? " new" : ""));
        }
        return cards;
    }

    private static int Amount( string _card )
    {
        // "Minion1-2 x 3 new" splits into Minion1-2, x, 3, new, so index 2 holds the amount.
        return int.Parse(_card.Split(' ')[2]);
    }

    // Every card that the save holds: one for each unlock, and the pieces on top.
    private static int Cards()
    {
        SaveData save = SaveDataManager.singleton.saveData;
        // For example an unlocked summoner with 2 cards and one unlocked minion with 3 pieces
        // counts 1 + 2 + 1 + 3 = 7.
        return save.summonerData.Sum(_summoner => (_summoner.unlocked ? 1 : 0) + _summoner.totalCard + _summoner.minionData.Sum(_minion => (_minion.unlocked ? 1 : 0) + _minion.totalPieces))
            + save.enhancementData.Sum(_enhancement => (_enhancement.unLocked ? 1 : 0) + _enhancement.totalPieces);
    }

    private static DateTime In( int _hours, int _minutes, int _seconds )
    {
        // UTC, as the save's times are compared with it.
        return DateTime.UtcNow.Add(new TimeSpan(_hours, _minutes, _seconds));
    }

    private static string Text( string _name )
    {
        // Find returns only active objects, so a hidden text makes this throw rather than return a
        // stale value.
        return GameObject.Find(_name).GetComponent<Text>().text;
    }

    private static string Material( string _name )
    {
        return GameObject.Find(_name).GetComponent<Renderer>().material.name;
    }

    private static bool Shown( string _name )
    {
        // True only while the object and all its parents are active.
        return GameObject.Find(_name) != null;
    }
}

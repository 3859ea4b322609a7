/*
 * Runs the home-screen reward chest: a free chest on a cooldown kept in save data as UTC times, a
 * rewarded-ad offer that shortens that cooldown, a tutorial chest, and several paid chest
 * variants. Each opening method rolls its loot and credits cards to SummonerManager,
 * EquippedEnhancementHolder and save data at once, then starts IEnShowNextReward to reveal the
 * first item. BtnGetReward then advances currentReward one step per press. Free chests reveal
 * gold, soul, diamond and two cards. Premium chests reveal each entry of premiumLootList. Resource
 * gains go through the Spawn*Text helpers, which float a number and refresh the home display half
 * a second later, while CheckSave merges bursts of saves into one write three seconds after the
 * last request. Update polls single-finger taps and both cooldowns every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One scene component. Awake publishes it through singleton, and other objects reach the chest
/// flow, the spawn-text helpers and the pool positions through that reference.
/// </summary>
public class RewardManager : MonoBehaviour
{
    #region singleton
    /// <summary>
    /// Assigned in Awake without any check, so if two instances exist, the one that wakes last is
    /// the one everyone reaches.
    /// </summary>
    public static RewardManager singleton { get; private set; }
    #endregion

    [Header("Chest and Summoner Reward")]
    [SerializeField] private AudioClip chestClickSound;
    /// <summary>
    /// Only colliders on these layers can be hit by the tap raycast in Update, and of those only
    /// objects tagged RewardObject react.
    /// </summary>
    [SerializeField] private LayerMask rayCastMask;
    [SerializeField] public int summonerHourCount = 8;
    [SerializeField] public int summonerMinCount;
    /// <summary>
    /// Free chest cooldown, added to the current UTC time whenever a free or tutorial chest is
    /// opened. Hours and minutes combine into one TimeSpan, so 3 and 0 give three hours.
    /// </summary>
    [SerializeField] public int chestRewardHourCount = 3;
    [SerializeField] public int chestRewardMinCount = 0;
    /// <summary>
    /// Cooldown of the ad offer after a watched ad, added to the current UTC time in
    /// ReduceChestTime.
    /// </summary>
    [SerializeField] public int chestVideoCdHour = 3;
    [SerializeField] public int chestVideoCdMin = 0;
    /// <summary>
    /// Amount one watched ad subtracts from the chest ready time. With 2 and 0, a chest due in 2 h
    /// 40 min becomes due in 40 min.
    /// </summary>
    [SerializeField] public int chestVideoReduceHour = 2;
    [SerializeField] public int chestVideoReduceMin = 0;
    /// <summary>
    /// Replaced at runtime by the current chest's timerText in Start and SetCurrentChest, so the
    /// inspector value is not the one Update writes to.
    /// </summary>
    [SerializeField] public Text chestTimer;
    /// <summary>
    /// All chests share one cooldown and one chestRewardReady flag, and SetCurrentChest only
    /// changes which one displays it. Start uses element 0, so the array needs at least one entry.
    /// </summary>
    [SerializeField] private RewardObjectBehaviour[] chests;
    /// <summary>
    /// Opened when a chest is tapped before it is ready. Its text shows the remaining ad cooldown
    /// or Ready, and its button is enabled only while an ad may be watched.
    /// </summary>
    [SerializeField] private GameObject watchVideoPanel;
    [SerializeField] private Text watchVideoCurrentTimeText;
    [SerializeField] private Button watchVideoButton;

    [Header("Loot Panel")]
    [SerializeField] private Text[] lootAmountText;
    [SerializeField] private GameObject[] showLootGO;
    [SerializeField] private Image[] lootPic;
    /// <summary>
    /// Seconds the new-card effect plays before the new-card panel appears.
    /// </summary>
    [SerializeField] private float newCardShowTime;
    /// <summary>
    /// Shown before a card flagged isNew, and hidden again when that card is collected in
    /// BtnGetReward.
    /// </summary>
    [SerializeField] private GameObject newCardEffect;

    [SerializeField] private Sprite goldSprite;
    [SerializeField] private Sprite soulSprite;
    [SerializeField] private Sprite diamondSprite;
    /// <summary>
    /// The shared button and holder that reveal gold, soul and diamond in turn for free chests.
    /// Only the sprite is swapped per step, and the button's anchored position is where the
    /// collected resource object spawns.
    /// </summary>
    [SerializeField] private Image resourceButton;
    [SerializeField] private Image resourceHolder;

    [Header("Chest reward amount")]
    [SerializeField] private int baseMinGold;
    [SerializeField] private int baseMaxGold;
    [SerializeField] private int goldInc;

    [SerializeField] private int baseMinSoul;
    [SerializeField] private int baseMaxSoul;
    [SerializeField] private int soulInc;

    [SerializeField] private int baseMinDiamond;
    [SerializeField] private int baseMaxDiamond;
    [SerializeField] private int diamondInc;

    [Header("Variable for Pool")]
    [SerializeField] private RectTransform goldPos;
    [SerializeField] private RectTransform goldTextPos;

    [SerializeField] private RectTransform soulPos;
    [SerializeField] private RectTransform soulTextPos;

    [SerializeField] private RectTransform diamondPos;
    [SerializeField] private RectTransform diamondTextPos;

    [SerializeField] private Color goldTextColor;
    [SerializeField] private Color soulTextColor;
    [SerializeField] private Color diamondTextColor;

    /// <summary>
    /// _y is put on the chest while the free chest is ready to open, _n while it is counting down.
    /// </summary>
    [SerializeField] private Material chestOutline_y;
    [SerializeField] private Material chestOutline_n;

    /// <summary>
    /// Indexed by PlayResourceGetSound, so the caller's index must lie within this array.
    /// </summary>
    [SerializeField] private AudioClip[] resourceAddedSound;
    /// <summary>
    /// Fetched from this object in Awake, so the object needs an AudioSource before any chest
    /// opens.
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// Both hold UTC values. They are loaded from save data in Start, written back whenever they
    /// change, and compared with DateTime.Now.ToUniversalTime() in Update.
    /// </summary>
    private DateTime chestRewardReadyTime;
    private DateTime chestVideoReadyTime;
    /// <summary>
    /// Debounce state for CheckSave. savePending is true while IEnWaitAndSaveFile counts down, and
    /// pendingTime is the seconds left before its write.
    /// </summary>
    private bool savePending;
    private float pendingTime;

    /// <summary>
    /// Looked up by name in Start. BtnGetReward spawns the collected resource objects from them.
    /// </summary>
    private UIPool goldPool;
    private UIPool soulPool;
    private UIPool diamondPool;

    private Renderer chestRenderer;

    /// <summary>
    /// Reveal step. Free chests run 0 to 4 (gold, soul, diamond, first card, second card), and
    /// premium chests use it as an index into premiumLootList. BtnGetReward increments it and
    /// IEnShowNextReward reads it.
    /// </summary>
    private int currentReward;
    /// <summary>
    /// The two card drops of a free or tutorial chest, overwritten on each opening.
    /// </summary>
    private Loot[] lootList = new Loot[2];
    /// <summary>
    /// Card amounts as rolled, recorded before a first unlock takes one card off the entry. The
    /// reveal therefore shows the full count while totals get one less: a locked minion dropping 3
    /// shows x 3, unlocks and adds 2 pieces.
    /// </summary>
    private List<int> lootAmount;

    /// <summary>
    /// Resource amounts of the current free chest. They are rolled at opening but only handed to
    /// the pool objects when the player collects that step in BtnGetReward.
    /// </summary>
    private int rewardGold;
    private int rewardSoul;
    private int rewardDiamond;

    /// <summary>
    /// Picks the list the reveal reads: false uses lootList plus the three resource steps, true
    /// uses premiumLootList only.
    /// </summary>
    private bool isPremium;
    private List<Loot> premiumLootList = new List<Loot>();

    /// <summary>
    /// The chest on screen. Its renderer is cached in chestRenderer and its text in chestTimer by
    /// Start and SetCurrentChest.
    /// </summary>
    private RewardObjectBehaviour currentChest;
    /// <summary>
    /// Set by Update once the free chest's ready time has passed and cleared when it opens.
    /// chestVideoReady does the same for the ad offer, and both start false so Update evaluates
    /// them on its first frame.
    /// </summary>
    private bool chestRewardReady;
    private bool chestVideoReady;

    /// <summary>
    /// True from the opening of a free chest until its fifth step is collected.
    /// GetRewardAndCountDown ignores taps meanwhile so a new roll can't replace a reveal in
    /// progress.
    /// </summary>
    private bool showingReward;

    /// <summary>
    /// Refreshed by Update only while the ad is on cooldown, then read for the panel text. Once the
    /// ad is ready it keeps its last value.
    /// </summary>
    private TimeSpan remainingVideoTime;
    private string videoReadyStr = string.Empty;

    [Header("Variable for IAP Chest")]
    [SerializeField] private int chest1MinMinion = 1;
    [SerializeField] private int chest1MaxMinion = 3;

    [SerializeField] private int chest2MaxSummoner = 2;
    [SerializeField] private int chest2MinMinion = 3;
    [SerializeField] private int chest2MaxMinion = 5;

    [SerializeField] private int chest3MaxSummoner = 3;
    [SerializeField] private int chest3MinMinion = 5;
    [SerializeField] private int chest3MaxMinion = 8;

    /// <summary>
    /// Assigned by GetPremiumReward3 to the summoner candidate list it drew from, and public, so
    /// the last such list can be read from outside.
    /// </summary>
    public List<Loot> checkLoot;

    void Awake()
    {
        // Set in Awake so other components may reach the singleton from their own Start.
        singleton = this;
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        // The first chest is the one shown until SetCurrentChest picks another.
        currentChest = chests[0];
        chestRenderer = currentChest.GetComponent<Renderer>();
        chestRenderer.material = chestOutline_n;

        chestTimer = currentChest.timerText;

        // Restoring the saved UTC times makes both cooldowns continue across sessions, including
        // time spent with the game closed.
        chestRewardReadyTime = SaveDataManager.singleton.saveData.chestRewardTime.ToSystemTime();
        chestVideoReadyTime = SaveDataManager.singleton.saveData.chestVideoReadyTime.ToSystemTime();

        // These names must match pools known to UIPoolManager, or BtnGetReward has nothing to
        // spawn from.
        goldPool = UIPoolManager.singleton.GetPool("Gold");
        soulPool = UIPoolManager.singleton.GetPool("Soul");
        diamondPool = UIPoolManager.singleton.GetPool("Diamond");

        // Starting false makes Update compare against the loaded time on its first frame and set
        // the timer text and outline itself.
        chestRewardReady = false;
    }

    void Update()
    {
        // Only single-finger taps are handled; with two or more touches down, nothing is raycast.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                RaycastHit hit;
                // The ray runs from the main camera through the touch point and reaches up to 1000
                // units.
                Ray ray = Camera.main.ScreenPointToRay(touch.position);

                if (Physics.Raycast(ray, out hit, 1000f, rayCastMask))
                {
                    if (hit.collider.CompareTag("RewardObject"))
                    {
                        // The tapped object handles the tap through its own OnTap.
                        hit.collider.GetComponent<RewardObjectBehaviour>().OnTap();
                    }
                }
            }
        }

        //Check Video Cooldown
        if (!chestVideoReady)
        {
            // Runs only while the ad is on cooldown. Once the ready time has passed, every
            // component of the difference is zero or negative, which sets the flag.
            remainingVideoTime = chestVideoReadyTime - DateTime.Now.ToUniversalTime();
            if (remainingVideoTime.Hours <= 0 && remainingVideoTime.Minutes <= 0 && remainingVideoTime.Seconds <= 0)
            {
                chestVideoReady = true;
            }
        }

        //Check Chest Cooldown
        if (!chestRewardReady)
        {
            // Here Days is checked as well, so a cooldown longer than a day is not seen as
            // finished early.
            TimeSpan remainingChestTime = chestRewardReadyTime - DateTime.Now.ToUniversalTime();
            if (remainingChestTime.Days <= 0 && remainingChestTime.Hours <= 0 && remainingChestTime.Minutes <= 0 && remainingChestTime.Seconds <= 0)
            {
                // Text, flag and outline are set once; later frames skip this block until an
                // opening clears chestRewardReady.
                chestTimer.text = "OPEN";
                chestRewardReady = true;
                chestRenderer.material = chestOutline_y;
            }
            else
            {
                // Minutes are rounded up so the timer never reads 0:00 while time remains. With
                // 1:59:30 left, minutes become 60, roll into the hour, and it shows 2:00; with
                // 0:00:20 left it shows 0:01. Days are not displayed.
                int tHour = remainingChestTime.Hours;
                int tMinute = remainingChestTime.Minutes;

                tMinute++;
                if (tMinute >= 60)
                {
                    tMinute -= 60;
                    tHour++;
                }
                chestTimer.text = tHour.ToString() + ":" + tMinute.ToString("00");
            }
        }
    }

    /// <summary>
    /// Returns _time moved forward by _hour hours and _minute minutes, with seconds left unchanged.
    /// Callers pass the current UTC time to get a cooldown end.
    /// </summary>
    public DateTime GetAdvanceTime( DateTime _time, int _hour, int _minute )
    {
        return _time.Add(new TimeSpan(_hour, _minute, 0));
    }

    /// <summary>
    /// Returns _time moved back by the given hours and minutes; 14:00 with 2 and 30 gives 11:30.
    /// </summary>
    public DateTime GetReducedTime( DateTime _time, int _hour, int _minute )
    {
        return _time.Subtract(new TimeSpan(0, _hour, _minute, 0));
    }

    /// <summary>
    /// Changes only which chest shows the shared cooldown. _index must lie within chests.
    /// </summary>
    public void SetCurrentChest( int _index )
    {
        currentChest = chests[_index];
        chestRenderer = currentChest.GetComponent<Renderer>();
        chestTimer = currentChest.timerText;

        // When the chest is not ready, the old text stays until the next Update rewrites the
        // countdown.
        if (chestRewardReady) chestTimer.text = "OPEN";
        chestRenderer.material = chestRewardReady ? chestOutline_y : chestOutline_n;
    }

    /// <summary>
    /// Entry point for tapping the free chest. Before the cooldown ends it only opens the ad panel.
    /// Once it has ended, it restarts the cooldown, rolls resources and two cards, credits the
    /// cards, starts the reveal and requests a save.
    /// </summary>
    public void GetRewardAndCountDown()
    {
        // Taps during a running reveal do nothing, neither panel nor new roll.
        if (showingReward) return;

        if (!chestRewardReady)
        {
            if (!chestVideoReady)
            {
                // Shows hours and minutes left on the ad cooldown from the value Update cached. 1
                // h 5 min shows 1:05, and unlike the chest timer the minutes are not rounded up.
                watchVideoCurrentTimeText.text = remainingVideoTime.Hours.ToString() + ":" + remainingVideoTime.Minutes.ToString("00");
            }
            else
            {
                watchVideoCurrentTimeText.text = "Ready";
                // The ad reward handler is subscribed only when the video is ready.
                // BtnCancelWatchVideo unsubscribes under the same condition, and ReduceChestTime
                // unsubscribes itself. Any earlier subscription is removed first, so an offer shown
                // again keeps one subscription and one ad shortens the chest once.
                TSAdsManager.singleton.onRewardedAdsFinish -= ReduceChestTime;
                TSAdsManager.singleton.onRewardedAdsFinish += ReduceChestTime;
            }
            // The button follows readiness, so the panel can be opened during the ad cooldown but
            // the ad can't be started.
            watchVideoButton.interactable = chestVideoReady; 


            watchVideoPanel.SetActive(true);

            // The chest stays closed; only ReduceChestTime or the passing of time can make it
            // ready.
            return;
        }

        audioSource.PlayOneShot(chestClickSound);

        //Activate Free Reward
        isPremium = false;

        // Clearing the flag and outline first keeps Update from showing OPEN again before the new
        // ready time below is in place.
        chestRenderer.material = chestOutline_n;
        chestRewardReady = false;
        // The new cooldown counts from now, not from the old ready time, so time the chest stood
        // ready is not carried over. Save data is written first and read back, so the field and
        // the saved value match exactly.
        SaveDataManager.singleton.saveData.chestRewardTime.FromSystemTime(GetAdvanceTime(DateTime.Now.ToUniversalTime(), chestRewardHourCount, chestRewardMinCount));
        chestRewardReadyTime = SaveDataManager.singleton.saveData.chestRewardTime.ToSystemTime();

        //Get Temporary Reward
        int summonerUnlocked = SaveDataManager.singleton.saveData.summonerUnlocked - 1;
        // progress counts worlds unlocked from the start of the array and stops at the first
        // locked one: [true, true, false, true] gives 2.
        int progress = 0;
        for (int i = 0; i < SaveDataManager.singleton.saveData.worldUnlocked.Length; i++)
        {
            if (SaveDataManager.singleton.saveData.worldUnlocked[i])
            {
                progress++;
            }
            else
            {
                break;
            }
        }
        // Two independent drops at the same progress, so both may be the same loot.
        lootList[0] = LootTable.singleton.DropRandomLoot(progress);
        lootList[1] = LootTable.singleton.DropRandomLoot(progress);

        // Unity's int Random.Range excludes the max. With min 100, max 200, goldInc 50 and 3
        // summoners unlocked, gold is 100 to 199 plus 100.
        rewardGold = UnityEngine.Random.Range(baseMinGold, baseMaxGold);
        rewardGold += summonerUnlocked * goldInc;

        //Activate Reward
        showingReward = true;
        // The coroutine first waits 0.25 s, so the reset of currentReward and the lootAmount list
        // filled below are in place before it reads them.
        StartCoroutine(IEnShowNextReward());
        currentReward = 0;

        rewardSoul = UnityEngine.Random.Range(baseMinSoul, baseMaxSoul);
        rewardSoul += summonerUnlocked * soulInc;

        rewardDiamond = UnityEngine.Random.Range(baseMinDiamond, baseMaxDiamond);
        rewardDiamond += summonerUnlocked * diamondInc;

        // Rebuilt each opening so its indices match lootList 0 and 1.
        lootAmount = new List<int>();
        lootAmount.Clear();
        for (int i = 0; i < lootList.Length; i++)
        {
            lootAmount.Add(lootList[i].amount);

            // Written per card index here; IEnShowNextReward rewrites the panel used for each card
            // during the reveal.
            lootAmountText[i].text = "x " + lootList[i].amount.ToString();
            lootPic[i].sprite = lootList[i].lootSprite;

            // Cards are credited now, before the reveal, so closing the reveal early does not lose
            // them.
            switch (lootList[i].type)
            {
                case Loot.LootType.summonerCard:
                    // The first card of a locked summoner unlocks it, records it in save data with
                    // a start time of now, and is consumed by the unlock; isNew routes the card to
                    // the new-card panel.
                    if (!SummonerManager.singleton.summonerList[lootList[i].summonerID].unlocked)
                    {
                        SummonerManager.singleton.summonerList[lootList[i].summonerID].unlocked = true;
                        SaveDataManager.singleton.saveData.NewSummonerUnlock();
                        SaveDataManager.singleton.saveData.summonerData[lootList[i].summonerID].startTime.FromSystemTime(DateTime.Now.ToUniversalTime());

                        lootList[i].amount--;
                        lootList[i].isNew = true;

                        // The throne display rechecks which summoners it shows now that one more
                        // is unlocked.
                        StageSelectionUI.instance.CheckThroneSummoner();
                    }
                    // Adds what is left after any unlock; a single-card drop that unlocks adds 0.
                    SummonerManager.singleton.summonerList[lootList[i].summonerID].totalCard += lootList[i].amount;
                    SummonerManager.singleton.summonerList[lootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.MinionCard:
                    // Same rule for minions: the first card unlocks the minion and the rest become
                    // pieces.
                    if (!SummonerManager.singleton.summonerList[lootList[i].summonerID].minion[lootList[i].minionID].unlocked)
                    {
                        lootList[i].amount--;
                        SummonerManager.singleton.summonerList[lootList[i].summonerID].minion[lootList[i].minionID].unlocked = true;
                        lootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[lootList[i].summonerID].minion[lootList[i].minionID].totalPieces += lootList[i].amount;
                    SummonerManager.singleton.summonerList[lootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.EnhancementCard:
                    // A locked enhancement is raised by LevelUp as its unlock, taking one card.
                    // Pieces are then added in the holder.
                    if (!EquippedEnhancementHolder.instance.enhancements[lootList[i].enhancementID].isUnlocked)
                    {
                        lootList[i].amount--;
                        EquippedEnhancementHolder.instance.enhancements[lootList[i].enhancementID].LevelUp();
                        lootList[i].isNew = true;

                    }
                    EquippedEnhancementHolder.instance.enhancements[lootList[i].enhancementID].currentPieces += lootList[i].amount;
                    // Save values are copied from the holder rather than incremented, so after
                    // each drop they equal the holder's pieces and level.
                    SaveDataManager.singleton.saveData.enhancementData[lootList[i].enhancementID].unLocked = true;
                    SaveDataManager.singleton.saveData.enhancementData[lootList[i].enhancementID].totalPieces = EquippedEnhancementHolder.instance.enhancements[lootList[i].enhancementID].currentPieces;
                    SaveDataManager.singleton.saveData.enhancementData[lootList[i].enhancementID].level = EquippedEnhancementHolder.instance.enhancements[lootList[i].enhancementID].level;
                    break;
            }
        }

        // Lets the summoner UI react to any summoner unlocked above.
        SummonerUIManager.singleton.CheckEnableSummoner();

        // The new chest time and credited cards are already in saveData; this schedules the
        // debounced write.
        CheckSave();
    }

    /// <summary>
    /// Tutorial version of the chest opening, gated by currentChest.rewardReady, which ReadyChest
    /// sets, instead of the cooldown flag. Its cards and amounts are fixed by Home2TutorialManager
    /// and no save is requested.
    /// </summary>
    public void GetTutorialRewardAndCountDown()
    {
        if (!currentChest.rewardReady) return;

        audioSource.PlayOneShot(chestClickSound);

        // Hidden first so the tutorial pointer does not stay on the opened chest.
        Home2TutorialManager.singleton.DisableChestIndicator();

        //Activate Free Reward
        isPremium = false;

        chestRenderer.material = chestOutline_n;
        currentChest.rewardReady = false;
        SaveDataManager.singleton.saveData.chestRewardTime.FromSystemTime(GetAdvanceTime(DateTime.Now.ToUniversalTime(), chestRewardHourCount, chestRewardMinCount));
        chestRewardReadyTime = SaveDataManager.singleton.saveData.chestRewardTime.ToSystemTime();

        //Get Temporary Reward
        int summonerUnlocked = SaveDataManager.singleton.saveData.summonerUnlocked - 1;
        // Fixed drops, the entries at currentSummoner * 3 and the one after in world 0's minion
        // list: currentSummoner 2 gives entries 6 and 7. Loot copies are made so the table entries
        // are not changed.
        lootList[0] = new Loot(LootTable.singleton.worldList[0].minionCardLoot[Home2TutorialManager.singleton.currentSummoner * 3]);
        lootList[1] = new Loot(LootTable.singleton.worldList[0].minionCardLoot[Home2TutorialManager.singleton.currentSummoner * 3 + 1]);


        // Gold, soul and diamond come from the tutorial manager rather than the random rolls.
        rewardGold = Home2TutorialManager.singleton.chestGold;

        //Activate Reward
        StartCoroutine(IEnShowNextReward());
        // Safe to set after StartCoroutine because the coroutine waits 0.25 s before reading it.
        currentReward = 0;

        rewardSoul = Home2TutorialManager.singleton.chestSoul;

        rewardDiamond = Home2TutorialManager.singleton.chestDiamond;

        lootAmount = new List<int>();
        lootAmount.Clear();
        for (int i = 0; i < lootList.Length; i++)
        {
            lootAmount.Add(lootList[i].amount);

            lootAmountText[i].text = "x " + lootList[i].amount.ToString();
            lootPic[i].sprite = lootList[i].lootSprite;

            // Crediting follows GetRewardAndCountDown, without the throne check for new summoners.
            switch (lootList[i].type)
            {
                case Loot.LootType.summonerCard:
                    if (!SummonerManager.singleton.summonerList[lootList[i].summonerID].unlocked)
                    {
                        SummonerManager.singleton.summonerList[lootList[i].summonerID].unlocked = true;
                        SaveDataManager.singleton.saveData.NewSummonerUnlock();
                        SaveDataManager.singleton.saveData.summonerData[lootList[i].summonerID].startTime.FromSystemTime(DateTime.Now.ToUniversalTime());

                        lootList[i].amount--;
                        lootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[lootList[i].summonerID].totalCard += lootList[i].amount;
                    SummonerManager.singleton.summonerList[lootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.MinionCard:
                    if (!SummonerManager.singleton.summonerList[lootList[i].summonerID].minion[lootList[i].minionID].unlocked)
                    {
                        lootList[i].amount--;
                        SummonerManager.singleton.summonerList[lootList[i].summonerID].minion[lootList[i].minionID].unlocked = true;
                        lootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[lootList[i].summonerID].minion[lootList[i].minionID].totalPieces += lootList[i].amount;
                    SummonerManager.singleton.summonerList[lootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.EnhancementCard:
                    if (!EquippedEnhancementHolder.instance.enhancements[lootList[i].enhancementID].isUnlocked)
                    {
                        lootList[i].amount--;
                        EquippedEnhancementHolder.instance.enhancements[lootList[i].enhancementID].LevelUp();
                        lootList[i].isNew = true;

                    }
                    EquippedEnhancementHolder.instance.enhancements[lootList[i].enhancementID].currentPieces += lootList[i].amount;
                    SaveDataManager.singleton.saveData.enhancementData[lootList[i].enhancementID].unLocked = true;
                    SaveDataManager.singleton.saveData.enhancementData[lootList[i].enhancementID].totalPieces = EquippedEnhancementHolder.instance.enhancements[lootList[i].enhancementID].currentPieces;
                    SaveDataManager.singleton.saveData.enhancementData[lootList[i].enhancementID].level = EquippedEnhancementHolder.instance.enhancements[lootList[i].enhancementID].level;
                    break;
            }
        }
    }

    /// <summary>
    /// Tutorial paid chest: five single minion cards from world 0 for 8 diamonds, revealed one at a
    /// time as a premium chest.
    /// </summary>
    public void GetPremiumTutorialReward()
    {
        // The 8 diamonds are taken from save data here; SpawnSpendDiamondText only floats -8 and
        // refreshes the display.
        SaveDataManager.singleton.saveData.totalDiamond -= 8;
        SpawnSpendDiamondText(8);
        isPremium = true;
        premiumLootList.Clear();
        lootAmount = new List<int>();
        lootAmount.Clear();
        // Five draws with replacement, so the same minion may come twice. The first copy of a
        // locked minion unlocks it, adds 0 and is shown as new; the second adds 1 piece.
        for (int i = 0; i < 5; i++)
        {


            int random = UnityEngine.Random.Range(0, LootTable.singleton.worldList[0].minionCardLoot.Length);
            premiumLootList.Add(new Loot(LootTable.singleton.worldList[0].minionCardLoot[random]));
            premiumLootList[i].amount = 1;

            // Every entry records 1, so each reveal shows x 1.
            lootAmount.Add(premiumLootList[i].amount);

            switch (premiumLootList[i].type)
            {
                case Loot.LootType.summonerCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked)
                    {
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked = true;
                        SaveDataManager.singleton.saveData.NewSummonerUnlock();

                        SaveDataManager.singleton.saveData.summonerData[premiumLootList[i].summonerID].startTime.FromSystemTime(DateTime.Now.ToUniversalTime());

                        premiumLootList[i].amount--;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].totalCard += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.MinionCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked)
                    {
                        premiumLootList[i].amount--;
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked = true;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].totalPieces += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.EnhancementCard:
                    if (!EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].isUnlocked)
                    {
                        premiumLootList[i].amount--;
                        EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].LevelUp();
                        premiumLootList[i].isNew = true;
                    }
                    EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces += premiumLootList[i].amount;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].unLocked = true;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].totalPieces = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].level = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].level;
                    break;
            }
        }

        // With isPremium set, BtnGetReward walks all five entries, and reaching 5 in the tutorial
        // ends it.
        currentReward = 0;
        StartCoroutine(IEnShowNextReward());
    }

    /// <summary>
    /// Splits _numberOfLoots cards across the loot list from GetLootList(3), grouping repeats into
    /// one entry each, then credits and reveals them.
    /// </summary>
    public void GetPremiumReward( int _numberOfLoots )
    {
        isPremium = true;
        premiumLootList = new List<Loot>();
        premiumLootList.Clear();
        lootAmount = new List<int>();
        lootAmount.Clear();

        // The list needs at least one entry when _numberOfLoots is above zero, since every draw
        // indexes it.
        List<Loot> lootChances = LootTable.singleton.GetLootList(3);
        int[] lootAmounts = new int[lootChances.Count];


        // Each card picks an entry independently. 5 cards over 4 entries drawing 2, 0, 2, 3, 2
        // give counts [1, 0, 3, 1].
        for (int i = 0; i < _numberOfLoots; i++)
        {
            int index = UnityEngine.Random.Range(0, lootChances.Count);

            lootAmounts[index]++;
        }

        // Entries that drew nothing are skipped, so that example yields three loots with amounts
        // 1, 3 and 1, in table order.
        for (int i = 0; i < lootAmounts.Length; i++)
        {
            if (lootAmounts[i] > 0)
            {
                premiumLootList.Add(new Loot(lootChances[i]));
                premiumLootList[premiumLootList.Count - 1].amount = lootAmounts[i];
            }
        }

        for (int i = 0; i < premiumLootList.Count; i++)
        {
            lootAmount.Add(premiumLootList[i].amount);

            switch (premiumLootList[i].type)
            {
                case Loot.LootType.summonerCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked)
                    {
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked = true;
                        SaveDataManager.singleton.saveData.NewSummonerUnlock();

                        SaveDataManager.singleton.saveData.summonerData[premiumLootList[i].summonerID].startTime.FromSystemTime(DateTime.Now.ToUniversalTime());

                        premiumLootList[i].amount--;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].totalCard += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.MinionCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked)
                    {
                        premiumLootList[i].amount--;
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked = true;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].totalPieces += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.EnhancementCard:
                    if (!EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].isUnlocked)
                    {
                        premiumLootList[i].amount--;
                        EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].LevelUp();
                        premiumLootList[i].isNew = true;
                    }
                    EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces += premiumLootList[i].amount;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].unLocked = true;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].totalPieces = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].level = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].level;
                    break;
            }
        }

        currentReward = 0;
        StartCoroutine(IEnShowNextReward());
    }

    /// <summary>
    /// First IAP chest: always five cards, at most one a summoner card and the rest spread over 1
    /// to 3 distinct minions by default.
    /// </summary>
    public void GetPremiumReward1()
    {
        isPremium = true;
        premiumLootList = new List<Loot>();
        premiumLootList.Clear();
        lootAmount = new List<int>();
        lootAmount.Clear();

        List<Loot> sLootChances = LootTable.singleton.GetSLootList(3);
        List<Loot> mLootChances = LootTable.singleton.GetMLootList(3);

        // Random.Range(0, 2) gives 0 or 1 summoner cards.
        int numberOfS = UnityEngine.Random.Range(0, 2);

        int sSelectedIndex = 0;

        int numberOfM = UnityEngine.Random.Range(chest1MinMinion, chest1MaxMinion + 1); //will consist of between 1 and 3

        int[] mIndexes = new int[numberOfM];
        int[] mAmounts = new int[numberOfM];

        // Only when a summoner card is rolled is its entry drawn; otherwise index 0 is left
        // unused.
        if (numberOfS == 1) sSelectedIndex = UnityEngine.Random.Range(0, sLootChances.Count);

        List<int> tempList = new List<int>();
        // Redraws until each index is new, so mLootChances must hold at least numberOfM entries or
        // this loop never ends.
        for (int i = 0; i < numberOfM; i++)
        {
            int index = UnityEngine.Random.Range(0, mLootChances.Count);
            if (tempList.Count > 0)
            {
                while (tempList.Contains(index))
                {
                    index = UnityEngine.Random.Range(0, mLootChances.Count);
                }
            }
            tempList.Add(index);
            mIndexes[i] = index;
        }


        // 5 cards in total. With 1 summoner card and 2 minions: the pool is 4, each minion gets 1,
        // leaving 2 to spread, e.g. [2, 2] or [3, 1].
        int mCardPool = 5 - numberOfS;

        for (int i = 0; i < mAmounts.Length; i++)
        {
            mAmounts[i] = 1;
        }
        mCardPool -= numberOfM;


        // Each remaining card goes to a random minion entry, so one entry may take all of them.
        while (mCardPool > 0)
        {
            int index = UnityEngine.Random.Range(0, mAmounts.Length);
            mAmounts[index]++;

            mCardPool--;
        }

        #region add premium loot
        // The summoner card, if any, comes first in the list and so is revealed first.
        if (numberOfS != 0) //Add S premium loot to the list
        {
            Loot sLoot = new Loot(sLootChances[sSelectedIndex]);
            sLoot.amount = numberOfS;
            premiumLootList.Add(sLoot);
        }

        for (int i = 0; i < numberOfM; i++)
        {
            Loot mLoot = new Loot(mLootChances[mIndexes[i]]);
            mLoot.amount = mAmounts[i];
            premiumLootList.Add(mLoot);
        }
        #endregion

        for (int i = 0; i < premiumLootList.Count; i++)
        {
            lootAmount.Add(premiumLootList[i].amount);

            switch (premiumLootList[i].type)
            {
                case Loot.LootType.summonerCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked)
                    {
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked = true;
                        SaveDataManager.singleton.saveData.NewSummonerUnlock();

                        SaveDataManager.singleton.saveData.summonerData[premiumLootList[i].summonerID].startTime.FromSystemTime(DateTime.Now.ToUniversalTime());

                        premiumLootList[i].amount--;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].totalCard += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.MinionCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked)
                    {
                        premiumLootList[i].amount--;
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked = true;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].totalPieces += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.EnhancementCard:
                    if (!EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].isUnlocked)
                    {
                        premiumLootList[i].amount--;
                        EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].LevelUp();
                        premiumLootList[i].isNew = true;
                    }
                    EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces += premiumLootList[i].amount;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].unLocked = true;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].totalPieces = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].level = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].level;
                    break;
            }
        }

        currentReward = 0;
        StartCoroutine(IEnShowNextReward());
    }

    /// <summary>
    /// Second IAP chest: 15 cards made of 1 or 2 summoner cards, one enhancement card, and the rest
    /// over 3 to 5 distinct minions by default.
    /// </summary>
    public void GetPremiumReward2()
    {
        isPremium = true;
        premiumLootList = new List<Loot>();
        premiumLootList.Clear();
        lootAmount = new List<int>();
        lootAmount.Clear();

        List<Loot> sLootChances = LootTable.singleton.GetSLootList(3);
        List<Loot> mLootChances = LootTable.singleton.GetMLootList(3);
        List<Loot> eLootChances = LootTable.singleton.GetELootList(3);

        // Random.Range(1, 3) gives 1 or 2 summoner cards.
        int numberOfS = UnityEngine.Random.Range(1, 3); //will consist between normal S and minions

        int[] sIndex, sAmount;

        int numberOfM = UnityEngine.Random.Range(chest2MinMinion, chest2MaxMinion + 1);
        // One entry when there is one summoner card, otherwise between 1 and chest2MaxSummoner
        // entries.
        int numberOfSEntries = numberOfS == 1 ? 1 : UnityEngine.Random.Range(1, chest2MaxSummoner + 1);
        int[] mIndexes = new int[numberOfM];
        int[] mAmounts = new int[numberOfM];

        sIndex = new int[numberOfSEntries];
        sAmount = new int[numberOfSEntries];

        List<int> tempList = new List<int>();

        // Distinct summoner entries are required. sLootChances must hold at least numberOfSEntries
        // entries, or the retry loop never ends.
        for (int i = 0; i < numberOfSEntries; i++)
        {
            int index = UnityEngine.Random.Range(0, sLootChances.Count);
            if (tempList.Count > 0)
            {
                while (tempList.Contains(index))
                {
                    index = UnityEngine.Random.Range(0, sLootChances.Count);
                }
            }
            tempList.Add(index);
            sIndex[i] = index;
        }

        tempList = new List<int>();
        tempList.Clear();

        // Distinct minion picks; mLootChances must hold at least numberOfM entries or the retry
        // loop never ends.
        for (int i = 0; i < numberOfM; i++)
        {
            int index = UnityEngine.Random.Range(0, mLootChances.Count);
            if (tempList.Count > 0)
            {
                while (tempList.Contains(index))
                {
                    index = UnityEngine.Random.Range(0, mLootChances.Count);
                }
            }
            tempList.Add(index);
            mIndexes[i] = index;
        }


        // With 2 summoner cards and 4 minions: 15 - 2 - 1 = 12 minion cards, 4 given one each and
        // 8 spread at random. Total 2 + 12 + 1 = 15.
        int mCardPool = (15 - numberOfS) - 1; //total count of s LOOTS is 15, 1 of them will be from enhanchment

        if (numberOfSEntries >= 0)
        {
            for (int i = 0; i < sAmount.Length; i++)
            {
                // Each summoner entry starts with one card before the surplus is spread.
                sAmount[i] = 1;
            }
            // The surplus after one card per entry. If numberOfSEntries is larger than numberOfS,
            // this goes negative and the loop is skipped, so each entry still keeps one card.
            numberOfS -= numberOfSEntries;
            while (numberOfS > 0)
            {
                int index = UnityEngine.Random.Range(0, sAmount.Length);
                sAmount[index]++;

                numberOfS--;
            }
        }

        for (int i = 0; i < mAmounts.Length; i++)
        {
            mAmounts[i] = 1;
        }
        mCardPool -= numberOfM;


        while (mCardPool > 0)
        {
            int index = UnityEngine.Random.Range(0, mAmounts.Length);
            mAmounts[index]++;

            mCardPool--;
        }

        #region add premium loot

        // List order, and so reveal order, is summoners, then minions, then the enhancement.
        for (int i = 0; i < numberOfSEntries; i++)
        {
            Loot sLoot = new Loot(sLootChances[sIndex[i]]);
            sLoot.amount = sAmount[i];
            premiumLootList.Add(sLoot);
        }

        for (int i = 0; i < numberOfM; i++)
        {
            Loot mLoot = new Loot(mLootChances[mIndexes[i]]);
            mLoot.amount = mAmounts[i];
            premiumLootList.Add(mLoot);
        }



        // A single enhancement card drawn from the whole enhancement list.
        Loot eLoot = new Loot(eLootChances[UnityEngine.Random.Range(0, eLootChances.Count)]);

        // Logs the drawn enhancement's name and id.
        Debug.Log(eLoot.name + "[" + eLoot.enhancementID + "]");

        eLoot.amount = 1;
        premiumLootList.Add(eLoot);
        #endregion

        for (int i = 0; i < premiumLootList.Count; i++)
        {
            lootAmount.Add(premiumLootList[i].amount);

            switch (premiumLootList[i].type)
            {
                case Loot.LootType.summonerCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked)
                    {
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked = true;
                        SaveDataManager.singleton.saveData.NewSummonerUnlock();

                        SaveDataManager.singleton.saveData.summonerData[premiumLootList[i].summonerID].startTime.FromSystemTime(DateTime.Now.ToUniversalTime());

                        premiumLootList[i].amount--;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].totalCard += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.MinionCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked)
                    {
                        premiumLootList[i].amount--;
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked = true;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].totalPieces += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.EnhancementCard:
                    if (!EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].isUnlocked)
                    {
                        premiumLootList[i].amount--;
                        EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].LevelUp();
                        premiumLootList[i].isNew = true;
                    }
                    EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces += premiumLootList[i].amount;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].unLocked = true;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].totalPieces = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].level = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].level;
                    break;
            }
        }

        currentReward = 0;
        StartCoroutine(IEnShowNextReward());
    }

    /// <summary>
    /// Third IAP chest: 30 cards made of 2 to 5 summoner cards over at least two distinct
    /// summoners, two enhancement cards, and the rest over 5 to 8 distinct minions by default.
    /// </summary>
    public void GetPremiumReward3()
    {
        isPremium = true;
        premiumLootList = new List<Loot>();
        premiumLootList.Clear();
        lootAmount = new List<int>();
        lootAmount.Clear();

        List<Loot> sLootChances = LootTable.singleton.GetSLootList(3);
        List<Loot> mLootChances = LootTable.singleton.GetMLootList(3);
        List<Loot> eLootChances = LootTable.singleton.GetELootList(3);
        // Random.Range(2, 6) gives 2 to 5 summoner cards.
        int numberOfS = UnityEngine.Random.Range(2, 6); //will consist between normal S and minions

        int[] sIndex, sAmount;

        int numberOfM = UnityEngine.Random.Range(chest3MinMinion, chest3MaxMinion + 1);
        // At least 2 distinct summoner entries, up to chest3MaxSummoner and no more than the
        // summoner cards. Each gets one card before any surplus is spread.
        int numberOfSEntries = numberOfS == 1 ? 1 : UnityEngine.Random.Range(2, Math.Min(chest3MaxSummoner, numberOfS) + 1);
        int[] mIndexes = new int[numberOfM];
        int[] mAmounts = new int[numberOfM];

        sIndex = new int[numberOfSEntries];
        sAmount = new int[numberOfSEntries];

        // Two enhancement draws, compared below to decide whether they become one entry or two.
        int[] eIndex = new int[2];

        // Stores the candidate list this chest drew summoners from.
        checkLoot = sLootChances;

        List<int> tempList = new List<int>();

        // Distinct summoner picks; sLootChances must hold at least numberOfSEntries entries, at
        // least two, or the retry loop never ends.
        for (int i = 0; i < numberOfSEntries; i++)
        {
            int index = UnityEngine.Random.Range(0, sLootChances.Count);
            if (tempList.Count > 0)
            {
                while (tempList.Contains(index))
                {
                    index = UnityEngine.Random.Range(0, sLootChances.Count);
                }
            }
            tempList.Add(index);
            sIndex[i] = index;
        }

        tempList = new List<int>();
        tempList.Clear();

        for (int i = 0; i < numberOfM; i++)
        {
            int index = UnityEngine.Random.Range(0, mLootChances.Count);
            if (tempList.Count > 0)
            {
                while (tempList.Contains(index))
                {
                    index = UnityEngine.Random.Range(0, mLootChances.Count);
                }
            }
            tempList.Add(index);
            mIndexes[i] = index;
        }

        // Drawn independently, so both may land on the same enhancement.
        for (int i = 0; i < eIndex.Length; i++)
        {
            eIndex[i] = UnityEngine.Random.Range(0, eLootChances.Count);
        }

        // With 4 summoner cards and 6 minions: 30 - 4 - 2 = 24 minion cards, 6 given one each and
        // 18 spread. Total 4 + 24 + 2 = 30.
        int mCardPool = (30 - numberOfS) - 2; //total count of s LOOTS is 30, 2 of them will be from enhanchment

        if (numberOfSEntries >= 0)
        {
            for (int i = 0; i < sAmount.Length; i++)
            {
                sAmount[i] = 1;
            }
            // With 4 cards over 3 entries: each gets 1 and the one left over goes to a random
            // entry.
            numberOfS -= numberOfSEntries;
            while (numberOfS > 0)
            {
                int index = UnityEngine.Random.Range(0, sAmount.Length);
                sAmount[index]++;

                numberOfS--;
            }
        }

        for (int i = 0; i < mAmounts.Length; i++)
        {
            mAmounts[i] = 1;
        }
        mCardPool -= numberOfM;


        while (mCardPool > 0)
        {
            int index = UnityEngine.Random.Range(0, mAmounts.Length);
            mAmounts[index]++;

            mCardPool--;
        }

        #region add premium loot

        for (int i = 0; i < numberOfSEntries; i++)
        {
            Loot sLoot = new Loot(sLootChances[sIndex[i]]);
            sLoot.amount = sAmount[i];
            premiumLootList.Add(sLoot);
        }

        for (int i = 0; i < numberOfM; i++)
        {
            Loot mLoot = new Loot(mLootChances[mIndexes[i]]);
            mLoot.amount = mAmounts[i];
            premiumLootList.Add(mLoot);
        }

        // Different draws give two entries of one card each. Equal draws are replaced by a fresh
        // random draw worth two cards, which may differ from the repeated one.
        if (eIndex[0] != eIndex[1])
        {
            for (int i = 0; i < eIndex.Length; i++)
            {
                Loot eLoot = new Loot(eLootChances[eIndex[i]]);

                eLoot.amount = 1;
                premiumLootList.Add(eLoot);
            }  
        }
        else
        {
            Loot eLoot = new Loot(eLootChances[UnityEngine.Random.Range(0, eLootChances.Count)]);
            eLoot.amount = 2;
            premiumLootList.Add(eLoot);
        }

        #endregion

        for (int i = 0; i < premiumLootList.Count; i++)
        {
            lootAmount.Add(premiumLootList[i].amount);

            switch (premiumLootList[i].type)
            {
                case Loot.LootType.summonerCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked)
                    {
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked = true;
                        SaveDataManager.singleton.saveData.NewSummonerUnlock();

                        SaveDataManager.singleton.saveData.summonerData[premiumLootList[i].summonerID].startTime.FromSystemTime(DateTime.Now.ToUniversalTime());

                        premiumLootList[i].amount--;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].totalCard += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.MinionCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked)
                    {
                        premiumLootList[i].amount--;
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked = true;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].totalPieces += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.EnhancementCard:
                    if (!EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].isUnlocked)
                    {
                        premiumLootList[i].amount--;
                        EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].LevelUp();
                        premiumLootList[i].isNew = true;
                    }
                    EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces += premiumLootList[i].amount;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].unLocked = true;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].totalPieces = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].level = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].level;
                    break;
            }
        }

        currentReward = 0;
        StartCoroutine(IEnShowNextReward());
    }

    /// <summary>
    /// World chest: the same draws and counts as GetPremiumReward2, 15 cards with one enhancement
    /// card, but from the lists for _world and using the chest2 minion and summoner bounds.
    /// </summary>
    public void GetPremiumWorldReward(int _world)
    {
        isPremium = true;
        premiumLootList = new List<Loot>();
        premiumLootList.Clear();
        lootAmount = new List<int>();
        lootAmount.Clear();

        // All three world lists must be non-empty, and the summoner and minion lists must hold at
        // least as many entries as distinct picks, or the retry loops never end.
        List<Loot> sLootChances = LootTable.singleton.GetWSLootList(_world);
        List<Loot> mLootChances = LootTable.singleton.GetWMLootList(_world);
        List<Loot> eLootChances = LootTable.singleton.GetWELootList(_world);

        int numberOfS = UnityEngine.Random.Range(1, 3); //will consist between normal S and minions

        int[] sIndex, sAmount;

        int numberOfM = UnityEngine.Random.Range(chest2MinMinion, chest2MaxMinion + 1);
        int numberOfSEntries = numberOfS == 1 ? 1 : UnityEngine.Random.Range(1, chest2MaxSummoner + 1);
        int[] mIndexes = new int[numberOfM];
        int[] mAmounts = new int[numberOfM];

        sIndex = new int[numberOfSEntries];
        sAmount = new int[numberOfSEntries];

        List<int> tempList = new List<int>();

        for (int i = 0; i < numberOfSEntries; i++)
        {
            int index = UnityEngine.Random.Range(0, sLootChances.Count);
            if (tempList.Count > 0)
            {
                while (tempList.Contains(index))
                {
                    index = UnityEngine.Random.Range(0, sLootChances.Count);
                }
            }
            tempList.Add(index);
            sIndex[i] = index;
        }

        tempList = new List<int>();
        tempList.Clear();

        for (int i = 0; i < numberOfM; i++)
        {
            int index = UnityEngine.Random.Range(0, mLootChances.Count);
            if (tempList.Count > 0)
            {
                while (tempList.Contains(index))
                {
                    index = UnityEngine.Random.Range(0, mLootChances.Count);
                }
            }
            tempList.Add(index);
            mIndexes[i] = index;
        }


        // 15 cards as in GetPremiumReward2: with 1 summoner card and 5 minions, 13 minion cards, 5
        // given one each and 8 spread.
        int mCardPool = (15 - numberOfS) - 1; //total count of s LOOTS is 15, 1 of them will be from enhanchment

        if (numberOfSEntries >= 0)
        {
            for (int i = 0; i < sAmount.Length; i++)
            {
                sAmount[i] = 1;
            }
            numberOfS -= numberOfSEntries;
            while (numberOfS > 0)
            {
                int index = UnityEngine.Random.Range(0, sAmount.Length);
                sAmount[index]++;

                numberOfS--;
            }

        }

        for (int i = 0; i < mAmounts.Length; i++)
        {
            mAmounts[i] = 1;
        }
        mCardPool -= numberOfM;


        while (mCardPool > 0)
        {
            int index = UnityEngine.Random.Range(0, mAmounts.Length);
            mAmounts[index]++;

            mCardPool--;
        }

        #region add premium loot

        for (int i = 0; i < numberOfSEntries; i++)
        {
            Loot sLoot = new Loot(sLootChances[sIndex[i]]);
            sLoot.amount = sAmount[i];
            premiumLootList.Add(sLoot);
        }

        for (int i = 0; i < numberOfM; i++)
        {
            Loot mLoot = new Loot(mLootChances[mIndexes[i]]);
            mLoot.amount = mAmounts[i];
            premiumLootList.Add(mLoot);
        }



        // One enhancement card from the world's list, appended last.
        Loot eLoot = new Loot(eLootChances[UnityEngine.Random.Range(0, eLootChances.Count)]);

        eLoot.amount = 1;
        premiumLootList.Add(eLoot);
        #endregion

        // Crediting follows GetRewardAndCountDown, so first-time unlocks consume one card and are
        // marked new.
        for (int i = 0; i < premiumLootList.Count; i++)
        {
            lootAmount.Add(premiumLootList[i].amount);

            switch (premiumLootList[i].type)
            {
                case Loot.LootType.summonerCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked)
                    {
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].unlocked = true;
                        SaveDataManager.singleton.saveData.NewSummonerUnlock();

                        SaveDataManager.singleton.saveData.summonerData[premiumLootList[i].summonerID].startTime.FromSystemTime(DateTime.Now.ToUniversalTime());

                        premiumLootList[i].amount--;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].totalCard += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.MinionCard:
                    if (!SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked)
                    {
                        premiumLootList[i].amount--;
                        SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].unlocked = true;
                        premiumLootList[i].isNew = true;
                    }
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].minion[premiumLootList[i].minionID].totalPieces += premiumLootList[i].amount;
                    SummonerManager.singleton.summonerList[premiumLootList[i].summonerID].UpdateSummonerData();
                    break;
                case Loot.LootType.EnhancementCard:
                    if (!EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].isUnlocked)
                    {
                        premiumLootList[i].amount--;
                        EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].LevelUp();
                        premiumLootList[i].isNew = true;
                    }
                    EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces += premiumLootList[i].amount;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].unLocked = true;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].totalPieces = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].currentPieces;
                    SaveDataManager.singleton.saveData.enhancementData[premiumLootList[i].enhancementID].level = EquippedEnhancementHolder.instance.enhancements[premiumLootList[i].enhancementID].level;
                    break;
            }
        }

        currentReward = 0;
        StartCoroutine(IEnShowNextReward());
    }

    /// <summary>
    /// Floats +amount at the gold text spot, then IEnWaitAndAddGold refreshes the display half a
    /// second later. isPurchase selects that coroutine's refresh-only path; the soul and diamond
    /// versions below follow the same pattern.
    /// </summary>
    public void SpawnRewardGoldText( int _amount, bool isPurchase = false )
    {
        UIElementSpawner.singleton.SpawnText(goldTextPos.anchoredPosition, "+" + _amount.ToString(), goldTextColor);
        StartCoroutine(IEnWaitAndAddGold(_amount, isPurchase));
    }

    public void SpawnRewardSoulText( int _amount, bool isPurchase = false )
    {
        UIElementSpawner.singleton.SpawnText(soulTextPos.anchoredPosition, "+" + _amount.ToString(), soulTextColor);
        StartCoroutine(IEnWaitAndAddSoul(_amount, isPurchase));
    }

    public void SpawnRewardDiamondText(int _amount, bool isPurchase = false)
    {
        UIElementSpawner.singleton.SpawnText(diamondTextPos.anchoredPosition, "+" + _amount.ToString(), diamondTextColor);
        StartCoroutine(IEnWaitAndAddDiamond(_amount, isPurchase));
    }

    /// <summary>
    /// The amount is used only for the floating text; this method changes no balance and only
    /// refreshes the display after half a second.
    /// </summary>
    public void SpawnSpendGoldText( int _amount )
    {
        UIElementSpawner.singleton.SpawnText(goldTextPos.anchoredPosition, "-" + _amount.ToString(), goldTextColor);
        StartCoroutine(IEnWaitAndSpendGold());
    }

    public void SpawnSpendSoulText( int _amount )
    {
        UIElementSpawner.singleton.SpawnText(soulTextPos.anchoredPosition, "-" + _amount.ToString(), soulTextColor);
        StartCoroutine(IEnWaitAndSpendSoul());
    }

    public void SpawnSpendDiamondText(int _amount)
    {
        UIElementSpawner.singleton.SpawnText(diamondTextPos.anchoredPosition, "-" + _amount.ToString(), diamondTextColor);
        StartCoroutine(IEnWaitAndSpendDiamond());
    }

    /// <summary>
    /// Called when the player collects the item on screen. It hides or hands off the current step,
    /// starts the next reveal while steps remain, and drives the tutorial hooks.
    /// </summary>
    public void BtnGetReward()
    {
        // Incremented first, so currentReward - 1 is the step being collected and currentReward
        // the one about to be shown.
        currentReward++;

        if (!isPremium)
        {
            switch (currentReward - 1)
            {
                case 0:
                    resourceButton.gameObject.SetActive(false);
                    resourceHolder.gameObject.SetActive(false);
                    // The resource object spawns at the button's position, and Activate receives
                    // the rolled amount.
                    RewardObject gold = (RewardObject)goldPool.SpawnUIObjectAndReturn(resourceButton.GetComponent<RectTransform>().anchoredPosition);
                    gold.Activate(rewardGold, false);
                    break;
                case 1:
                    resourceButton.gameObject.SetActive(false);
                    resourceHolder.gameObject.SetActive(false);
                    RewardObject soul = (RewardObject)soulPool.SpawnUIObjectAndReturn(resourceButton.GetComponent<RectTransform>().anchoredPosition);
                    soul.Activate(rewardSoul, false);
                    break;
                case 2:
                    resourceButton.gameObject.SetActive(false);
                    resourceHolder.gameObject.SetActive(false);

                    RewardObject diamond = (RewardObject)diamondPool.SpawnUIObjectAndReturn(resourceButton.GetComponent<RectTransform>().anchoredPosition);
                    diamond.Activate(rewardDiamond, false);
                    break;
                case 3:
                case 4:
                    {
                        // currentReward - 4 maps step 3 to card 0 and step 4 to card 1, and only
                        // the panel that card used is hidden.
                        if (lootList[currentReward - 4].isNew)
                        {
                            newCardEffect.SetActive(false);
                            showLootGO[0].SetActive(false);
                        }
                        else
                        {
                            showLootGO[1].SetActive(false);
                        }
                    }
                    break;
            }
        }
        else
        {
            // The panel to hide is the one IEnShowNextReward chose for this entry through its
            // isNew flag.
            if (premiumLootList[currentReward - 1].isNew)
            {
                newCardEffect.SetActive(false);
                showLootGO[0].SetActive(false);
            }
            else
            {
                showLootGO[1].SetActive(false);
            }
        }

        if (!isPremium)
        {
            // Free chests have five steps. After the fifth, clearing showingReward lets
            // GetRewardAndCountDown run again.
            if (currentReward < 5)
            {
                StartCoroutine(IEnShowNextReward());
            }
            else
            {
                showingReward = false;
            }
        }
        else
        {
            // Premium chests stop after their last entry; showingReward is not touched on this
            // path.
            if (currentReward < premiumLootList.Count) StartCoroutine(IEnShowNextReward());
        }

        // During the tutorial, finishing the five free steps points to the shop, and collecting
        // the fifth premium card ends the tutorial.
        if (SummonerUIManager.singleton.isTutorial)
        {
            if (!isPremium)
            {
                if (currentReward >= 5)
                {
                    Home2TutorialManager.singleton.ActiveShopIndicator();
                }
            }
            else
            {
                if (currentReward >= 5)
                {
                    Home2TutorialManager.singleton.EndTutorial();
                }
            }
        }
    }

    public void BtnWatchVideo()
    {
        // The panel is closed before the ad so it is not left open behind it; ReduceChestTime runs
        // only if the ad reports a finished reward.
        watchVideoPanel.SetActive(false);
        TSAdsManager.singleton.ShowRewardedAds();
    }

    public void BtnCancelWatchVideo()
    {
        watchVideoPanel.SetActive(false);
        // Unsubscribes under the same condition GetRewardAndCountDown used to subscribe.
        if (chestVideoReady) TSAdsManager.singleton.onRewardedAdsFinish -= ReduceChestTime;
    }

    /// <summary>
    /// Handler for a finished rewarded ad. It removes itself first, so one ad shortens the chest
    /// once, moves the chest ready time back by the reduce amount, and restarts the ad cooldown
    /// from now.
    /// </summary>
    private void ReduceChestTime()
    {
        TSAdsManager.singleton.onRewardedAdsFinish -= ReduceChestTime;
        // Update picks up the earlier time on its next frame. A chest due at 14:00 reduced by 2 h
        // is due at 12:00, so at 12:30 it shows OPEN at once.
        chestRewardReadyTime = GetReducedTime(chestRewardReadyTime, chestVideoReduceHour, chestVideoReduceMin);
        SaveDataManager.singleton.saveData.chestRewardTime.FromSystemTime(chestRewardReadyTime);

        chestVideoReadyTime = GetAdvanceTime(DateTime.Now.ToUniversalTime(), chestVideoCdHour, chestVideoCdMin);
        SaveDataManager.singleton.saveData.chestVideoReadyTime.FromSystemTime(chestVideoReadyTime);

        // Written at once rather than through CheckSave, so the shortened time and new ad cooldown
        // are stored right away.
        SaveDataManager.singleton.SaveFile();
        // Cleared so Update starts recomputing the ad cooldown from the new ready time.
        chestVideoReady = false;
    }

    /// <summary>
    /// Waits half a second, which lets the floating text play before the display changes.
    /// </summary>
    IEnumerator IEnWaitAndAddGold( int _amount, bool isPurchase = false )
    {
        yield return new WaitForSeconds(0.5f);

        // A reward passes the amount to the display and requests a save. A purchase passes 0 and
        // rechecks shop affordability with no save request.
        if (!isPurchase) HomeDisplayUI.Singleton.UpdateGold(_amount);
        else
        {
            ShopManager.singleton.CheckEnoughGold();
            HomeDisplayUI.Singleton.UpdateGold(0);
        }

        if(!isPurchase)CheckSave();
    }

    IEnumerator IEnWaitAndAddSoul( int _amount, bool isPurchase = false )
    {
        yield return new WaitForSeconds(0.5f);

        if (!isPurchase) HomeDisplayUI.Singleton.UpdateSoul(_amount);
        else
        {
            HomeDisplayUI.Singleton.UpdateSoul(0);
        }

        if(!isPurchase)CheckSave();
    }

    IEnumerator IEnWaitAndAddDiamond(int _amount, bool isPurchase = false)
    {
        yield return new WaitForSeconds(0.5f);

        if (!isPurchase) HomeDisplayUI.Singleton.UpdateDiamond(_amount);
        else
        {
            ShopManager.singleton.CheckEnoughDiamond();
            HomeDisplayUI.Singleton.UpdateDiamond(0);
        }
        
        if(!isPurchase)CheckSave();
    }

    /// <summary>
    /// Refresh only: the display is updated with 0 after half a second; the balance was changed by
    /// the caller.
    /// </summary>
    IEnumerator IEnWaitAndSpendGold()
    {
        yield return new WaitForSeconds(0.5f);

        HomeDisplayUI.Singleton.UpdateGold(0);
    }

    IEnumerator IEnWaitAndSpendSoul()
    {
        yield return new WaitForSeconds(0.5f);

        HomeDisplayUI.Singleton.UpdateSoul(0);
    }

    IEnumerator IEnWaitAndSpendDiamond()
    {
        yield return new WaitForSeconds(0.5f);

        HomeDisplayUI.Singleton.UpdateDiamond(0);
    }

    /// <summary>
    /// Debounced save. The write happens three seconds after the last CheckSave, since each call
    /// during the wait resets pendingTime to 3, and a steady stream of calls keeps postponing it.
    /// </summary>
    IEnumerator IEnWaitAndSaveFile()
    {
        savePending = true;
        pendingTime = 3;
        while(pendingTime > 0)
        {
            yield return null;
            // Counts down with frame time, so the wait follows the game clock rather than wall
            // time.
            pendingTime -= Time.deltaTime;
        }

        SaveDataManager.singleton.SaveFile();
        savePending = false;
        Debug.Log("Saved");
    }

    /// <summary>
    /// Shows the item for currentReward after 0.25 s. Free chests show gold, soul and diamond on
    /// the shared button, then their two cards; premium chests show premiumLootList[currentReward].
    /// </summary>
    IEnumerator IEnShowNextReward()
    {
        yield return new WaitForSeconds(0.25f);

        if (!isPremium)
        {
            switch (currentReward)
            {
                case 0:
                    resourceButton.sprite = goldSprite;
                    resourceButton.gameObject.SetActive(true);
                    resourceHolder.gameObject.SetActive(true);
                    break;
                case 1:
                    resourceButton.sprite = soulSprite;
                    resourceButton.gameObject.SetActive(true);
                    resourceHolder.gameObject.SetActive(true);
                    break;
                case 2:
                    resourceButton.sprite = diamondSprite;
                    resourceButton.gameObject.SetActive(true);
                    resourceHolder.gameObject.SetActive(true);
                    break;
                case 3:
                case 4:
                    // Steps 3 and 4 map to lootList entries 0 and 1.
                    int index = currentReward - 3;
                    if (lootList[index].isNew)
                    {
                        lootPic[0].sprite = lootList[index].lootSprite;
                        // The reveal shows lootAmount, the count as rolled, not the loot's amount
                        // after an unlock took one card.
                        lootAmountText[0].text = "x " + lootAmount[index].ToString();
                        newCardEffect.SetActive(true);
                        // New cards play the effect for newCardShowTime seconds before their panel
                        // appears.
                        yield return new WaitForSeconds(newCardShowTime);
                        showLootGO[0].SetActive(true);
                    }
                    else
                    {
                        lootPic[1].sprite = lootList[index].lootSprite;
                        lootAmountText[1].text = "x " + lootAmount[index].ToString();
                        showLootGO[1].SetActive(true);
                    }
                    break;
            }
        }
        else
        {
            // currentReward must be below premiumLootList.Count; BtnGetReward only starts this
            // coroutine when it is.
            if (premiumLootList[currentReward].isNew)
            {
                lootPic[0].sprite = premiumLootList[currentReward].lootSprite;
                lootAmountText[0].text = "x " + lootAmount[currentReward].ToString();
                newCardEffect.SetActive(true);
                yield return new WaitForSeconds(newCardShowTime);
                showLootGO[0].SetActive(true);
            }
            else
            {
                lootPic[1].sprite = premiumLootList[currentReward].lootSprite;
                lootAmountText[1].text = "x " + lootAmount[currentReward].ToString();
                showLootGO[1].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Anchored positions of the resource icons, returned for callers that move UI toward them.
    /// </summary>
    public Vector2 GetGoldPos()
    {
        return goldPos.anchoredPosition;
    }

    public Vector2 GetSoulPos()
    {
        return soulPos.anchoredPosition;
    }

    public Vector2 GetDiamondPos()
    {
        return diamondPos.anchoredPosition;
    }

    /// <summary>
    /// Requests a save three seconds from now, folding repeated requests into one write. During the
    /// tutorial no save is requested.
    /// </summary>
    public void CheckSave()
    {
        if(SummonerUIManager.singleton.isTutorial)
        {
            return;
        }
        if (!savePending)
        {
            StartCoroutine(IEnWaitAndSaveFile());
        }
        else
        {
            // A write is already pending, so its countdown restarts instead of a second coroutine
            // starting.
            pendingTime = 3;
        }
    }

    /// <summary>
    /// Marks the current chest ready for the tutorial flow, which checks currentChest.rewardReady;
    /// the cooldown flag chestRewardReady is not changed.
    /// </summary>
    public void ReadyChest()
    {
        chestTimer.text = "OPEN";
        currentChest.rewardReady = true;
        chestRenderer.material = chestOutline_y;
    }

    public void PlayResourceGetSound(int _sound)
    {
        // _sound must lie within resourceAddedSound.
        audioSource.PlayOneShot(resourceAddedSound[_sound]);
    }
}

/*
 * Builds the home scene in code: a camera, then one GameObject for each manager, whose serialized
 * fields are filled by reflection. Those fields hold the new-game save, a loot table of three
 * worlds, the summoners, counters, shop items, reward pools and a RewardManager with two chests.
 * Add creates each object with its component, and Set writes field values by name, the way a
 * loaded scene file would. Order matters where one object finds another by name: the counters must
 * exist before BuildRewardManager looks them up. The _tutorial flag only reaches
 * SummonerUIManager.isTutorial.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The home scene, built in code as Unity would load it from the scene file: each object with the
/// fields that the scene sets.
/// </summary>
public static class HomeScene
{
    /// <summary>
    /// Sets the length of worldUnlocked, enhancementData, the enhancements and the loot table.
    /// These must agree, because EquippedEnhancementHolder.Start reads the save by the
    /// enhancement's index.
    /// </summary>
    public const int WorldCount = 3;
    /// <summary>
    /// Sets the length of summonerData, summonerList, the buttons and the thrones, which are all
    /// matched by index. It is also the modulus that wraps each world's second summoner card.
    /// </summary>
    public const int SummonerCount = 3;
    /// <summary>
    /// Sets the number of minions for each summoner in the save and in SummonerManager, and the
    /// number of minion cards in each world.
    /// </summary>
    public const int MinionCount = 5;
    // The layer of the chests' colliders, the one in RewardManager's rayCastMask.
    public const int ChestLayer = 8;
    // The screen points of the two chests; `tap` at one of them taps that chest.
    public static readonly Vector2[] ChestPoints = { new Vector2(200, 300), new Vector2(500, 300) };

    public static void Build( bool _tutorial )
    {
        Engine.LoadNewScene();
        // The MainCamera tag is what Camera.main looks for.
        Add<Camera>("Main Camera").gameObject.tag = "MainCamera";

        Set(Add<SaveDataManager>("SaveDataManager"), "saveData", NewGameSave());
        // Selecting world indices 0, 1 and 2 gives three WorldLoot entries in world order.
        Set(Add<LootTable>("LootTable"), "worldList", Enumerable.Range(0, WorldCount).Select(WorldLoot).ToArray());
        Set(Add<SummonerManager>("SummonerManager"), "summonerList", Enumerable.Range(0, SummonerCount).Select(_summoner => new SummonerManager.Summoner
        {
            minion = Enumerable.Range(0, MinionCount).Select(_minion => new SummonerManager.Minion()).ToArray()
        }).ToArray());
        // The entries start empty; EquippedEnhancementHolder.Start fills them from the save by
        // index.
        Set(Add<EquippedEnhancementHolder>("EquippedEnhancementHolder"), "enhancements", Enumerable.Range(0, WorldCount).Select(_enhancement => new EquippedEnhancementHolder.Enhancement()).ToArray());

        // Only the first summoner's button and throne are on at a new game.
        Set(Add<SummonerUIManager>("SummonerUIManager"), "isTutorial", _tutorial, "summonerButtons", Enumerable.Range(1, SummonerCount).Select(_summoner =>
        {
            Button button = Add<Button>("Summoner" + _summoner + "Button");
            // The range starts at 1 for the names, so Summoner1Button is the one interactable
            // button and sits at array index 0.
            button.interactable = _summoner == 1;
            return button;
        }).ToArray());
        // Throne1 is created active; Throne2 and Throne3 start inactive.
        Set(Add<StageSelectionUI>("StageSelectionUI"), "thrones", Enumerable.Range(1, SummonerCount).Select(_summoner => Add<Transform>("Throne" + _summoner, null, _summoner == 1).gameObject).ToArray());

        // The tutorial chest pays 100 gold, 20 soul and 10 diamonds. Both indicators start hidden.
        Set(Add<Home2TutorialManager>("Home2TutorialManager"), "currentSummoner", 0, "chestGold", 100, "chestSoul", 20, "chestDiamond", 10,
            "chestIndicator", Add<Transform>("ChestIndicator", null, false).gameObject, "shopIndicator", Add<Transform>("ShopIndicator", null, false).gameObject);

        // The names GoldCounter, SoulCounter and DiamondCounter must stay as they are, because
        // Counter finds them by name for the reward flight targets.
        Text goldCounter = Add<Text>("GoldCounter", null, true, 100, 900);
        Text soulCounter = Add<Text>("SoulCounter", null, true, 300, 900);
        Text diamondCounter = Add<Text>("DiamondCounter", null, true, 500, 900);
        Set(Add<HomeDisplayUI>("HomeDisplayUI"), "goldText", goldCounter, "soulText", soulCounter, "diamondText", diamondCounter);
        // The gold item costs 500 and the diamond item 50.
        Set(Add<ShopManager>("ShopManager"), "goldItems", new[] { ShopItem("ShopGoldItem", 500) }, "diamondItems", new[] { ShopItem("ShopDiamondItem", 50) });

        // One pool for each resource, in the order gold, soul, diamond.
        Set(Add<UIPoolManager>("UIPoolManager"), "pools", new[] { Pool("Gold", RewardObject.ResourceType.Gold), Pool("Soul", RewardObject.ResourceType.Soul), Pool("Diamond", RewardObject.ResourceType.Diamond) });
        // Six floating texts, all created inactive.
        Set(Add<UIElementSpawner>("UIElementSpawner"), "floatingTexts", Enumerable.Range(1, 6).Select(_text => Add<Text>("FloatingText" + _text, null, false)).ToArray());
        Add<TSAdsManager>("TSAdsManager");

        // This must run last, because it finds the counters created above by name.
        BuildRewardManager();
    }

    private static void BuildRewardManager()
    {
        RewardManager rewardManager = Add<RewardManager>("RewardManager");
        rewardManager.gameObject.AddComponent<AudioSource>();
        // The same instance serves as each chest's starting material and as chestOutline_n.
        Material outlineNo = new Material { name = "chestOutline_n" };

        RewardObjectBehaviour[] chests = new RewardObjectBehaviour[ChestPoints.Length];
        for (int i = 0; i < chests.Length; i++)
        {
            chests[i] = Add<RewardObjectBehaviour>("Chest" + (i + 1));
            chests[i].gameObject.tag = "RewardObject";
            // Layer 8 matches rayCastMask, whose value is 1 << 8 = 256.
            chests[i].gameObject.layer = ChestLayer;
            chests[i].gameObject.AddComponent<Renderer>().material = outlineNo;
            // The chest's box is centred on its screen point and is 150 units wide and high. For
            // the first chest at (200, 300), it covers x from 125 to 275 and y from 225 to 375.
            chests[i].gameObject.AddComponent<Collider>().bounds = new Bounds(new Vector3(ChestPoints[i].x, ChestPoints[i].y, 10f), new Vector3(150f, 150f, 10f));
            chests[i].timerText = Add<Text>("Chest" + (i + 1) + "Timer");
        }

        Transform watchVideoPanel = Add<Transform>("WatchVideoPanel", null, false);
        Button watchButton = Add<Button>("WatchButton", watchVideoPanel);
        // The watch and cancel buttons are children of the hidden panel, so they can only be
        // clicked while it is shown.
        watchButton.onClick.AddListener(rewardManager.BtnWatchVideo);
        Add<Button>("CancelButton", watchVideoPanel).onClick.AddListener(rewardManager.BtnCancelWatchVideo);

        // The reward button and both loot slots step the reveal.
        Image resourceButton = Add<Image>("RewardButton", null, false, 300, 500);
        // The Button goes on the Image's own object, so the whole reward graphic can be clicked.
        resourceButton.gameObject.AddComponent<Button>().onClick.AddListener(rewardManager.BtnGetReward);
        Transform newCardSlot = Add<Transform>("NewCardSlot", null, false);
        Transform cardSlot = Add<Transform>("CardSlot", null, false);
        newCardSlot.gameObject.AddComponent<Button>().onClick.AddListener(rewardManager.BtnGetReward);
        cardSlot.gameObject.AddComponent<Button>().onClick.AddListener(rewardManager.BtnGetReward);

        // Each name must match a RewardManager field exactly, or Set fails on it.
        Set(rewardManager,
            "chestClickSound", new AudioClip { name = "chestClick" },
            "rayCastMask", new LayerMask { value = 1 << ChestLayer },
            "chests", chests,
            "watchVideoPanel", watchVideoPanel.gameObject,
            "watchVideoCurrentTimeText", Add<Text>("WatchVideoTime", watchVideoPanel),
            "watchVideoButton", watchButton,
            "lootAmountText", new[] { Add<Text>("NewCardAmount", newCardSlot), Add<Text>("CardAmount", cardSlot) },
            "showLootGO", new[] { newCardSlot.gameObject, cardSlot.gameObject },
            "lootPic", new[] { Add<Image>("NewCardPic", newCardSlot), Add<Image>("CardPic", cardSlot) },
            "newCardShowTime", 0.5f,
            "newCardEffect", Add<Transform>("NewCardEffect", null, false).gameObject,
            "goldSprite", new Sprite { name = "gold" },
            "soulSprite", new Sprite { name = "soul" },
            "diamondSprite", new Sprite { name = "diamond" },
            "resourceButton", resourceButton,
            "resourceHolder", Add<Image>("RewardHolder", null, false),
            "baseMinGold", 100, "baseMaxGold", 200, "goldInc", 50,
            "baseMinSoul", 10, "baseMaxSoul", 20, "soulInc", 5,
            "baseMinDiamond", 1, "baseMaxDiamond", 5, "diamondInc", 1,
            // Rewards fly to their counters, and their texts show there.
            "goldPos", Counter("GoldCounter"), "goldTextPos", Counter("GoldCounter"),
            "soulPos", Counter("SoulCounter"), "soulTextPos", Counter("SoulCounter"),
            "diamondPos", Counter("DiamondCounter"), "diamondTextPos", Counter("DiamondCounter"),
            "goldTextColor", new Color(1f, 0.8f, 0f),
            "soulTextColor", new Color(0.6f, 0.3f, 1f),
            "diamondTextColor", new Color(0.3f, 0.8f, 1f),
            "chestOutline_y", new Material { name = "chestOutline_y" },
            "chestOutline_n", outlineNo,
            "resourceAddedSound", new[] { new AudioClip { name = "goldAdded" }, new AudioClip { name = "soulAdded" }, new AudioClip { name = "diamondAdded" } });
    }

    // A new game: the first summoner and the first world are unlocked, and the first summoner's
    // first minion.
    private static SaveData NewGameSave()
    {
        // The array lengths follow the constants, so the Start methods that read the save by list
        // index stay inside these arrays.
        return new SaveData
        {
            worldUnlocked = Enumerable.Range(0, WorldCount).Select(_world => _world == 0).ToArray(),
            summonerData = Enumerable.Range(0, SummonerCount).Select(_summoner => new SaveData.SummonerData
            {
                unlocked = _summoner == 0,
                minionData = Enumerable.Range(0, MinionCount).Select(_minion => new SaveData.MinionData { unlocked = _summoner == 0 && _minion == 0 }).ToArray()
            }).ToArray(),
            enhancementData = Enumerable.Range(0, WorldCount).Select(_enhancement => new SaveData.EnhancementData()).ToArray()
        };
    }

    // World w holds cards of summoners w and w + 1, the five minions of summoner w (the tutorial
    // takes its summoner's block from the first world) and enhancement w.
    private static LootTable.WorldLoot WorldLoot( int _world )
    {
        // For world 2, nextSummoner is (2 + 1) % 3 = 0. Its cards are therefore Summoner3 with
        // amount 2 and Summoner1 with amount 1.
        int nextSummoner = (_world + 1) % SummonerCount;
        return new LootTable.WorldLoot
        {
            summonerCardLoot = new[]
            {
                Card("Summoner" + (_world + 1), Loot.LootType.summonerCard, 2, _world, 0, 0),
                Card("Summoner" + (nextSummoner + 1), Loot.LootType.summonerCard, 1, nextSummoner, 0, 0)
            },
            minionCardLoot = Enumerable.Range(0, MinionCount).Select(_minion => Card("Minion" + (_world + 1) + "-" + (_minion + 1), Loot.LootType.MinionCard, 3, _world, _minion, 0)).ToArray(),
            enhancementCardLoot = new[] { Card("Enhancement" + (_world + 1), Loot.LootType.EnhancementCard, 2, 0, 0, _world) }
        };
    }

    private static Loot Card( string _name, Loot.LootType _type, int _amount, int _summonerID, int _minionID, int _enhancementID )
    {
        // Each card gets its own sprite, named after the card.
        return new Loot { name = _name, type = _type, amount = _amount, summonerID = _summonerID, minionID = _minionID, enhancementID = _enhancementID, lootSprite = new Sprite { name = _name } };
    }

    private static ShopManager.ShopItem ShopItem( string _name, int _price )
    {
        // The button is created active at the scene root.
        Button button = Add<Button>(_name);
        // A new game has nothing to spend.
        button.interactable = false;
        return new ShopManager.ShopItem { button = button, price = _price };
    }

    private static UIPool Pool( string _name, RewardObject.ResourceType _resource )
    {
        UIPool pool = Add<UIPool>(_name);
        // Each pool gets three inactive rewards, such as GoldReward1 to GoldReward3, placed under
        // it. Set returns its target, so each reward can be built inline.
        return Set(pool, "pooledObjects", Enumerable.Range(1, 3).Select(_index => Set(Add<RewardObject>(_name + "Reward" + _index, pool.GetComponent<Transform>(), false), "resource", _resource)).ToArray());
    }

    private static RectTransform Counter( string _name )
    {
        // GameObject.Find only returns active objects. The named counter must exist and be active,
        // or GetComponent runs on null.
        return GameObject.Find(_name).GetComponent<RectTransform>();
    }

    // A new GameObject with a component of type T, under _parent, at the position.
    private static T Add<T>( string _name, Transform _parent = null, bool _active = true, float _x = 0f, float _y = 0f ) where T : Component, new()
    {
        GameObject gameObject = new GameObject(_name);
        // A null parent leaves the object at the scene root.
        gameObject.transform.SetParent(_parent);
        gameObject.SetActive(_active);
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(_x, _y);
        // If the new object already has a component of type T, such as a Transform, that one is
        // returned and no second one is added.
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    // Sets fields by name, as the scene file sets [SerializeField] private fields: name, value, ...
    private static T Set<T>( T _target, params object[] _fields )
    {
        // The arguments come in pairs of name and value. An odd count makes the last name read
        // past the end of the array.
        for (int i = 0; i < _fields.Length; i += 2)
        {
            // Public and private instance fields both match. GetField returns null for an unknown
            // name, which fails at SetValue, and a value of the wrong type is rejected by
            // SetValue.
            _target.GetType().GetField((string)_fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(_target, _fields[i + 1]);
        }
        // Returning the target lets a call be nested inside another Set, as Pool does.
        return _target;
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

public class LootTable : MonoBehaviour
{
    #region singleton
    public static LootTable singleton { get; private set; }
    #endregion

    [Serializable]
    public class WorldLoot
    {
        public Loot[] summonerCardLoot;
        public Loot[] minionCardLoot;
        public Loot[] enhancementCardLoot;
    }

    public WorldLoot[] worldList;

    void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// The summoner cards of the first _worldCount worlds.
    /// </summary>
    public List<Loot> GetSLootList( int _worldCount )
    {
        return Collect(0, _worldCount, _world => _world.summonerCardLoot);
    }

    public List<Loot> GetMLootList( int _worldCount )
    {
        return Collect(0, _worldCount, _world => _world.minionCardLoot);
    }

    public List<Loot> GetELootList( int _worldCount )
    {
        return Collect(0, _worldCount, _world => _world.enhancementCardLoot);
    }

    /// <summary>
    /// Every card of the first _worldCount worlds.
    /// </summary>
    public List<Loot> GetLootList( int _worldCount )
    {
        List<Loot> lootList = GetSLootList(_worldCount);
        lootList.AddRange(GetMLootList(_worldCount));
        lootList.AddRange(GetELootList(_worldCount));
        return lootList;
    }

    /// <summary>
    /// The summoner cards of world _world alone.
    /// </summary>
    public List<Loot> GetWSLootList( int _world )
    {
        return Collect(_world, 1, _entry => _entry.summonerCardLoot);
    }

    public List<Loot> GetWMLootList( int _world )
    {
        return Collect(_world, 1, _entry => _entry.minionCardLoot);
    }

    public List<Loot> GetWELootList( int _world )
    {
        return Collect(_world, 1, _entry => _entry.enhancementCardLoot);
    }

    /// <summary>
    /// A copy of a random card of the first _progress worlds.
    /// </summary>
    public Loot DropRandomLoot( int _progress )
    {
        List<Loot> lootList = GetLootList(_progress);
        return new Loot(lootList[UnityEngine.Random.Range(0, lootList.Count)]);
    }

    // One kind of card from _count worlds starting at _first, as far as the list goes.
    private List<Loot> Collect( int _first, int _count, Func<WorldLoot, Loot[]> _kind )
    {
        List<Loot> lootList = new List<Loot>();
        for (int i = _first; i < _first + _count && i < worldList.Length; i++)
        {
            lootList.AddRange(_kind(worldList[i]));
        }
        return lootList;
    }
}

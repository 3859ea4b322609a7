using System;
using UnityEngine;

[Serializable]
public class Loot
{
    public enum LootType { summonerCard, MinionCard, EnhancementCard }

    public string name;
    public LootType type;
    public int amount;
    public int summonerID;
    public int minionID;
    public int enhancementID;
    public Sprite lootSprite;
    // Set when this drop unlocked its card, so that the reveal shows it as new.
    public bool isNew;

    public Loot()
    {
    }

    /// <summary>
    /// Copies a table entry, so that a drop can change its own amount. The copy is not new.
    /// </summary>
    public Loot( Loot _loot )
    {
        name = _loot.name;
        type = _loot.type;
        amount = _loot.amount;
        summonerID = _loot.summonerID;
        minionID = _loot.minionID;
        enhancementID = _loot.enhancementID;
        lootSprite = _loot.lootSprite;
    }
}

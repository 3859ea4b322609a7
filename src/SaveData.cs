using System;

/// <summary>
/// Everything that is kept between sessions. SaveDataManager writes it to the save file.
/// </summary>
[Serializable]
public class SaveData
{
    public int totalGold;
    public int totalSoul;
    public int totalDiamond;

    // A new game starts with the first summoner.
    public int summonerUnlocked = 1;
    public bool[] worldUnlocked;
    public SummonerData[] summonerData;
    public EnhancementData[] enhancementData;

    public SerializableDateTime chestRewardTime = new SerializableDateTime();
    public SerializableDateTime chestVideoReadyTime = new SerializableDateTime();

    public void NewSummonerUnlock()
    {
        summonerUnlocked++;
    }

    [Serializable]
    public class SummonerData
    {
        public bool unlocked;
        public int totalCard;
        public MinionData[] minionData;
        public SerializableDateTime startTime = new SerializableDateTime();
    }

    [Serializable]
    public class MinionData
    {
        public bool unlocked;
        public int totalPieces;
    }

    [Serializable]
    public class EnhancementData
    {
        public bool unLocked;
        public int totalPieces;
        public int level;
    }
}

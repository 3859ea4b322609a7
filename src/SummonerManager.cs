using System;
using UnityEngine;

public class SummonerManager : MonoBehaviour
{
    #region singleton
    public static SummonerManager singleton { get; private set; }
    #endregion

    [Serializable]
    public class Minion
    {
        public bool unlocked;
        public int totalPieces;
    }

    [Serializable]
    public class Summoner
    {
        public bool unlocked;
        public int totalCard;
        public Minion[] minion;

        // This summoner's entry in saveData.summonerData.
        private int saveIndex;

        /// <summary>
        /// Takes the summoner's state from its entry in the save.
        /// </summary>
        public void LoadSummonerData( int _saveIndex )
        {
            saveIndex = _saveIndex;
            SaveData.SummonerData data = SaveDataManager.singleton.saveData.summonerData[saveIndex];
            unlocked = data.unlocked;
            totalCard = data.totalCard;
            for (int i = 0; i < minion.Length; i++)
            {
                minion[i].unlocked = data.minionData[i].unlocked;
                minion[i].totalPieces = data.minionData[i].totalPieces;
            }
        }

        /// <summary>
        /// Writes the summoner's state into its entry in the save.
        /// </summary>
        public void UpdateSummonerData()
        {
            SaveData.SummonerData data = SaveDataManager.singleton.saveData.summonerData[saveIndex];
            data.unlocked = unlocked;
            data.totalCard = totalCard;
            for (int i = 0; i < minion.Length; i++)
            {
                data.minionData[i].unlocked = minion[i].unlocked;
                data.minionData[i].totalPieces = minion[i].totalPieces;
            }
        }
    }

    public Summoner[] summonerList;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        // The state comes from the save, so unlocks carry over between sessions.
        for (int i = 0; i < summonerList.Length; i++)
        {
            summonerList[i].LoadSummonerData(i);
        }
    }
}

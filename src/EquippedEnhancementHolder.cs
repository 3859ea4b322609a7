using System;
using UnityEngine;

public class EquippedEnhancementHolder : MonoBehaviour
{
    #region singleton
    public static EquippedEnhancementHolder instance { get; private set; }
    #endregion

    [Serializable]
    public class Enhancement
    {
        public bool isUnlocked;
        public int level;
        public int currentPieces;

        /// <summary>
        /// Raises the enhancement one level. The first level unlocks it.
        /// </summary>
        public void LevelUp()
        {
            level++;
            isUnlocked = true;
        }
    }

    public Enhancement[] enhancements;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The state comes from the save, so unlocks carry over between sessions.
        for (int i = 0; i < enhancements.Length; i++)
        {
            SaveData.EnhancementData data = SaveDataManager.singleton.saveData.enhancementData[i];
            enhancements[i].isUnlocked = data.unLocked;
            enhancements[i].level = data.level;
            enhancements[i].currentPieces = data.totalPieces;
        }
    }
}

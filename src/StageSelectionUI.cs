using UnityEngine;

public class StageSelectionUI : MonoBehaviour
{
    #region singleton
    public static StageSelectionUI instance { get; private set; }
    #endregion

    // One throne for each summoner, in the order of SummonerManager.summonerList.
    [SerializeField] private GameObject[] thrones;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows a summoner's throne only once that summoner is unlocked.
    /// </summary>
    public void CheckThroneSummoner()
    {
        for (int i = 0; i < thrones.Length; i++)
        {
            thrones[i].SetActive(SummonerManager.singleton.summonerList[i].unlocked);
        }
    }
}

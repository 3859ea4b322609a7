using UnityEngine;
using UnityEngine.UI;

public class SummonerUIManager : MonoBehaviour
{
    #region singleton
    public static SummonerUIManager singleton { get; private set; }
    #endregion

    // Set by the scene while the tutorial runs. Home2TutorialManager clears it at the end.
    public bool isTutorial;
    // One button for each summoner, in the order of SummonerManager.summonerList.
    [SerializeField] private Button[] summonerButtons;

    void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// Lets a summoner's button be pressed only once that summoner is unlocked.
    /// </summary>
    public void CheckEnableSummoner()
    {
        for (int i = 0; i < summonerButtons.Length; i++)
        {
            summonerButtons[i].interactable = SummonerManager.singleton.summonerList[i].unlocked;
        }
    }
}

using System.Collections;
using UnityEngine;

public class Home2TutorialManager : MonoBehaviour
{
    #region singleton
    public static Home2TutorialManager singleton { get; private set; }
    #endregion

    [Header("Tutorial chest")]
    [SerializeField] public int currentSummoner;
    [SerializeField] public int chestGold;
    [SerializeField] public int chestSoul;
    [SerializeField] public int chestDiamond;

    [SerializeField] private GameObject chestIndicator;
    [SerializeField] private GameObject shopIndicator;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        if (SummonerUIManager.singleton.isTutorial)
        {
            chestIndicator.SetActive(true);
            StartCoroutine(IEnReadyChest());
        }
    }

    // Waits a frame, so that RewardManager has started and knows its current chest.
    IEnumerator IEnReadyChest()
    {
        yield return null;
        RewardManager.singleton.ReadyChest();
    }

    public void DisableChestIndicator()
    {
        chestIndicator.SetActive(false);
    }

    public void ActiveShopIndicator()
    {
        shopIndicator.SetActive(true);
    }

    public void EndTutorial()
    {
        shopIndicator.SetActive(false);
        SummonerUIManager.singleton.isTutorial = false;
        // Nothing was saved while the tutorial ran, so its rewards are written now.
        SaveDataManager.singleton.SaveFile();
    }
}

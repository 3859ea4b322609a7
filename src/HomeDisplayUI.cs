/*
 * Keeps the gold, soul and diamond counters in step with the saved totals. Each Update method adds
 * its amount to the total in SaveDataManager's saveData and writes the new total into its text. A
 * negative amount subtracts. Start passes zero, so the counters show the loaded totals without
 * changing them.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeDisplayUI : MonoBehaviour
{
    #region singleton
    public static HomeDisplayUI Singleton { get; private set; }
    #endregion

    [SerializeField] private Text goldText;
    [SerializeField] private Text soulText;
    [SerializeField] private Text diamondText;

    void Awake()
    {
        Singleton = this;
    }

    void Start()
    {
        UpdateGold(0);
        UpdateSoul(0);
        UpdateDiamond(0);
    }

    /// <summary>
    /// Adds the amount to the saved total and shows the total.
    /// </summary>
    public void UpdateGold( int _amount )
    {
        SaveDataManager.singleton.saveData.totalGold += _amount;
        goldText.text = SaveDataManager.singleton.saveData.totalGold.ToString();
    }

    public void UpdateSoul( int _amount )
    {
        SaveDataManager.singleton.saveData.totalSoul += _amount;
        soulText.text = SaveDataManager.singleton.saveData.totalSoul.ToString();
    }

    public void UpdateDiamond( int _amount )
    {
        SaveDataManager.singleton.saveData.totalDiamond += _amount;
        diamondText.text = SaveDataManager.singleton.saveData.totalDiamond.ToString();
    }
}

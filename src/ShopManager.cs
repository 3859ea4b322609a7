/*
 * Enables each shop button only while the saved total covers its price. CheckEnoughGold looks at
 * the gold items against totalGold, and CheckEnoughDiamond at the diamond items against
 * totalDiamond. A price equal to the total is enough.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    #region singleton
    public static ShopManager singleton { get; private set; }
    #endregion

    [Serializable]
    public class ShopItem
    {
        public Button button;
        public int price;
    }

    [SerializeField] private ShopItem[] goldItems;
    [SerializeField] private ShopItem[] diamondItems;

    void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// Lets an item priced in gold be bought only while the saved gold covers its price.
    /// </summary>
    public void CheckEnoughGold()
    {
        CheckEnough(goldItems, SaveDataManager.singleton.saveData.totalGold);
    }

    public void CheckEnoughDiamond()
    {
        CheckEnough(diamondItems, SaveDataManager.singleton.saveData.totalDiamond);
    }

    private void CheckEnough( ShopItem[] _items, int _total )
    {
        foreach (ShopItem item in _items)
        {
            item.button.interactable = _total >= item.price;
        }
    }
}

/*
 * Runs the upgrade shop for seven items in a fixed index order: damage, armour, move speed,
 * arrows, arrow upgrades, walls and wall upgrades. UpdateShop derives each current price from its
 * base price and how many of that item the player owns. It then writes the prices, owned counts
 * and per-purchase effects to the labels and saves the game. PurchaseUpgrade either spends coins
 * through UIViewCoin and raises the matching count in SaveGameData, or opens a UIInfo message when
 * the purchase is refused. It then calls UpdateShop so the prices are recomputed before the next
 * purchase.
 */
using TMPro;
using UnityEngine;

[DisallowMultipleComponent]
public class UIShop : MonoBehaviour
{
    /// <summary>
    /// Base prices by item index. UpdateShop reads indices 0 to 6, so at least seven entries are
    /// needed.
    /// </summary>
    [SerializeField] private int[] _basePurchasePriceIntArray;
    /// <summary>
    /// Price labels in item order. This array must be at least as long as the base price array,
    /// because UpdateShop loops over that length.
    /// </summary>
    [SerializeField] private TextMeshProUGUI[] _purchasePriceTextMeshProUguiArray;

    /// <summary>
    /// Growth factor applied once for each unit already owned; a value of 1 keeps prices flat.
    /// </summary>
    [SerializeField] private float _incrementPrice;

    /// <summary>
    /// Price shown for the first arrow, replacing the formula while none are owned. The wall unlock
    /// price below plays the same role for walls.
    /// </summary>
    [SerializeField] private int _arrowUnlockPrice;
    [SerializeField] private int _wallUnlockPrice;

    /// <summary>
    /// Owned-count labels; these and the effect labels below are both indexed 0 to 6 in the same
    /// item order.
    /// </summary>
    [SerializeField] private TextMeshProUGUI[] _numberOfUpgradesOwnedTextMeshProUguiArray;
    [SerializeField] private TextMeshProUGUI[] _increaseFactorTextMeshProUguiArray;

    private UIController _uiController;
    private UIInfo _uiInfo;
    private UIViewCoin _uiViewCoin;
    private UIAnimator _uiAnimator;
    private PlayerController _playerController;

    /// <summary>
    /// Current prices, filled by UpdateShop and read by PurchaseUpgrade, so purchases are charged
    /// at the prices from the last refresh.
    /// </summary>
    private int[] _purchasePriceIntArray;

    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiInfo = FindObjectOfType<UIInfo>();
        _uiViewCoin = FindObjectOfType<UIViewCoin>();
        _uiAnimator = GetComponent<UIAnimator>();
        _playerController = FindObjectOfType<PlayerController>();
        // Sized from the base prices here, before the first UpdateShop in Start fills it.
        _purchasePriceIntArray = new int[_basePurchasePriceIntArray.Length];
    }

    private void Start()
    {
        UpdateShop();
    }

    public void Display(bool displayUIBackground)
    {
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }

        _uiAnimator.DisplayAnimation();
        _uiController.PushUI(UIController.UIType.Shop);

        // Prices are recomputed on every display so they match the counts in the save data at that
        // moment.
        UpdateShop();

        UnityAnalyticsController.Instance.TriggerEvent("UIShop");
    }

    public void Hide(bool hideUIBackground)
    {
        if (hideUIBackground)
        {
            _uiAnimator.HideBackgroundAnimation();
        }

        _uiAnimator.HideAnimation();
        _uiController.PopUI();
    }

    public void UpdateShop()
    {
        // Each price is round(base * increment ^ owned). With a base of 100, an increment of 1.5
        // and two damage upgrades owned, the price is 100 * 2.25 = 225. With nothing owned the
        // power is 1, so the base price is used.
        _purchasePriceIntArray[0] = Mathf.RoundToInt(_basePurchasePriceIntArray[0] *
                                                     Mathf.Pow(_incrementPrice,
                                                         SaveGameController.Instance.SaveGameData
                                                             .NumberOfDamageUpgrades));
        _purchasePriceIntArray[1] = Mathf.RoundToInt(_basePurchasePriceIntArray[1] *
                                                     Mathf.Pow(_incrementPrice,
                                                         SaveGameController.Instance.SaveGameData
                                                             .NumberOfArmorUpgrades));
        _purchasePriceIntArray[2] = Mathf.RoundToInt(_basePurchasePriceIntArray[2] *
                                                     Mathf.Pow(_incrementPrice,
                                                         SaveGameController.Instance.SaveGameData
                                                             .NumberOfMoveSpeedUpgrades));
        _purchasePriceIntArray[3] = Mathf.RoundToInt(_basePurchasePriceIntArray[3] *
                                                     Mathf.Pow(_incrementPrice,
                                                         SaveGameController.Instance.SaveGameData.NumberOfArrows));
        _purchasePriceIntArray[4] = Mathf.RoundToInt(_basePurchasePriceIntArray[4] *
                                                     Mathf.Pow(_incrementPrice,
                                                         SaveGameController.Instance.SaveGameData
                                                             .NumberOfArrowUpgrades));
        _purchasePriceIntArray[5] = Mathf.RoundToInt(_basePurchasePriceIntArray[5] *
                                                     Mathf.Pow(_incrementPrice,
                                                         SaveGameController.Instance.SaveGameData.NumberOfWalls));
        _purchasePriceIntArray[6] = Mathf.RoundToInt(_basePurchasePriceIntArray[6] *
                                                     Mathf.Pow(_incrementPrice,
                                                         SaveGameController.Instance.SaveGameData.NumberOfWallUpgrades));

        // While no arrows are owned, the formula result is replaced by the unlock price; walls are
        // handled the same way just below.
        if (SaveGameController.Instance.SaveGameData.NumberOfArrows == 0)
        {
            _purchasePriceIntArray[3] = _arrowUnlockPrice;
        }

        if (SaveGameController.Instance.SaveGameData.NumberOfWalls == 0)
        {
            _purchasePriceIntArray[5] = _wallUnlockPrice;
        }

        // Writes each computed price to its label in the same index order.
        for (var i = 0; i < _purchasePriceIntArray.Length; i++)
        {
            _purchasePriceTextMeshProUguiArray[i].text = _purchasePriceIntArray[i].ToString();
        }

        _numberOfUpgradesOwnedTextMeshProUguiArray[0].text =
            "Purchased: " + SaveGameController.Instance.SaveGameData.NumberOfDamageUpgrades;
        _numberOfUpgradesOwnedTextMeshProUguiArray[1].text =
            "Purchased: " + SaveGameController.Instance.SaveGameData.NumberOfArmorUpgrades;
        _numberOfUpgradesOwnedTextMeshProUguiArray[2].text =
            "Purchased: " + SaveGameController.Instance.SaveGameData.NumberOfMoveSpeedUpgrades;
        _numberOfUpgradesOwnedTextMeshProUguiArray[3].text =
            "Purchased: " + SaveGameController.Instance.SaveGameData.NumberOfArrows;
        _numberOfUpgradesOwnedTextMeshProUguiArray[4].text =
            "Purchased: " + SaveGameController.Instance.SaveGameData.NumberOfArrowUpgrades;
        _numberOfUpgradesOwnedTextMeshProUguiArray[5].text =
            "Purchased: " + SaveGameController.Instance.SaveGameData.NumberOfWalls;
        _numberOfUpgradesOwnedTextMeshProUguiArray[6].text =
            "Purchased: " + SaveGameController.Instance.SaveGameData.NumberOfWallUpgrades;

        // Turns a stat multiplier into a percentage gain, so an IncrementDamage of 1.25 displays
        // 25%. The armour, arrow and wall labels use the same conversion.
        _increaseFactorTextMeshProUguiArray[0].text = (_playerController.IncrementDamage - 1) * 100 + "%";
        _increaseFactorTextMeshProUguiArray[1].text = (_playerController.IncrementHealth - 1) * 100 + "%";
        // Move speed is shown as the next upgrade's gain relative to the current speed. With
        // BaseMoveSpeed 5, IncrementMoveSpeed 0.5 and two upgrades owned, the gain is 0.5 / (5 +
        // 1) * 100 ≈ 8.3, which rounds to 8%. The figure therefore falls as more upgrades are
        // bought.
        _increaseFactorTextMeshProUguiArray[2].text =
            Mathf.RoundToInt(_playerController.IncrementMoveSpeed /
                             (_playerController.BaseMoveSpeed +
                              _playerController.IncrementMoveSpeed *
                              SaveGameController.Instance.SaveGameData
                                  .NumberOfMoveSpeedUpgrades) * 100) +
            "%";
        // The arrow and wall items show the number added per purchase instead of a percentage.
        _increaseFactorTextMeshProUguiArray[3].text = _playerController.NumberOfArrowsPerPurchase.ToString();
        _increaseFactorTextMeshProUguiArray[4].text = (_playerController.IncrementArrowDamage - 1) * 100 + "%";
        _increaseFactorTextMeshProUguiArray[5].text = _playerController.NumberOfWallsPerPurchase.ToString();
        _increaseFactorTextMeshProUguiArray[6].text = (_playerController.IncrementWallHealth - 1) * 100 + "%";

        // Saves on every refresh, and a refresh ends every purchase attempt, so count changes made
        // by a purchase are persisted in the same call.
        SaveGameController.Instance.SaveGame();
    }

    /// <summary>
    /// itemNumber is the shop index 0 to 6; any other value changes nothing and only refreshes the
    /// shop.
    /// </summary>
    public void PurchaseUpgrade(int itemNumber)
    {
        if (itemNumber == 0)
        {
            // The check uses the price from the last UpdateShop, and a coin total exactly equal to
            // the price is enough. On failure nothing is spent and the coin failure message opens.
            if (SaveGameController.Instance.SaveGameData.Coin >= _purchasePriceIntArray[itemNumber])
            {
                _uiViewCoin.DecreaseCoinByAmount(_purchasePriceIntArray[itemNumber]);
                SaveGameController.Instance.SaveGameData.NumberOfDamageUpgrades++;

                UnityAnalyticsController.Instance.TriggerEvent("UIShopFirstItemBought");
            }
            else
            {
                _uiInfo.FailedCoinPurchase();
            }
        }
        else if (itemNumber == 1)
        {
            if (SaveGameController.Instance.SaveGameData.Coin >= _purchasePriceIntArray[itemNumber])
            {
                _uiViewCoin.DecreaseCoinByAmount(_purchasePriceIntArray[itemNumber]);
                SaveGameController.Instance.SaveGameData.NumberOfArmorUpgrades++;

                UnityAnalyticsController.Instance.TriggerEvent("UIShopSecondItemBought");
            }
            else
            {
                _uiInfo.FailedCoinPurchase();
            }
        }
        else if (itemNumber == 2)
        {
            if (SaveGameController.Instance.SaveGameData.Coin >= _purchasePriceIntArray[itemNumber])
            {
                _uiViewCoin.DecreaseCoinByAmount(_purchasePriceIntArray[itemNumber]);
                SaveGameController.Instance.SaveGameData.NumberOfMoveSpeedUpgrades++;

                UnityAnalyticsController.Instance.TriggerEvent("UIShopThirdItemBought");
            }
            else
            {
                _uiInfo.FailedCoinPurchase();
            }
        }
        else if (itemNumber == 3)
        {
            if (SaveGameController.Instance.SaveGameData.Coin >= _purchasePriceIntArray[itemNumber])
            {
                _uiViewCoin.DecreaseCoinByAmount(_purchasePriceIntArray[itemNumber]);
                SaveGameController.Instance.SaveGameData.NumberOfArrows++;

                UnityAnalyticsController.Instance.TriggerEvent("UIShopFourthItemBought");
            }
            else
            {
                _uiInfo.FailedCoinPurchase();
            }
        }
        else if (itemNumber == 4)
        {
            // Arrow upgrades need at least one arrow owned. This check comes before the coin
            // check, so a player with no arrows gets the arrow message even when short of coins.
            if (SaveGameController.Instance.SaveGameData.NumberOfArrows > 0)
            {
                if (SaveGameController.Instance.SaveGameData.Coin >= _purchasePriceIntArray[itemNumber])
                {
                    _uiViewCoin.DecreaseCoinByAmount(_purchasePriceIntArray[itemNumber]);
                    SaveGameController.Instance.SaveGameData.NumberOfArrowUpgrades++;

                    UnityAnalyticsController.Instance.TriggerEvent("UIShopFifthItemBought");
                }
                else
                {
                    _uiInfo.FailedCoinPurchase();
                }
            }
            else
            {
                _uiInfo.FailedArrowUpgradeInfo();
            }
        }
        else if (itemNumber == 5)
        {
            if (SaveGameController.Instance.SaveGameData.Coin >= _purchasePriceIntArray[itemNumber])
            {
                _uiViewCoin.DecreaseCoinByAmount(_purchasePriceIntArray[itemNumber]);
                SaveGameController.Instance.SaveGameData.NumberOfWalls++;

                UnityAnalyticsController.Instance.TriggerEvent("UIShopSixthItemBought");
            }
            else
            {
                _uiInfo.FailedCoinPurchase();
            }
        }
        else if (itemNumber == 6)
        {
            // Wall upgrades follow the same ownership rule, checked before coins.
            if (SaveGameController.Instance.SaveGameData.NumberOfWalls > 0)
            {
                if (SaveGameController.Instance.SaveGameData.Coin >= _purchasePriceIntArray[itemNumber])
                {
                    _uiViewCoin.DecreaseCoinByAmount(_purchasePriceIntArray[itemNumber]);
                    SaveGameController.Instance.SaveGameData.NumberOfWallUpgrades++;

                    UnityAnalyticsController.Instance.TriggerEvent("UIShopSeventhItemBought");
                }
                else
                {
                    _uiInfo.FailedCoinPurchase();
                }
            }
            else
            {
                _uiInfo.FailedWallUpgradeInfo();
            }
        }

        // Runs after every branch, success or failure, so the next call sees prices based on the
        // new counts.
        UpdateShop();
    }
}

/*
 * Shows a single modal message panel with a title and body text, used for errors, upgrade
 * descriptions, difficulty unlock notices and a shop prompt. Each public message method records
 * which message it is, writes both texts through Setup and then calls the UIController's UIInfo
 * method. Display and Hide play the panel's animations and push or pop the Info entry on the
 * controller's UI stack. The recorded message kind is the only state shared between the message
 * methods and Display. A message method therefore has to run before Display for the Hacked
 * lock-out to apply.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UIInfo : MonoBehaviour
{
    /// <summary>
    /// Identifies the message currently loaded. There is one value per public message method, and
    /// only Hacked changes how Display behaves.
    /// </summary>
    private enum InfoType
    {
        Hacked,
        FailedInternetConnection,
        FailedCoinPurchase,
        UpgradeDamageInfo,
        UpgradeArmorInfo,
        UpgradeMoveSpeedInfo,
        MoreArrowsInfo,
        UpgradeArrowsInfo,
        MoreWallsInfo,
        UpgradeWallsInfo,
        UpgradeSuperchargePowerInfo,
        UpgradeSuperchargeFrequencyInfo,
        UpgradeSuperchargeLengthInfo,
        FailedArrowUpgradeInfo,
        FailedWallUpgradeInfo,
        FailedMediumDifficultySelectInfo,
        FailedHardDifficultySelectInfo,
        MediumDifficultyUnlockedInfo,
        HardDifficultyUnlockedInfo,
        ShopEnticement
    }

    /// <summary>
    /// Title and body labels are overwritten by every Setup call, so the panel keeps showing the
    /// last message until another one is set.
    /// </summary>
    [SerializeField] private TextMeshProUGUI _titleText;
    [SerializeField] private TextMeshProUGUI _contentText;
    /// <summary>
    /// The confirm button, which Display turns off while the Hacked message is loaded.
    /// </summary>
    [SerializeField] private Button _okButton;

    private UIController _uiController;
    private UIAnimator _uiAnimator;
    /// <summary>
    /// Read when the difficulty failure messages are built, so its unlock scores appear in the text
    /// as they are at call time.
    /// </summary>
    private UIDifficultySelect _uiDifficultySelect;

    /// <summary>
    /// Kind of the last message passed to Setup; Display reads it to decide whether the panel may
    /// be closed.
    /// </summary>
    private InfoType _info;

    private void Awake()
    {
        // References are looked up once here. The UIAnimator must sit on this same GameObject,
        // while the controller and the difficulty selector may be anywhere in the scene.
        _uiController = FindObjectOfType<UIController>();
        _uiAnimator = GetComponent<UIAnimator>();
        _uiDifficultySelect = FindObjectOfType<UIDifficultySelect>();
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// Shows the panel over whatever is on screen and records it on the controller's UI stack. Pass
    /// true to also animate the middleground layer behind it.
    /// </summary>
    public void Display(bool displayUIMiddleground)
    {
        if (displayUIMiddleground)
        {
            _uiAnimator.DisplayMiddlegroundAnimation();
        }

        _uiAnimator.DisplayAnimation();
        _uiController.PushUI(UIController.UIType.Info);

        // For the Hacked message the OK button is disabled and the background click listeners are
        // removed, so neither route can dismiss the panel while that message is up.
        if (_info == InfoType.Hacked)
        {
            _okButton.interactable = false;
            _uiController.RemoveUIBackgroundButtonListeners();
        }
    }

    /// <summary>
    /// Reverses Display by playing the hide animation, plus the middleground one if requested, and
    /// popping the top entry off the controller's UI stack. It should only follow a matching
    /// Display.
    /// </summary>
    public void Hide(bool hideUIMiddleground)
    {
        if (hideUIMiddleground)
        {
            _uiAnimator.HideMiddlegroundAnimation();
        }

        _uiAnimator.HideAnimation();
        _uiController.PopUI();
    }

    public void Hacked()
    {
        const InfoType info = InfoType.Hacked;
        const string titleText = "Hacked";
        const string contentText = "The game was hacked! Change save file back to original data!";

        // The message kind and texts are set first and the controller call follows; every message
        // method uses this same order.
        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void FailedInternetConnection()
    {
        const InfoType info = InfoType.FailedInternetConnection;
        const string titleText = "Internet Failed";
        const string contentText = "Not connected to the internet!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void FailedCoinPurchase()
    {
        const InfoType info = InfoType.FailedCoinPurchase;
        const string titleText = "Purchase";
        const string contentText = "The purchase failed, not enough coins!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void UpgradeDamageInfo()
    {
        const InfoType info = InfoType.UpgradeDamageInfo;
        const string titleText = "Upgrade Damage";
        const string contentText = "Purchasing this upgrade will increase your character's damage!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void UpgradeArmorInfo()
    {
        const InfoType info = InfoType.UpgradeArmorInfo;
        const string titleText = "Upgrade Armour";
        // The <#7FFF00> tag is TextMeshPro rich text that colours only the word health. The wall
        // upgrade text uses the same tag.
        const string contentText = "Purchasing this upgrade will increase your character's <#7FFF00>health</color>!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void UpgradeMoveSpeedInfo()
    {
        const InfoType info = InfoType.UpgradeMoveSpeedInfo;
        const string titleText = "Upgrade Move Speed";
        const string contentText = "Purchasing this upgrade will increase your character's move speed!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void MoreArrowsInfo()
    {
        const InfoType info = InfoType.MoreArrowsInfo;
        const string titleText = "Arrows";
        const string contentText =
            "Arrows allow your character to attack at a distance! Player type affects arrow damage.";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void UpgradeArrowsInfo()
    {
        const InfoType info = InfoType.UpgradeArrowsInfo;
        const string titleText = "Upgrade Arrows";
        const string contentText = "Purchasing this upgrade will increase arrow damage!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void MoreWallsInfo()
    {
        const InfoType info = InfoType.MoreWallsInfo;
        const string titleText = "Walls";
        const string contentText =
            "Walls act as a barrier between your character and enemies! Player type affects wall defense.";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void UpgradeWallsInfo()
    {
        const InfoType info = InfoType.UpgradeWallsInfo;
        const string titleText = "Upgrade Walls";
        const string contentText = "Purchasing this upgrade will increase wall <#7FFF00>health</color>!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void UpgradeSuperchargePowerInfo()
    {
        const InfoType info = InfoType.UpgradeSuperchargePowerInfo;
        const string titleText = "Upgrade Supercharge Power";
        const string contentText = "The upgrade increases how much the Supercharge increases your players stats!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void UpgradeSuperchargeFrequencyInfo()
    {
        const InfoType info = InfoType.UpgradeSuperchargeFrequencyInfo;
        const string titleText = "Upgrade Supercharge Frequency";
        const string contentText = "The upgrade increases how often your character is Supercharged!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void UpgradeSuperchargeLengthInfo()
    {
        const InfoType info = InfoType.UpgradeSuperchargeLengthInfo;
        const string titleText = "Upgrade Supercharge Length";
        const string contentText = "The upgrade increases how long your character is Supercharged!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void FailedArrowUpgradeInfo()
    {
        const InfoType info = InfoType.FailedArrowUpgradeInfo;
        const string titleText = "Upgrade Arrows";
        const string contentText = "You must have purchased at least one arrow to upgrade arrow damage!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void FailedWallUpgradeInfo()
    {
        const InfoType info = InfoType.FailedWallUpgradeInfo;
        const string titleText = "Upgrade Walls";
        const string contentText = "You must have purchased at least one wall to upgrade wall health!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void FailedMediumDifficultySelectInfo()
    {
        const InfoType info = InfoType.FailedMediumDifficultySelectInfo;
        const string titleText = "Medium Difficulty";
        // This is a variable rather than a constant because the required score is read from
        // UIDifficultySelect. With a MediumUnlockScore of 500 the body reads "...at least 500 to
        // unlock medium difficulty!".
        var contentText = "You must have received a minimum score of at least " +
                          _uiDifficultySelect.MediumUnlockScore + " to unlock medium difficulty!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void FailedHardDifficultySelectInfo()
    {
        const InfoType info = InfoType.FailedHardDifficultySelectInfo;
        const string titleText = "Hard Difficulty";
        // Uses the same pattern as the medium message, but with HardUnlockScore.
        var contentText = "You must have received a minimum score of at least " + _uiDifficultySelect.HardUnlockScore +
                          " to unlock Hard difficulty!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void MediumDifficultyUnlockedInfo()
    {
        const InfoType info = InfoType.MediumDifficultyUnlockedInfo;
        const string titleText = "Medium Difficulty";
        const string contentText = "Congratulations! You Have unlocked the Medium difficulty!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void HardDifficultyUnlockedInfo()
    {
        const InfoType info = InfoType.HardDifficultyUnlockedInfo;
        const string titleText = "Hard Difficulty";
        const string contentText = "Congratulations! You Have unlocked the Hard difficulty!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    public void ShopEnticement()
    {
        const InfoType info = InfoType.ShopEnticement;
        const string titleText = "Congratulations!";
        // The 100 is written into the string and is not read from any coin value.
        const string contentText = "You've collected 100 coins! Visit the shop to upgrade your character!";

        Setup(info, titleText, contentText);

        _uiController.UIInfo();
    }

    /// <summary>
    /// Stores the message kind and overwrites both labels; it does not display anything by itself.
    /// </summary>
    private void Setup(InfoType info, string titleText, string contentText)
    {
        _info = info;
        _titleText.text = titleText;
        _contentText.text = contentText;
    }
}

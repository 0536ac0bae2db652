/*
 * Drives one shop entry for a single upgrade type. On enable it reads the current upgraded stat
 * and refreshes the currency, level and cost texts. An affordable purchase takes the cost from
 * ScoreManager.currency and raises the price by the amount the button passes. It then adds
 * upgradeStatIncrease to the matching static player stat and re-reads it for display. Otherwise
 * the cost text shows an insufficient-funds message.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuyUpgrade : MonoBehaviour
{
    [Header("Upgrade")]
    [SerializeField] private UpgradeTypes upgradeType;
    [SerializeField] Button upgradeBtn;
    /// <summary>
    /// A display copy of the static stat, refreshed by GetValues; changing it does not change the
    /// player.
    /// </summary>
    [SerializeField] float playerStat;
    /// <summary>
    /// Kept on this component, so each entry has its own rising price, which starts again from the
    /// inspector value when the scene loads.
    /// </summary>
    [SerializeField] int upgradeCost;
    
    [Header("Upgrade Displayers")]
    [SerializeField] TextMeshProUGUI displayedCost;
    [SerializeField] TextMeshProUGUI displayCurrentLevel;

    [Header("Upgrade Incremenets")]
    [SerializeField] float upgradeStatIncrease;
    
    [Header("Shop money")]
    [SerializeField] TextMeshProUGUI displayShopMoney;

    //Updating the values of the update shop panel

    private void OnEnable() { // Updates our credits ingame to the credits that the player has in his score | name
        GetValues();
        ShowUpgradeLevels();
    }

    public void ShowUpgradeLevels() { // Shows the spesific value through text
        displayShopMoney.text = $"Current currency: {ScoreManager.currency}$"; // Sets the display to the current value
        displayCurrentLevel.text = $"Current {upgradeType}: {playerStat}"; // Sets the display to the current value
        displayedCost.text = $"Cost: {upgradeCost}$";
    }

    /// <summary>
    /// For example, with 300 currency, cost 200 and increase 50, currency becomes 100 and the next
    /// cost is 250; a second click then shows the insufficient-funds text.
    /// </summary>
    public void PurchaseUpgrade(int priceIncreaseAmount) {

        if(ScoreManager.currency >= upgradeCost && ScoreManager.currency >= 0) { // Checks if the player can afford the upgrade
            ScoreManager.currency -= upgradeCost; // Sets the new value of the current credit on the UI and through code | name
            upgradeCost += priceIncreaseAmount; // Increases the price of the shop item
            IncreaseStat(upgradeStatIncrease); // Increases the player stats respectivent to its value | name 

            ShowUpgradeLevels(); // Updates to current values
            ScoreManager.ScoreInstance.refreshCreditText(); // Updates the displayed text
        }
        else if(ScoreManager.currency < upgradeCost) {
            ShowUpgradeLevels();
            displayedCost.text = "Insufficent funds!";
        }
    }

    private void IncreaseStat(float statIncrease) { // Checks what stat to increase and increases it by the set value
        switch (upgradeType)
        {
            case UpgradeTypes.Speed:
                CharacterCon.upgradedSpeed += statIncrease; // Value of speed = Upgrade type changed to spesific value
                Debug.Log(statIncrease);
                Debug.Log(CharacterCon.upgradedSpeed);
                break;

            case UpgradeTypes.Strength:
                PickUp.upgradedThrowStrength += statIncrease; // Value of Strength = Upgrade type changed to spesific value
                Debug.Log(PickUp.throwStrength);
                break;

            case UpgradeTypes.Health:
                // Max HP is stored as an integer, so Convert.ToInt32 rounds the increase to the
                // nearest whole number, with halves going to the even one: 2.5 adds 2.
                PlayerLogic.upgradedMaxPlayerHP += System.Convert.ToInt32(statIncrease); // Value of Health = Upgrade type changed to spesific value
                Debug.Log(PlayerLogic.upgradedMaxPlayerHP);
                break;
        }

        // Re-reading after the change keeps playerStat, which ShowUpgradeLevels displays, in step
        // with the static value.
        GetValues();
    }

    private void GetValues() {
        switch (upgradeType) 
        {
            case UpgradeTypes.Speed:
                playerStat = CharacterCon.upgradedSpeed;
                break;

            case UpgradeTypes.Strength:
                playerStat = PickUp.upgradedThrowStrength;
                break;

            case UpgradeTypes.Health:
                playerStat = PlayerLogic.upgradedMaxPlayerHP;
                break;
        }
    }
    
}

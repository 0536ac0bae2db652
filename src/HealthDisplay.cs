/*
 * Each frame fills the health bar with current over max player HP and picks a text face from that
 * fraction.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HealthDisplay : MonoBehaviour
{
    [Header("Values for the UI")]
    [SerializeField] PlayerLogic health;
    
    [Header("UI elements")]
    [SerializeField] Image hpProgressBar;
    [SerializeField] TextMeshProUGUI healthText;

    private void Start() {
        healthText.text = "HP: " + 100.ToString(); // Sets the text element to appropriet unit

    }

    void Update()
    {
        HpUpdate();
    }

    void HpUpdate() {
        // Unity clamps fillAmount to 0..1, so the faces use the clamped value: 150 of 100 HP reads
        // as 1.
        hpProgressBar.fillAmount = health.curPlayerHp/health.maxPlayerHp; // Makes the players bars and values fill on a scale from 0-100
        float playerHp = hpProgressBar.fillAmount;

            // For example, 50 of 100 HP gives 0.5 and shows "- _ -".
            if(playerHp > 0.6f) { // Changes the letter according to the HP value
                healthText.text = "O _ O";
            }
            else if (playerHp <= 0.6f && playerHp > 0.2f) {
                healthText.text ="- _ -";
            }
            else if (playerHp <= 0.2f) {
                healthText.text = "x _ x";   
            }    
        }
}

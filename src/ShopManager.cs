/*
 * Opens the shop whenever the kill count lands on a multiple of five, slowing time to a tenth and
 * freeing the cursor; ExitShop undoes this. canBuy is set again only after the count leaves the
 * multiple, so the shop opens once per multiple and not at the starting count of 0; being static,
 * it is cleared when a level starts.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    [Header("Shop")]
    [SerializeField] GameObject shopPanel;

    private static bool canBuy;

    private void Start() {
        canBuy = false;
    }

    private void FixedUpdate()  {
        AbleToBuy();
        OpenShop();
    }

    public void ExitShop() {
        shopPanel.SetActive(false);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        Time.timeScale = 1f;
    }

    private void AbleToBuy() {
        if(PlayerLogic.killCount % 5 != 0) {
            canBuy = true;
        }
    }

    private void OpenShop() {
        if(canBuy == true && PlayerLogic.killCount % 5 == 0) {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            shopPanel.SetActive(true);

            Time.timeScale = 0.1f;
            canBuy = false;
        }
    }
}

/*
 * Returns to the login form. It shows the login panel, hides the title panel, clears the static
 * login flag and empties both input fields.
 */
using UnityEngine;
using TMPro;

public class Logout : MonoBehaviour
{
    [Header("Panels it should navigate")]
    [SerializeField] private GameObject LoginPanel;
    [SerializeField] private GameObject TitlePanel;

    [Header("Inputfields to clear")]
    [SerializeField] private TMP_InputField loginNameField;
    [SerializeField] private TMP_InputField loginPassField;

    public void LogoutClick()
    {
        LoginPanel.SetActive(true);
        TitlePanel.SetActive(false);
        Login.didLogin = false;
        loginNameField.text = "";
        loginPassField.text = "";
    }
}

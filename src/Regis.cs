/*
 * Handles the register button. It resets RestAPI's shared registration code to 0, starts the
 * register request, then checks every 300 ms until the code changes and shows a popup that matches
 * it.
 */
using UnityEngine;
using TMPro;
using System.Threading.Tasks;

public class Regis : MonoBehaviour
{
    [Header("Register data")]
    [SerializeField] private TMP_InputField RegisName;
    [SerializeField] private TMP_InputField RegisPass;

    [Header("PopUp data")]
    [SerializeField] private TextMeshProUGUI PopUpText;
    [SerializeField] private GameObject PopUpPanel;

    [Header("Panels it should navigate")]
    [SerializeField] private GameObject Login_RegisPanel;
    [SerializeField] private GameObject TitlePanel;
    public async void RegisClick()
    {
        // no answer yet
        RestAPI.regisCode = 0;
        // register
        StartCoroutine(RestAPI.Instance.Register(RegisName.text, RegisPass.text));
        await CodeCheck();

    }

    private async Task CodeCheck()
    {
        // wait until the answer has come
        while (RestAPI.regisCode == 0)
        {
            // Because the code is checked only every 300 ms, the result can show up to 300 ms
            // late.
            await Task.Delay(300);
        }
        CheckCode();
    }

    private void CheckCode()
    {
        Debug.Log(RestAPI.regisCode);
        // Codes other than 1, 2 and 4 show no popup.
        if (RestAPI.regisCode == 1) // register successful
        {
            // Success hides the login/register panel but, unlike a login, does not open the title
            // panel.
            Login_RegisPanel.SetActive(false);
            PopUpPanel.SetActive(true);
            PopUpText.text = "Registration successful!";
        }
        else if (RestAPI.regisCode == 2) // the username is taken
        {
            PopUpPanel.SetActive(true);
            PopUpText.text = "Username is taken!";
        }
        else if (RestAPI.regisCode == 4) // Something went wrong
        {
            PopUpPanel.SetActive(true);
            PopUpText.text = "Something went wrong!";
        }

    }

}

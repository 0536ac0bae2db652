/*
 * Drives the login panel. On click it resets RestAPI's shared login code to 0, starts the login
 * and user-data requests, then checks every 300 ms until the code changes and shows a popup for
 * it. On success it stores the name, the password and a flag in static properties, which outlive
 * this component. When Start runs again, that flag shows the title panel instead of the login
 * form.
 */
using UnityEngine;
using TMPro;
using System.Threading.Tasks;

public class Login : MonoBehaviour
{
    [Header("Login data")]
    [SerializeField] private TMP_InputField LoginName;
    [SerializeField] private TMP_InputField LoginPass;

    [Header("PopUp data")]
    [SerializeField] private TextMeshProUGUI PopUpText;
    [SerializeField] private GameObject PopUpPanel;

    [Header("Panels it should navigate")]
    [SerializeField] private GameObject LoginPanel;
    [SerializeField] private GameObject TitlePanel;

    public static bool didLogin { get; set; }

    public static string loggedinName { get; set; }
    public static string loggedinPass { get; set; }


    private void Awake()
    {
        TitlePanel.SetActive(false);
    }


    void Start()
    {
        if(didLogin)
        {
            TitlePanel.SetActive(true);
            LoginPanel.SetActive(false);
        }
        else
        {
            TitlePanel.SetActive(false);
            LoginPanel.SetActive(true);
        }

        
    }


    public async void LoginClick()
    {
        // no answer yet
        RestAPI.loginCode = 0;
        // login
        StartCoroutine(RestAPI.Instance.LogIn(LoginName.text, LoginPass.text));
        // get the username to get the stats from the database
        StartCoroutine(RestAPI.Instance.GetUserData(RestAPI.getDataURL, LoginName.text));
        // The await hands control back to Unity at once; the popup logic runs only after the code
        // becomes nonzero.
        await CodeCheck();
    }

    private async Task CodeCheck()
    {
        // wait until the answer has come
        while (RestAPI.loginCode == 0)
        {
            // The code is checked every 300 ms, so the popup can appear up to 300 ms after the
            // answer arrives.
            await Task.Delay(300);
        }
        CheckCode();
    }

    private void CheckCode()
    {
        // Any code other than 1, 2 or 4 leaves the panels and popup as they are.
        if (RestAPI.loginCode == 1) // login successful
        {
            didLogin = true;
            PopUpPanel.SetActive(true);
            PopUpText.text = "Login successful!";
            // The name and password are read from the fields when the answer arrives, not when the
            // button was clicked.
            loggedinName = LoginName.text;
            loggedinPass = LoginPass.text;
            LoginPanel.SetActive(false);
            TitlePanel.SetActive(true);
        }
        else if (RestAPI.loginCode == 2) // wrong username or password
        {
            PopUpPanel.SetActive(true);
            PopUpText.text = "Wrong password/username!";
        }
        else if (RestAPI.loginCode == 4) // Something went wrong
        {
            PopUpPanel.SetActive(true);
            PopUpText.text = "Something went wrong/User doesn't exist!";
        }

    }

}

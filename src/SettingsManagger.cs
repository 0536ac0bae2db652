/*
 * Keeps the look sensitivity in step between a slider, a text field and the static sens value. It
 * stores the value under the Sens key in PlayerPrefs and, on apply, pushes it to both Cinemachine
 * POV speeds and both MouseLook sensitivities. Start loads the stored value into the field and the
 * slider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class SettingsManagger : MonoBehaviour
{
    [Header("Sensitivity Settings")]
    [SerializeField] private Slider sensSlider;
    [SerializeField] private TMP_InputField sensInput;
    public static float sens;

    [Header("Pop-Up Window")]
    [SerializeField] private GameObject popUpWindow;
    [SerializeField] private TextMeshProUGUI popUpWindowText;

    // Start is called before the first frame update
    void Start()
    {
        popUpWindow = GameObject.Find("PopUpWindow");

        LoadSettings();
    }

    public void BackToMainMenu() {
        SceneManager.LoadScene(0);
    }

    public void ReadStringInputSens() {
        // Values up to 100 are accepted. Above 100 the field shows the last accepted sens again,
        // so typing 150 brings back the previous value. An empty or non-numeric text is left alone.
        if(!float.TryParse(sensInput.text, out _)) {
            return;
        }
        if(float.Parse(sensInput.text) <= 100) {
            sens = float.Parse(sensInput.text);
        }
        else if(System.Math.Round(float.Parse(sensInput.text), 3) >= 100) {
            sensInput.text = sens.ToString();
        }
    }

    public void ChangeSliderValue() {
        sensSlider.value = sens;
        Debug.Log(sens);
    }
    public void ChangeInputValue() {
        sensInput.text = System.Math.Round(sensSlider.value, 3).ToString();
    }

    public void ApplyOptionChanges() {
        CinemachinePovEx.horizontalSpeed = sens;
        CinemachinePovEx.verticalSpeed = sens;
        MouseLook.sensX = sens;
        MouseLook.sensY = sens;
        Debug.Log(sens);
    }

    public void SaveSettings() {
        // Saving a float value to the system and storing it for later.
        PlayerPrefs.SetFloat("Sens", sens);

        // The confirmation pop-up appears only in the MainMenu scene.
        if(SceneManager.GetActiveScene().name == "MainMenu") {
            popUpWindow.SetActive(true);
            popUpWindowText.text = "Settings saved!";
        }
    }

    public void LoadSettings() {
        // Retriving a spesific value saved in the system and placing it anywhere we want.
        sensInput.text = PlayerPrefs.GetFloat("Sens").ToString();
        sensSlider.value = float.Parse(sensInput.text);
    }
}

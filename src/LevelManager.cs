/*
 * Keeps a single LevelManager through the static instance and destroys any later duplicate.
 * LoadLevel shows the loading canvas, hiding level select when called from build index 0. It then
 * starts a coroutine that loads the scene asynchronously and drives the slider. The other load
 * methods start a scene load without any progress display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;
    

    [Header("Canvases to swap")]
    [SerializeField]
    GameObject loaderCanvas;
    [SerializeField]
    GameObject levelSelect;

    [Header("Loading bar")]
    [SerializeField]
    Slider loadBar;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    public void LoadLevel(string levelName)
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            levelSelect.SetActive(false);
            loaderCanvas.SetActive(true);
        }
        else
        {
            loaderCanvas.SetActive(true);
        }
        StartCoroutine(LoadLevelAsync(levelName));
    }
    IEnumerator LoadLevelAsync(string levelName)
    {
        AsyncOperation LoadOp = SceneManager.LoadSceneAsync(levelName);

        while(!LoadOp.isDone)
        {
            // Unity reports load progress only up to 0.9 before activation, so dividing by 0.9
            // spreads it over the full bar; for example, 0.45 becomes 0.5.
            float progressVal = Mathf.Clamp01(LoadOp.progress / 0.9f);
            loadBar.value = progressVal;
            yield return null;
        }
    }
    public void LoadTutorial()
    {
        SceneManager.LoadSceneAsync("BAG-Game");
    }
    public void LoadLevel1()
    {
        SceneManager.LoadSceneAsync("Test1");
    }
    public void RetryLevel()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
    }
    public void BackToMenu()
    {
        SceneManager.LoadSceneAsync("MainMenu");
        // Lose and Victory leave timeScale at 0, so it is restored here on the way back to the
        // menu.
        Time.timeScale = 1;
    }
}

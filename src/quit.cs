/*
 * Quits the application from a UI call; Application.Quit has no effect in the editor.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
    public void QuitGame() {
        Application.Quit();
    }
}

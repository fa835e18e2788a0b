/*
 * Loads the instruction, intro or game scene by name, or quits the application, with one action
 * per public method.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneToggler : MonoBehaviour
{
    public void loadInstruction()
    {
        SceneManager.LoadScene("Instructions");

    }
    public void loadMenu()
    {
        SceneManager.LoadScene("intro");
    }
    public void loadGame()
    {
        SceneManager.LoadScene("SampleScene");
    }
    public void quitGame()
    {
        Application.Quit();
    }
}

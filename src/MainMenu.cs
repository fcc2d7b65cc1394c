/*
 * Runs the main menu for controller navigation. It keeps a button selected, switches between the
 * menu and the credits panel, loads scenes by build index and quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MainMenu : MonoBehaviour
{
    public GameObject credits;

    [Header("Controller Navigation")]
    public GameObject tutorialSelected;
    [Header("Controller Navigation")]
    public GameObject creditsSelected;

    GameObject lastSelected;

    private void Awake()
    {
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(tutorialSelected);
        // lastSelected is the button that Update selects again whenever the EventSystem has
        // nothing selected.
        lastSelected = tutorialSelected;
    }

    private void Update()
    {
        // Without this, a controller would have no button to act on after the selection is lost.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(lastSelected);
        }
    }

    public void SceneSelection(int index)
    {
        // Time.timeScale is global and survives scene loads, so it is set back to 1 in case the
        // menu was reached while paused.
        Time.timeScale = 1;
        SceneManager.LoadScene(index);
        
    }

    public void Credits()
    {
        credits.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(creditsSelected);
        // Storing the credits button means a lost selection returns to the credits panel rather
        // than to the hidden menu.
        lastSelected = creditsSelected;
    }

    public void BackToMenu()
    {
        credits.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(tutorialSelected);
        lastSelected = tutorialSelected;
    }

    public void Quit()
    {
        Debug.Log("Quit");
        Application.Quit();
    }


}

/*
 * Opens the pause panel on Escape or joystick button 7, stops game time and selects the resume
 * button. DisablePauseMenu restores time and hides the panel. Pressing the key again while paused
 * opens the panel again rather than closing it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    [SerializeField] private GameObject pausePanel;
    [SerializeField] private GameObject resumeButton;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton7))
        {
            EnablePauseMenu();
        }
    }

    public void EnablePauseMenu()
    {
        pausePanel.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(resumeButton);
        Time.timeScale = 0;
    }

    public void DisablePauseMenu()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }
}

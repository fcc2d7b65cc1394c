/*
 * Shows the end panel with both final scores, stops game time and selects the main menu button for
 * controller use. BackToMainMenu sets time back to normal and returns to scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EndScreenMenu : MonoBehaviour
{
    [SerializeField] private GameObject endPanel;
    [SerializeField] private Text finalScoreTextG1;
    [SerializeField] private Text finalScoreTextG2;
    [SerializeField] private GameObject mainMenuButton;

    private bool playedAudio;

    private void Awake()
    {
        playedAudio = false;
    }

    public void ShowEndPanel()
    {
        // The flag limits the time-up sound to one play when this method runs again and again, as
        // it does when Timer calls it every frame once time is up.
        if (!playedAudio)
        {
            AudioHandler.Instance.PlayTimeUp();
            playedAudio = true;
        }
        Time.timeScale = 0;
        endPanel.SetActive(true);
        finalScoreTextG1.text = ScoreHandler.Instance.p1Score.ToString();
        finalScoreTextG2.text = ScoreHandler.Instance.p2Score.ToString();

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(mainMenuButton);
    }

    public void BackToMainMenu()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
}

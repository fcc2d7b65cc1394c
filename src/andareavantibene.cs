/*
 * Steps through four slides with controller navigation. Each slide method hides the current slide
 * and its button, shows the next pair and moves the selection to the next button. Update selects
 * lastSelected again whenever nothing is selected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class andareavantibene : MonoBehaviour
{

    public GameObject slide1;
    public GameObject slide2;
    public GameObject slide3;
    public GameObject slide4;

    public GameObject button1;
    public GameObject button2;
    public GameObject button3;
    public GameObject button4;

    public GameObject firstButton;
    public GameObject secondButton;
    public GameObject thirdButton;
    public GameObject fourthButton;

    GameObject lastSelected;


    private void Awake()
    {
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstButton);
        // lastSelected always holds the button shown most recently, so the restore in Update
        // returns to the current slide's button.
        lastSelected = firstButton;
    }

    private void Update()
    {
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(lastSelected);
        }
    }

    /// <summary>
    /// The three slide methods only make sense in order, A then B then C, because each one hides
    /// only the pair that the previous one showed.
    /// </summary>
    public void slideA()
    {
        slide1.SetActive(false);
        slide2.SetActive(true);

        button1.SetActive(false);
        button2.SetActive(true);

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(secondButton);
        lastSelected = secondButton;
    }

    public void slideB()
    {
        slide2.SetActive(false);
        slide3.SetActive(true);

        button2.SetActive(false);
        button3.SetActive(true);

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(thirdButton);
        lastSelected = thirdButton;
    }

    public void slideC()
    {
        slide3.SetActive(false);
        slide4.SetActive(true);

        button3.SetActive(false);
        button4.SetActive(true);

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(fourthButton);
        lastSelected = fourthButton;
    }

    /// <summary>
    /// Loads scene 0 by build index and leaves the time scale unchanged.
    /// </summary>
    public void tornaIndrioSemo()
    {
        SceneManager.LoadScene(0);
    }


}

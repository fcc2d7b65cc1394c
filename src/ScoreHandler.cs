/*
 * A singleton that holds both score totals; each add updates the total and refreshes its
 * UIScorePresenter. UIBasketComboBar writes the totals here, and EndScreenMenu reads the final
 * values.
 */
using UnityEngine;

public class ScoreHandler : MonoBehaviour
{
    [SerializeField] public float p1Score;
    [SerializeField] public float p2Score;

    public static ScoreHandler Instance;

    [SerializeField] private UIScorePresenter scorePresenterP1;
    [SerializeField] private UIScorePresenter scorePresenterP2;

    private void Awake()
    {
        Instance = this;
    }

    public void AddScoreP1(float score)
    {
        p1Score += score;
        scorePresenterP1.UpdateTextP1(p1Score);
    }

    public void AddScoreP2(float score)
    {
        p2Score += score;
        scorePresenterP2.UpdateTextP2(p2Score);
    }

}

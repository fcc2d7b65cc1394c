/*
 * Writes a score into one of two text fields; ScoreHandler calls P1 on one presenter and P2 on
 * another.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScorePresenter : MonoBehaviour
{
    [SerializeField] private Text scoreTextP1;
    [SerializeField] private Text scoreTextP2;

    public void UpdateTextP1(float _score)
    {
        scoreTextP1.text = _score.ToString();
    }
    public void UpdateTextP2(float _score)
    {
        scoreTextP2.text = _score.ToString();
    }
}

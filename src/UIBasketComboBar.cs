/*
 * Tracks a combo multiplier that rises with each correct drop and drops back to the first level
 * after a wrong drop, a fumble or a timeout. It turns each drop into a score for ScoreHandler.
 * Each rise restarts a countdown coroutine that drains the bar on the comboBar reference over the
 * current level's duration and resets the combo when time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBasketComboBar : MonoBehaviour
{
    [Header("Combo Items")]

    [SerializeField] private Multiplier[] multipliers;  
    [SerializeField] private float negMultiplier;
    /// <summary>
    /// An index into multipliers, clamped to its last entry; every reset sets it back to 0.
    /// </summary>
    public int actualMultiplier;
    private bool notInCombo;

    [SerializeField] private UIBasketComboBar comboBar;
    [SerializeField] private Text comboText;
    [SerializeField] private Image image;
    [SerializeField] private Image background;

    private void Update()
    {
        // Hides the bar once it is nearly empty; SetImageFillAmount shows it again.
        if (image.fillAmount <= 0.05f)
        {
            image.enabled = false;
            background.enabled = false;
        }
            

        comboText.text = multipliers[actualMultiplier].multiplier.ToString() + "x";
    }

    public void AddScore(bool correctType, float score, PlayerInput player)
    {
        if (!correctType)
        {
            ResetMultiplier();
            // Player1 and Player2 both add to p1Score; MPlayer1 and MPlayer2 add to p2Score.
            if (player == PlayerInput.Player1 || player == PlayerInput.Player2)
            {
                ScoreHandler.Instance.AddScoreP1(score * negMultiplier);
            }
            else if(player == PlayerInput.MPlayer1 || player == PlayerInput.MPlayer2)
            {
                ScoreHandler.Instance.AddScoreP2(score * negMultiplier);
            }

            
        }
        else
        {
            // The level rises before scoring, so the first correct drop already uses
            // multipliers[1]. With multipliers 1, 2, 3 and a score of 1, drops give 2, then 3,
            // then 3.
            IncreaseMultiplier();
            if (player == PlayerInput.Player1 || player == PlayerInput.Player2)
            {
                ScoreHandler.Instance.AddScoreP1(score * multipliers[actualMultiplier].multiplier);
            }
            else if(player == PlayerInput.MPlayer1 || player == PlayerInput.MPlayer2)
            {
                ScoreHandler.Instance.AddScoreP2(score * multipliers[actualMultiplier].multiplier);
            }
            

        }
    }

    void IncreaseMultiplier()
    {
        // Stopping the running countdown keeps only one timer alive; a new one starts below for
        // the new level.
        StopAllCoroutines();
        AudioHandler.Instance.PlayComboUp();
        comboBar.SetImageFillAmount(1); //RESET BAR
        actualMultiplier++; //UPDATE MULTIPLIER

        actualMultiplier = Mathf.Min(actualMultiplier, multipliers.Length - 1);


        StartCoroutine(DecreaseComboTimer());

    }


    public void ResetMultiplier() 
    { 
        AudioHandler.Instance.PlayLosingPoints();
        StopAllCoroutines();
        comboBar.SetImageFillAmount(0); //RESET BAR
        // A fill of 0 makes Update hide the bar on the next frame.
        actualMultiplier = 0; //RESET MULTIPLIER
        notInCombo = true;
    }

    IEnumerator DecreaseComboTimer()
    {
        float startTime = multipliers[actualMultiplier].duration;

        // The fill goes from 1 down toward 0: with a duration of 4 seconds, it reads 0.5 after 2
        // seconds.
        for (float i = startTime; i >= 0; i -= Time.deltaTime)
        {

            float t = i / startTime;


            comboBar.SetImageFillAmount(t);


            yield return new WaitForEndOfFrame();
        }

        ResetMultiplier(); //RESET MULTIPLIER ONCE TIMER ENDS
    }

    public void SetImageFillAmount(float amount)
    {
        image.enabled = true;
        background.enabled = true;
        image.fillAmount = amount;
    }



}

/*
 * Counts maxTime down by scaled frame time and shows it rounded. Once it reaches zero, it invokes
 * onTimeEnd on every frame after that.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Timer : MonoBehaviour
{
    [SerializeField] private float maxTime = 120f;
    [SerializeField] private Text timerText;
    
    [SerializeField] private UnityEvent onTimeEnd;

    void Update()
    {
        maxTime = maxTime - Time.deltaTime;
        timerText.text = Mathf.RoundToInt(maxTime).ToString();

        if(maxTime <= 0)
        {
            onTimeEnd.Invoke();
        }
    }
}

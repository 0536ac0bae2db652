/*
 * Runs a countdown coroutine started by name, so StopTimer can stop it with the same string. Each
 * frame it subtracts deltaTime from time and shows the result with two decimals until it reaches
 * zero. AddTime lengthens a running countdown, as box deliveries do.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices.WindowsRuntime;
using UnityEngine;
using TMPro;

public class TimerManager : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI timeText;
   

    public float time;

    public static TimerManager TimerInstance { get; set; }

    private void Awake()
    {
        TimerInstance = this;
    }
    public void StartTimer(float timeAmount)
    {
        // Starting it again without StopTimer runs a second coroutine on the same time field, so
        // the count falls twice as fast.
        StartCoroutine("Timer", timeAmount);
    }
    public void SetTimeText(TextMeshProUGUI text)
    {
        timeText = text;
    }
    public void StopTimer()
    {
        StopCoroutine("Timer");
    }
    IEnumerator Timer(float timeAmount)
    {
        time = timeAmount;
        while(time > 0)
        {
            time -= Time.deltaTime;
            // The text is written after the subtraction, so the last value shown can be slightly
            // negative, such as -0.01.
            timeText.text = string.Format("{0:0.00}", time);
            yield return null;
        }
    }
    public void AddTime(float timeAmount)
    {
        time += timeAmount;
    }

}

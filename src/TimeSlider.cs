using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's countdown: timeLeft starts at totalTime and counts down once the level manager sets
/// startTimer; the slider shows the share of time left.
/// </summary>
public class TimeSlider : MonoBehaviour
{
    public Slider slider;
    public float totalTime;
    public float timeLeft;
    public bool startTimer;

    private void Start()
    {
        // Managers set totalTime in their Awake, so it is read here.
        timeLeft = totalTime;
    }

    private void Update()
    {
        if (startTimer && timeLeft > 0.0f)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft < 0.0f)
                timeLeft = 0.0f;
        }

        slider.value = timeLeft / totalTime;
    }
}

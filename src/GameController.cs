using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// The level's countdown, objectives and end panels
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;
    public GameObject carCanvas;
    public GameObject getTaskPointsForCar;
    public Text TimeRemaining;
    public bool timerStart;
    /// <summary>
    /// The marker of each objective, objective 1 first
    /// </summary>
    public GameObject[] objectives;
    public GameObject missionCompleted;
    public GameObject gameOver;
    float timeLeft;
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Counts down on scaled time; the game is over when it reaches zero.
    /// </summary>
    void Update()
    {
        if (timerStart)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                timeLeft = 0;
                setGameOver();
            }
            TimeRemaining.text = Mathf.CeilToInt(timeLeft).ToString();
        }
    }
    public void timerStartForCar(bool start, int seconds)
    {
        timerStart = start;
        timeLeft = seconds;
        TimeRemaining.text = seconds.ToString();
    }
    public void CompleteObjective(int objective)
    {
        objectives[objective - 1].SetActive(true);
    }
    public void setMissionCompleted()
    {
        timerStart = false;
        missionCompleted.SetActive(true);
    }
    public void setGameOver()
    {
        timerStart = false;
        gameOver.SetActive(true);
    }
}

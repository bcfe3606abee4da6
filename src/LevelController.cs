using UnityEngine;
/// <summary>
/// The level's checkpoint routes, handed to the car when it takes a task
/// </summary>
public class LevelController : MonoBehaviour
{
    public static LevelController instance;
    /// <summary>
    /// The route of task 1
    /// </summary>
    public GameObject[] levelCheckPoints;
    /// <summary>
    /// The route of task 2
    /// </summary>
    public GameObject[] levelCheckPoints2;
    void Awake()
    {
        instance = this;
    }
}

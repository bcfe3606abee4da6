/*
 * Runs a driving mission from the car it is attached to, reacting to the trigger volumes the car
 * touches. A task pickup freezes the car's Rigidbody, shows a description panel, and schedules
 * startAfterGettingTask by name to unfreeze it a few seconds later. Task pickups also swap in
 * checkpoint lists from LevelController and start GameController's countdown, while Update
 * activates the checkpoint at the current index of each list. Finishing a list reports an
 * objective, stops the timer and freezes the car again; damage zones end the game, slow zones
 * briefly cut time scale, and holding inside a parking zone completes the mission.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ParkingZ : MonoBehaviour
{
    [SerializeField] GameObject[] checkPoints;
    [SerializeField] GameObject[] checkPoints2;

    public GameObject[] parkings;
    /// <summary>
    /// Number of checkpoints hit in the first list; when it equals checkPoints.Length that sequence
    /// is complete.
    /// </summary>
    int checkPointIndex;
    int checkPointIndex2;
    GameObject parking, parkedCar;
    public Image park;
    public ShiftControlsZB shiftControls;

    [SerializeField] GameObject carCam;
    [SerializeField] Transform carCamPosition;
    [SerializeField] Text descriptionForCar;
    [SerializeField] GameObject descriptionForCarImg;

    [SerializeField] AudioSource aud;
    [SerializeField] AudioClip clp;

    void Awake ()
    {
        // Places the camera at its preset transform before the first frame renders.
        carCam.transform.position = carCamPosition.transform.position;
        carCam.transform.rotation = carCamPosition.transform.rotation;
    }

    void Start()
    {

    }

    void Update ()
    {
        // The bounds check stops activation once every checkpoint has been passed, and the null
        // check skips empty entries.
        if (checkPointIndex < checkPoints.Length && checkPoints[checkPointIndex] != null)
        {
            checkPoints[checkPointIndex].SetActive(true);
        }
        if (checkPointIndex2 < checkPoints2.Length && checkPoints2[checkPointIndex2] != null)
        {
            checkPoints2[checkPointIndex2].SetActive(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "carTask")
        {
            // The car stays frozen while the description panel shows; startAfterGettingTask
            // releases it after the Invoke delay.
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            GameController.instance.carCanvas.SetActive(false);
            descriptionForCarImg.gameObject.SetActive(true);
            Invoke ("startAfterGettingTask", 2);
            GameController.instance.getTaskPointsForCar.SetActive (false);

            // GetComponent still works after the Destroy above because Unity destroys the object
            // only at the end of the frame. Index 1 loads the first checkpoint list with 110 on
            // the timer, index 2 loads the second with 70, and index 3 completes the mission.
            if (other.gameObject.GetComponent<GetIndex>().index == 1)
            {
                Destroy(other.gameObject);
                descriptionForCar.text = "Display Driving Skills By Getting To The Check Points.";
                checkPoints = LevelController.instance.levelCheckPoints;
                GameController.instance.TimeRemaining.gameObject.SetActive(true);
                GameController.instance.timerStartForCar (true, 110);
            }
            if (other.gameObject.GetComponent<GetIndex>().index == 2)
            {
                Destroy(other.gameObject);
                descriptionForCar.text = "Deliver Package To Other Check Point";
                checkPoints2 = LevelController.instance.levelCheckPoints2;
                GameController.instance.TimeRemaining.gameObject.SetActive(true);
                GameController.instance.timerStartForCar (true, 70);
            }
            if (other.gameObject.GetComponent<GetIndex>().index == 3)
            {
                Destroy(other.gameObject);
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                GameController.instance.carCanvas.SetActive(false);
                descriptionForCarImg.gameObject.SetActive(false);
                PlayerPrefs.SetInt("LevelIndex", 2);
                GameController.instance.setMissionCompleted();
            }

        }

        if (other.gameObject.tag == "checkPoint")
        {
            Destroy(other.gameObject);
            aud.PlayOneShot(clp);
            // With three checkpoints, the third hit raises the index to 3, which equals the length
            // and runs the completion block.
            checkPointIndex++;
            if (checkPointIndex == checkPoints.Length)
            {
                GameController.instance.CompleteObjective(1);
                GameController.instance.timerStart = false;
                GameController.instance.TimeRemaining.gameObject.SetActive(false);
                GameController.instance.getTaskPointsForCar.SetActive (true);
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                GameController.instance.carCanvas.SetActive(false);
                descriptionForCarImg.gameObject.SetActive(true);
                Invoke ("startAfterGettingTask", 2);
                descriptionForCar.text = "Well Done! Go and Get Your Task";
                
            }
        }
        if (other.gameObject.tag == "checkPoint2")
        {
            Destroy(other.gameObject);
            aud.PlayOneShot(clp);
            checkPointIndex2++;
            if (checkPointIndex2 == checkPoints2.Length)
            {
                GameController.instance.CompleteObjective(2);
                GameController.instance.timerStart = false;
                GameController.instance.TimeRemaining.gameObject.SetActive(false);
                GameController.instance.getTaskPointsForCar.SetActive (true);
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                GameController.instance.carCanvas.SetActive(false);
                descriptionForCarImg.gameObject.SetActive(true);
                // This delay is four seconds rather than two, and a new 80 countdown starts
                // straight away for the next leg.
                Invoke ("startAfterGettingTask", 4);
                descriptionForCar.text = "Go And PickUp Snipper form Bridge";
                GameController.instance.TimeRemaining.gameObject.SetActive(true);
                GameController.instance.timerStartForCar (true, 80);
            }
        }

        if (other.gameObject.tag == "damage")
        {
            GameController.instance.setGameOver();
        }
        if (other.gameObject.tag == "slow")
        {
            // Invoke runs on scaled time, so at 0.2 the one second delay lasts about five real
            // seconds before time returns to normal.
            Time.timeScale = 0.2f;
            Invoke("timeScaleOne", 1);
        }

    }
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Parking")
        {
            park.gameObject.SetActive(true);
            // The fill drops by 0.01 for each physics step spent in the zone; starting from 1, it
            // reaches zero after about 100 steps.
            park.fillAmount -= 0.01f;
            if (park.fillAmount == 0)
            {
                other.gameObject.SetActive(false);
                Destroy(other.gameObject);
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                PlayerPrefs.SetInt("LevelIndex", 2);
                GameController.instance.setMissionCompleted();
                park.gameObject.SetActive(false);
                // The fill is reset so the indicator starts full the next time it is shown.
                park.fillAmount = 1;
            }
        }

    }
    void OnTriggerExit (Collider other)
    {
        if (other.gameObject.tag == "Parking")
        {
            // Leaving the zone throws away the progress, so the car must stay inside for the whole
            // countdown.
            park.fillAmount = 1;
            park.gameObject.SetActive(false);
        }
    }
    void timeScaleOne ()
    {
        Time.timeScale = 1;
    }
    void success()
    {
        GameController.instance.setMissionCompleted();

    }
    /// <summary>
    /// Called by name through Invoke, so renaming this method stops the delayed release of the car.
    /// </summary>
    public void startAfterGettingTask()
    {
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        GameController.instance.carCanvas.SetActive(true);
        descriptionForCarImg.gameObject.SetActive(false);
    }
}

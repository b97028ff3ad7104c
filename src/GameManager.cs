using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bus route controller: fills the fuel slider, boards the passengers at a stop through the door
/// camera, and counts the pick-ups.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instence;
    public GameObject[] Bus;
    public GameObject doorCam;
    public GameObject FillingSlider;
    public GameObject NMObjPannel;
    public Text NMObjText;
    public Text cashText;
    public bool AllFits;
    public bool mybool;
    int CountPeople;

    void Awake()
    {
        if (instence == null)
        {
            instence = this;
        }
    }

    void Update()
    {
        // Parking sets mybool at a fuel stop; the Slider keeps the value at full.
        if (mybool)
        {
            FillingSlider.GetComponent<Slider>().value += Time.deltaTime;
        }
    }

    public void ChangPivot()
    {
        // Parking turns the door Animator on when the bus arrives; boarding turns it off again, so
        // AllFits is reported once a stop.
        Animator door = Bus[PlayerPrefs.GetInt("Car")].transform.GetChild(0).GetComponent<Animator>();
        if (door.enabled)
        {
            doorCam.SetActive(true);
            door.enabled = false;
            AllFits = true;
        }
    }

    public void CountPeopleMethod()
    {
        CountPeople++;
        Debug.Log("Passengers picked up: " + CountPeople);
    }
}

/*
 * Trigger zone for a bus stop. When the bus enters, it is frozen, the waiting passengers appear
 * and the selected bus's door animator starts. While a collider stays inside, the bus is released
 * once GameManager reports AllFits, the fuel slider can be shown, and the next target is activated
 * and set as the arrow's target. When the player leaves, the zone disables itself, counts
 * passengers, adds coins and may pause on the next objective.
 */
using UnityEngine;

public class Parking : MonoBehaviour
{



    public bool isParking;
    public bool RunFirst;
    public string NextMissionObj;
    public GameObject next;


    public bool isfuel;

    public bool isComplete;

   


    public GameObject TargetPersons;


    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "MyBus")
        {
            Debug.Log("Other.Game");

            other.gameObject.GetComponent<Rigidbody>().isKinematic = true;

           TargetPersons.SetActive(true);

            // The bus to animate is chosen by the index saved under the "Car" key in PlayerPrefs.
            GameManager.instence.Bus[PlayerPrefs.GetInt("Car")].transform.GetChild(0).GetComponent<Animator>().enabled = true;

        }

    }

    private void OnTriggerStay(Collider other)
    {
        if (GameManager.instence.AllFits)
        {

            other.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            GameManager.instence.doorCam.SetActive(false);


            // Clearing the flag makes the release run once per AllFits signal, not on every stay
            // frame.
            GameManager.instence.AllFits = false;
        }

       

        if (isfuel)
        {
            GameManager.instence.FillingSlider.SetActive(true);
            GameManager.instence.mybool = true;
        }
        next.gameObject.SetActive(true);
        ArrowHead.arrow.Target = next.transform;


        GameManager.instence.ChangPivot();
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {

            GameManager.instence.CountPeopleMethod();

            gameObject.SetActive(false);

            GameManager.instence.FillingSlider.SetActive(false);

            // Coins live in PlayerPrefs, so a saved total of 250 becomes 350 and the HUD text is
            // read back from it.
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 100);
            GameManager.instence.cashText.text = PlayerPrefs.GetInt("Coin").ToString();

            Invoke("NextMissionMethod",0.1f);


        }

    }



    void NextMissionMethod()
    {

        if (RunFirst)
        {
            GameManager.instence.NMObjPannel.SetActive(true);
            // Setting timeScale to 0 pauses the game while the objective panel is shown.
            Time.timeScale = 0;

            GameManager.instence.NMObjText.text = NextMissionObj;
            RunFirst = true;
        }

    }
}

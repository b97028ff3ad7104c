/*
 * Decides a race at a finish trigger, where the first truck to arrive settles the level. Start
 * switches on five trucks and moves each onto its matching positioning object. The flag marks the
 * finish as still unclaimed. The first MonsterTruck clears it, and a PlayerTruck arriving after
 * that fails the level through NewGameManager; a PlayerTruck arriving first wins it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Script_On_Second_Level : MonoBehaviour
{
    int i;
    int a;

    public GameObject[] Player_Monster_Truck;
    public GameObject[] Positioning_Object;
    bool flag = true;

    // Start is called before the first frame update
    void Start()
    {
        Exchange_Position_Function();
    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Truck i goes to Positioning_Object[i], so both arrays need at least five entries.
    /// </summary>
    void Exchange_Position_Function()
    {
        Player_Monster_Truck[0].SetActive(true);
        Player_Monster_Truck[1].SetActive(true);
        Player_Monster_Truck[2].SetActive(true);
        Player_Monster_Truck[3].SetActive(true);
        Player_Monster_Truck[4].SetActive(true);
        Player_Monster_Truck[0].transform.position = Positioning_Object[0].transform.position;
        Player_Monster_Truck[0].transform.rotation = Positioning_Object[0].transform.rotation;

        Player_Monster_Truck[1].transform.position = Positioning_Object[1].transform.position;
        Player_Monster_Truck[1].transform.rotation = Positioning_Object[1].transform.rotation;

        Player_Monster_Truck[2].transform.position = Positioning_Object[2].transform.position;
        Player_Monster_Truck[2].transform.rotation = Positioning_Object[2].transform.rotation;

        Player_Monster_Truck[3].transform.position = Positioning_Object[3].transform.position;
        Player_Monster_Truck[3].transform.rotation = Positioning_Object[3].transform.rotation;

        Player_Monster_Truck[4].transform.position = Positioning_Object[4].transform.position;
        Player_Monster_Truck[4].transform.rotation = Positioning_Object[4].transform.rotation;
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "MonsterTruck" && flag)
        {

            flag = false;
        }
        if (other.tag == "PlayerTruck" && !flag)
        {

            NewGameManager.instance.levelfailsound.Play();
            NewGameManager.instance.levelfailmethod();
            Destroy(this);
        }
        if (other.tag == "PlayerTruck" && flag)
        {
            NewGameManager.instance.levelcompeletesound.Play();
            NewGameManager.instance.levelcompletemethod();

            flag = false;
            // Destroy takes effect only after the current frame's updates, so the next statement
            // still runs. Removing the component stops any later trigger from reporting a second
            // result.
            Destroy(this);
            other.gameObject.GetComponent<Rigidbody>().isKinematic = true;

        }


    }

}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DestinationScript : MonoBehaviour
{

    public GameObject FailedPanelOne;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Either the player's truck or a rival shows the failed panel here; this component is never
    /// removed, so it can fire again on later arrivals.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerTruck")
        {
            Debug.Log("this is trigger enter condition");
            FailedPanelOne.SetActive(true);

        }
        if (other.tag == "MonsterTruck")
        {
            FailedPanelOne.SetActive(true);
        }
    }



}

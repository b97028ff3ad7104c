using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Script_On_Level_One : MonoBehaviour
{
    public GameObject FailedPanelOne;
    public GameObject LevelCompelete;
	
	// Start is called before the first frame update
	void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		
    }

    /// <summary>
    /// The first truck in decides the result: the player wins, a rival fails. Destroying the
    /// component keeps later arrivals from showing a second panel.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerTruck")
        {
            Debug.Log("this is trigger enter condition");
            LevelCompelete.SetActive(true);
            Destroy(this);

        }
        if (other.tag == "MonsterTruck")
        {
            FailedPanelOne.SetActive(true);
            Destroy(this);
        }
    }

	
	
}

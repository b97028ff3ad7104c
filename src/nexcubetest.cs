/*
 * Trigger object that logs a message and destroys itself when any collider enters it.
 */
using UnityEngine;


public class nexcubetest : MonoBehaviour
{



    public nexcubetest()
    {



    }


    void Start()
    {




    }

    void Update()
    {



    }

    void OnTriggerEnter(Collider other)
    {

        Debug.Log("POLICE CAR HERE");


        Destroy(gameObject);


    }

}

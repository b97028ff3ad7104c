/*
 * Cross-fades the attached Animation into its "walk" clip on start.
 */
using UnityEngine;
using UnityEngine.UI;


public class Walking : MonoBehaviour
{

    public Animation anim;

    void Start()
    {
        anim = GetComponent<Animation>();
        anim.CrossFade("walk");

    }


}

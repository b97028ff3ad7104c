/*
 * Sends this object's NavMeshAgent once, at start, to the target's position, without following
 * later moves.
 */
using UnityEngine;
using UnityEngine.AI;

public class navMove : MonoBehaviour
{
    public NavMeshAgent navigator;
    public Transform target;

    void Start()
    {
        navigator = GetComponent<NavMeshAgent>();
        navigator.SetDestination(target.transform.position);
    }

    void Update()
    {

    }

}

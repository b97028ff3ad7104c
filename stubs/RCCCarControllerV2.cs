// Stand-in for the car-controller package's vehicle controller: the two steering flags that the
// gameplay buttons set, and no driving.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool steeringWheelControl;
    public bool useAccelerometerForSteer;
}

/*
 * Holds a hammer reference, two points and a stay time, with no behaviour.
 */
using UnityEngine;

public class rotateHurdles : MonoBehaviour
{
    public GameObject hammer;
    public Transform pointB, pointA;
    public float timetostay = 2;

}

/*
 * Holds the Train object that each level's TrainTrigger box is given.
 */
using UnityEngine;

public class startTrain : MonoBehaviour
{
    public GameObject train;
}

using UnityEngine;

public class VehicleManager : MonoBehaviour
{
    // Index into GamePlayScript.cars.
    public int defaultVehicle;
    // True while a nitro boost drains the meter.
    [HideInInspector]
    public bool fillNitro;
}

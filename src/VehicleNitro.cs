using UnityEngine;

/// <summary>
/// The nitro button starts a boost; GamePlayScript drains the meter and ends it.
/// </summary>
public class VehicleNitro : MonoBehaviour
{
    public GameObject nitroParticles;
    public VehicleManager vehicleManagerObj;
    public float nitroAcceleration = 20;
    [HideInInspector]
    public bool isNitro;

    public void nitroBtnClick()
    {
        isNitro = true;
        vehicleManagerObj.fillNitro = true;
        nitroParticles.SetActive(true);
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayNitroSound();
        }
    }

    void Update()
    {
        if (isNitro)
        {
            GetComponent<Rigidbody>().velocity += transform.forward * nitroAcceleration * Time.deltaTime;
        }
    }
}

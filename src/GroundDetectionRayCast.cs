/*
 * Every 0.2 seconds, casts short rays from each probe transform against the track layers and
 * publishes the result as GamePlayScript.isResetButtonActive. Each probe tries a ray down, then
 * up, then to the right and left. The first hit that qualifies returns true; if every probe
 * misses, the result is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVP;

public class GroundDetectionRayCast : MonoBehaviour
{
    public LayerMask trackLayer;
    RaycastHit raycastHit;
    public Transform[] transfromPosForRayCast;
    public float maxHitDistance = 0.9f;
    public bool isDebugOn;
    void Start()
    {
        StartCoroutine(StartGroundDetection());
    }

    IEnumerator StartGroundDetection()
    {
        while (true)
        {
            // WaitForSeconds uses scaled time, so no checks run while the game is paused.
            yield return new WaitForSeconds(0.2f);
            GamePlayScript.isResetButtonActive = GroundDetection();
        }
    }
    void Update()
    {
     
    }
    private bool GroundDetection()
    {
        bool isVehicleGrounded = false;
        foreach (var hitPositions in transfromPosForRayCast)
        {
            // A down or up hit on a "FailCol" object doesn't count, and a down hit on one skips
            // that probe's up ray. The side rays accept a hit on any tag.
            if (Physics.Raycast(hitPositions.position, -hitPositions.up, out raycastHit, maxHitDistance, trackLayer.value))
            {

                if (!raycastHit.collider.gameObject.tag.Equals("FailCol"))
                {
                    return true;
                }
            }
            else if (Physics.Raycast(hitPositions.position, hitPositions.up, out raycastHit, maxHitDistance, trackLayer.value))
            {
                if (!raycastHit.collider.gameObject.tag.Equals("FailCol"))
                {
                    return true;
                }
            }
            else
            {

                if (Physics.Raycast(hitPositions.position, hitPositions.right, out raycastHit, maxHitDistance, trackLayer.value))
                {
                    return true;
                }
                if (Physics.Raycast(hitPositions.position, -hitPositions.right, out raycastHit, maxHitDistance, trackLayer.value))
                {
                    return true;
                }
                isVehicleGrounded = false;
            }
        }
        return isVehicleGrounded;
    }
}

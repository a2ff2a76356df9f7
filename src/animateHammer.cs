/*
 * Moves the hammer back and forth forever: pointA to pointB, back to pointA, then a pause of
 * timetostay seconds before repeating. Each leg lasts 6 / speed seconds, so the default speed of 1
 * gives six-second legs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class animateHammer : MonoBehaviour
{
    public GameObject hammer;
    public Transform pointB, pointA;
    public float timetostay = 2;
    public float speed = 1;



    IEnumerator Start()
    {
        while (true)
        {
            yield return StartCoroutine(MoveObject(hammer.transform, pointA.position, pointB.position, 6f));
            yield return StartCoroutine(MoveObject(hammer.transform, pointB.position, pointA.position, 6f));
            yield return new WaitForSeconds(timetostay);
        }
    }
    IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        var i = 0.0f;
        var rate = speed / time;
        while (i < 1.0)
        {
            // i can pass 1, but Vector3.Lerp clamps, so each leg ends exactly on endPos.
            i += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }

    }
}

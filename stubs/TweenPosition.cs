// Stand-in for the TweenPosition component: while enabled, moves its object from `from` to `to` over
// `duration` seconds of scaled time.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1;
    float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.localPosition = Vector3.Lerp(from, to, elapsed / duration);
    }
}

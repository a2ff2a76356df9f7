using UnityEngine;

public class rotate : MonoBehaviour
{
    public float speed;
  

    // Update is called once per frame
    void Update()
    {
        // Spins about local -X at speed degrees per second. A negative speed reverses the
        // direction.
        transform.Rotate(Vector3.left * speed * Time.deltaTime);
    }
}

using UnityEngine;

public class rotateTyre : MonoBehaviour
{
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Spins about local -X at speed degrees per second. A negative speed reverses the
        // direction.
        transform.Rotate(Vector3.left * speed * Time.deltaTime);
    }
}

using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public float RotateSpeed;

    // Update is called once per frame
    void Update()
    {
        // RotateSpeed is in degrees per second around z. A negative value spins the other way.
        transform.Rotate(0, 0, RotateSpeed * Time.deltaTime);
    }
}

using UnityEngine;

// Spins its transform around z; speed in degrees a second.
public class RotationOverTime : MonoBehaviour
{
    public float speed;

    private float angle;

    private void Update()
    {
        angle += speed * Time.deltaTime;
        transform.localRotation = Quaternion.Euler(0, 0, angle);
    }
}

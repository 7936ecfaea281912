/*
 * Moves the object at constant speed toward pointOfRespawn and jumps it back to spawnPoint once it
 * is within one frame's step, which loops it endlessly.
 */
using UnityEngine;

public class RepeatInVeiw : MonoBehaviour
{
    [SerializeField] private Transform spawnPoint;
    [SerializeField] private Transform pointOfRespawn;
    [SerializeField] private float speed;

    private Transform transform;

    private void Awake()
    {
        transform = base.transform;
    }

    private void Update()
    {
        // Compares squared XY distances against the squared step. The Vector2 cast ignores z.
        if (speed * Time.deltaTime * speed * Time.deltaTime > ((Vector2)(transform.position - pointOfRespawn.position)).sqrMagnitude)
        {
            transform.position = spawnPoint.position;
        }
        transform.position = Vector2.MoveTowards(transform.position, pointOfRespawn.position, speed * Time.deltaTime);
    }
}

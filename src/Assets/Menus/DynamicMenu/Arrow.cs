/*
 * UI arrow image that slides repeatedly from one transform to another. Awake caches its transform
 * and Image and hides the object. Begin shows it and starts the loop coroutine. Stop clears the
 * flag and deactivates the object, which also ends its coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Arrow : MonoBehaviour
{
    private Transform transform;
    private Image renderer;

    void Awake()
    {
        transform = base.transform;
        renderer = GetComponent<Image>();
        this.gameObject.SetActive(false);
    }

    bool running = false;
    public void Begin(Transform start , Transform end, float loopTime, float StartUpDelay, float delay)
    {
        running = true;
        gameObject.SetActive(true);
        StartCoroutine(loop(start, end, loopTime, StartUpDelay, delay));
    }

    public void Stop()
    {
        running = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each pass lerps from start to end over loopTime seconds, reading both positions every frame
    /// so the arrow follows moving targets, then hides for delay seconds. t rises after the yield,
    /// so a pass shows the start position first and ends just short of end.
    /// </summary>
    IEnumerator loop(Transform start, Transform end, float loopTime, float StartUpDelay, float delay)
    {
        renderer.enabled = false;

        yield return new WaitForSeconds(StartUpDelay);

        transform.position = start.position;
        

        while (running)
        {
            renderer.enabled = true;
            float t = 0;
            while (t < 1)
            {
                transform.position = Vector3.Lerp(start.position, end.position, t);

                yield return null;

                t += Time.deltaTime / loopTime;
            }
            renderer.enabled = false;

            yield return new WaitForSeconds(delay);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

// Leaves a trail of points behind its transform while emitting; each point lives for lifeTime seconds.
public class TimedTrailRenderer : MonoBehaviour
{
    private struct TrailPoint
    {
        public Vector3 position;
        public float time;
        public bool joined;
    }

    public bool emit = true;
    [SerializeField] private float lifeTime = 1;

    private readonly List<TrailPoint> points = new List<TrailPoint>();
    private bool skipFrame;
    private bool breakTrail = true;

    // Skips a frame so that a jump (spawn, teleport) leaves no line behind.
    public void StopEmitForOneFrame()
    {
        skipFrame = true;
    }

    private void Update()
    {
        while (points.Count > 0 && Time.time - points[0].time > lifeTime)
        {
            points.RemoveAt(0);
        }
        if (!emit || skipFrame)
        {
            skipFrame = false;
            breakTrail = true;
            return;
        }
        points.Add(new TrailPoint { position = transform.position, time = Time.time, joined = !breakTrail });
        breakTrail = false;
    }
}

/*
 * Moves a pool of spark objects along a path through the points transforms, point to point at
 * sparkSpeed, jumping back to the first point after the last. Awake builds the pool. StartSparks
 * runs a coroutine that activates one more spark every spawnInterval until all are active, while
 * Update moves the first amountOfSparksUsed of them. StopSparks halts the coroutine through its
 * CoroutineController, hides every spark and clears the active count.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BackgroundSparks : MonoBehaviour
{
    [SerializeField]
    private Transform[] points;
    [SerializeField]
    private int[] skipPoints;
    [SerializeField]
    private int amountOfSparks;
    [SerializeField]
    private float sparkSpeed;
    [SerializeField]
    private float spawnInterval;
    [SerializeField]
    private bool startOnAwake;
    [SerializeField]
    private GameObject sparkPrefab;

    private SparkData[] sparkData;

    private int amountOfSparksUsed = 0;
    private bool running = false;

    /// <summary>
    /// Each StartSparks makes a new controller. A coroutine still waiting from an earlier start
    /// sees its own stopped controller and activates nothing.
    /// </summary>
    CoroutineController startUpCoroutineController = new CoroutineController();

    void Awake()
    {
        sparkData = new SparkData[amountOfSparks];
        for (int i = 0; i < sparkData.Length; i++)
        {
            GameObject go = Instantiate(sparkPrefab);
            go.SetActive(false);
            sparkData[i] = new SparkData(go.transform, points, skipPoints);
        }
        if (startOnAwake)
        {
            StartSparks();
        }

    }

    void Update()
    {
        for (int i = 0; i < amountOfSparksUsed && running; i++)
        {
            SparkData data = sparkData[i];
           
            Vector2 pos;
            // Distance left over after reaching a point is added to the next frame's step, so
            // sparks keep a steady speed around corners. SparkData is a class, so the out argument
            // writes straight into the pooled object's field.
            if (MoveTowardOverflow(out pos,out data.overflow, data.Position, data.B, sparkSpeed*Time.deltaTime + data.overflow))
            {   
                data.Position = pos;
                data.OneUp();
            }
            else
            {
                data.Position = pos;
            }
        }
    }

    public void StartSparks()
    {
        if (!running)
        {
            running = true;
            startUpCoroutineController = new CoroutineController();
            StartCoroutine(startUpCoroutine(startUpCoroutineController));
        }
    }

    public void StopSparks()
    {
        if (running)
        {
            startUpCoroutineController.Stop();
            amountOfSparksUsed = 0;
            for (int i = 0; i < sparkData.Length; i++)
            {
                sparkData[i].Disable();
            }
            running = false;
        }
    }

    /// <summary>
    /// Spark 0 starts at once, then one more per interval; with amountOfSparks 3 and spawnInterval
    /// 1, all three run after 2 seconds. The pool must hold at least one spark.
    /// </summary>
    IEnumerator startUpCoroutine(CoroutineController coroutineController)
    {
        amountOfSparksUsed = 1;
        sparkData[amountOfSparksUsed - 1].StartUp();
        while (amountOfSparksUsed < amountOfSparks && coroutineController.Running)
        {
            yield return new WaitForSeconds(spawnInterval);
            if(coroutineController.Running)
            {
                amountOfSparksUsed++;
                sparkData[amountOfSparksUsed - 1].StartUp();
            }
        }
        coroutineController.Stop();
    }

    /// <summary>
    /// With a to b at distance 0.3 and moveDelta 0.5, the spark lands on b with overflow 0.2 and
    /// the method returns true. With moveDelta 0.1 it moves 0.1 toward b, overflow is 0 and it
    /// returns false. Comparing squares avoids a square root on the common path.
    /// </summary>
    bool MoveTowardOverflow(out Vector2 postion, out float overflow, Vector2 a, Vector2 b, float moveDelta)
    {
        if(moveDelta*moveDelta < Vector2.SqrMagnitude(a - b))
        {
            postion = Vector2.MoveTowards(a, b, moveDelta);
            overflow = 0.0f;
            return false;
        }
        else
        {
            postion = b;
            overflow = moveDelta - Vector2.Distance(a, b);
            return true;
        }
    }

    private class SparkData
    {
        int a;
        int b;

        Transform transfrom;
        GameObject gameObject;
        Transform[] points;
        int[] skipPoints;
        public float overflow;

        /// <summary>
        /// points needs at least two entries, since B reads index 1.
        /// </summary>
        public SparkData(Transform transfrom, Transform[] points, int[] skipPoints)
        {
            a = 0;
            b = 1;
            this.transfrom = transfrom;
            gameObject = transfrom.gameObject;
            this.points = points;
            this.skipPoints = skipPoints;

            // Reparenting with true keeps the world position, so the spark lives in the same space
            // as its current points.
            if (transfrom.parent != points[a].parent) transfrom.SetParent(points[a].parent, true);
        }
        public Vector2 A { get { return points[a].position; } }
        public Vector2 B { get { return points[b].position; } }
        public Vector2 Position { get { return transfrom.position; } set { transfrom.position = value; } }

        /// <summary>
        /// Advances to the next segment; after the last one it returns to segment 0 to 1 and snaps
        /// to the first point. If the new start index is in skipPoints, it advances again and snaps
        /// to the new start. With five points and skipPoints {2}, a spark finishing 1 to 2 jumps to
        /// point 3 and runs 3 to 4.
        /// </summary>
        public void OneUp()
        {
            a++;
            b++;
            if(b >= points.Length)
            {
                a = 0;
                b = 1;
                Position = A;
            }
            foreach(int i in skipPoints)
            {   
                if(i == a)
                {
                    OneUp();
                    Position = A;
                    break;
                }
            }

            if (transfrom.parent != points[a].parent) transfrom.SetParent(points[a].parent,true);
        }

        public void StartUp()
        {
            a = 0;
            b = 1;
            gameObject.SetActive(true);
            transfrom.position = A;
           
            if (transfrom.parent != points[a].parent) transfrom.SetParent(points[a].parent, true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}

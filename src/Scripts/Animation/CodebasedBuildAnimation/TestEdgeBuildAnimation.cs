/*
 * A debug harness whose on-screen button restarts BuildAnimationEdge on this object's transform,
 * moving it from startPoint's position to endPoint's.
 */
using UnityEngine;

public class TestEdgeBuildAnimation : MonoBehaviour
{

    CoroutineController coroutineController;
    public Rect buttonRect;

    public BuildAnimationEdge edgeAnimation;
    public Transform startPoint;
    public Transform endPoint;

    private void Awake()
    {
        coroutineController = new CoroutineController();
    }

    private void OnGUI()
    {
        if (GUI.Button(buttonRect, "Test Edge build animation"))
        {
            RunBuildAnimation();
        }
    }

    public void RunBuildAnimation()
    {
        // A fresh controller is made for each run, so stopping the previous run does not affect
        // the new coroutine.
        coroutineController.StopNoEnd();
        coroutineController = new CoroutineController();

        StartCoroutine(edgeAnimation.RunAnimation(coroutineController, transform,startPoint.position,endPoint.position, null));
    }
}

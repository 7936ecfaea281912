/*
 * A debug harness whose on-screen button restarts BuildAnimationNode's scale build on this
 * object's transform, with no end callback.
 */
using UnityEngine;

public class TestNodeBuildAnimation : MonoBehaviour
{

    CoroutineController coroutineController;
    public Rect buttonRect;

    public BuildAnimationNode nodeAnimation;

    private void Awake()
    {
        coroutineController = new CoroutineController();
    }

    private void OnGUI()
    {
        if(GUI.Button(buttonRect, "Test node build animation"))
        {
            RunBuildAnimation();
        }
    }

    public void RunBuildAnimation()
    {
        // The old controller is stopped and a new one is made before starting, so each press gets
        // its own controller.
        coroutineController.StopNoEnd();
        coroutineController = new CoroutineController();

        StartCoroutine(nodeAnimation.RunAnimation(coroutineController, transform, null));
    }
}

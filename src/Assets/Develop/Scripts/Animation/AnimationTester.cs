/*
 * Test harness whose button reruns the assigned CodebasedAnimationBase asset on this object's
 * transform.
 */
using UnityEngine;

public class AnimationTester : MonoBehaviour {

    private CoroutineController coroutineController;

    public Rect buttonRect;
    public CodebasedAnimationBase cAnimation;

    private void Awake()
    {
        coroutineController = new CoroutineController();
    }

    void OnGUI () {
        if(GUI.Button(buttonRect, "Test Animation"))
        {
            RunBuildAnimation();
        }
	}

    public void RunBuildAnimation()
    {
        // The running coroutine holds the old controller, so it is stopped before the new run gets
        // a fresh one.
        coroutineController.Stop();

        coroutineController = new CoroutineController();
        StartCoroutine(cAnimation.RunAnimation(coroutineController, transform));
    }
}

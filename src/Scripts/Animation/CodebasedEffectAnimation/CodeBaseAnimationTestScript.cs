/*
 * A debug harness for any CodebasedAnimationBase: each button press stops the previous controller,
 * creates a new one and plays the animation on targetTransfrom without an end callback.
 */
using UnityEngine;

public class CodeBaseAnimationTestScript : MonoBehaviour
{
    public Transform targetTransfrom;
    public CodebasedAnimationBase codeAnimation;
    public Rect buttonRect;

    CoroutineController coroutineController;

    public void Awake()
    {
        coroutineController = new CoroutineController();
    }

    public void OnGUI()
    {
        if (GUI.Button(buttonRect, "Play animation"))
        {
            RunAnimation();
        }
    }

    public void RunAnimation()
    {
        coroutineController.Stop();

        coroutineController = new CoroutineController();

        StartCoroutine(codeAnimation.RunAnimation(coroutineController, targetTransfrom, null));
    }
}

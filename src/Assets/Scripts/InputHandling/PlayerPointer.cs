/*
 * Shows a pointer sprite at the player grid mover's position when a level starts, and fades it out
 * when the player starts moving or the level ends. One alphaLoop coroutine handles both fades,
 * with its direction set by alphaLoopMod (+1 toward endAlpha, -1 toward startAlpha). Flipping the
 * sign mid-fade reverses the running loop, and alphaLoopRuning keeps a second loop from starting.
 * The movement animation runs in its own coroutine owned by animationController, which is stopped
 * once a fade-out completes or the level ends. isOn makes repeated start or end calls do nothing.
 */
using UnityEngine;

public class PlayerPointer : MonoBehaviour
{
    public Transform pointerTransfrom;
    public SpriteRenderer pointerSpriteRender;
    public InputButtonsMaster buttonMaster;

    public CodebasedAnimationBase codeAnimation;

    [Header("Alpha Animation")]
    public AnimationCurve alphaCurve;
    public float startAlpha, endAlpha;
    public float alphaChangeDuration;

    private CoroutineController animationController;
    private bool isOn;
    private float alphaLoopMod;
    private bool alphaLoopRuning;

    public void Awake()
    {
        animationController = new CoroutineController();
        isOn = false;
        alphaLoopMod = 1;
    }
    private void OnEnable()
    {
        GameHandler.OnLevelStart += PointerStart;
        GameHandler.OnPlayerStartMovement += PointerEnd;
        GameEventHandler.OnLevelEnd += OnLevelEnd;
        // Calling the level-end handler on enable puts the pointer in its hidden, reset state.
        OnLevelEnd(0);
    }

    private void OnDisable()
    {
        GameHandler.OnLevelStart -= PointerStart;
        GameHandler.OnPlayerStartMovement -= PointerEnd;   
        GameEventHandler.OnLevelEnd -= OnLevelEnd;
    }

    private void OnLevelEnd(int levelIndex)
    {
        pointerSpriteRender.enabled = false;
        alphaLoopMod = -1;
        // StopAllCoroutines kills a running fade before it reaches its last line, so
        // alphaLoopRuning has to be cleared here by hand.
        StopAllCoroutines();
        alphaLoopRuning = false;
        isOn = false;
        pointerSpriteRender.color = new Color(pointerSpriteRender.color.r, pointerSpriteRender.color.g, pointerSpriteRender.color.b, startAlpha);
        animationController.Stop();
        pointerSpriteRender.enabled = false;
    }

    private void OnAllGridMoversReadyToStart()
    {
        PointerStart();
    }

    private void PointerEndAndStart(bool end)
    {
        // With end true the pointer fades out. Otherwise it starts only once the player grid mover
        // reports ReadyToStart.
        if (!GameHandler.Instance.PlayerGridMover)
        {
            return;
        }
        if (end)
        {
            PointerEnd();
        }
        else if (GameHandler.Instance.PlayerGridMover.ReadyToStart)
        {
            PointerStart();
        }
    }

    private void PointerStart()
    {
        if (!GameHandler.Instance.PlayerGridMover)
        {
            return;
        }
        if (isOn)
        {
            return;
        }
        isOn = true;
        pointerSpriteRender.enabled = true;
        pointerTransfrom.position = GameHandler.Instance.PlayerGridMover.PostionGridMover;
        alphaLoopMod = 1;
        // If a fade-out is still running, setting alphaLoopMod to 1 above turns it around from its
        // current t instead of restarting at 0.
        if (!alphaLoopRuning)
        {
            StartCoroutine(alphaLoop(0));
        }
        animationController.Stop();
        animationController = new CoroutineController();
        StartCoroutine(codeAnimation.RunAnimation(animationController, pointerTransfrom));
    }

    public void PointerEnd()
    {
        if (!GameHandler.Instance.PlayerGridMover)
        {
            return;
        }
        if (!isOn)
        {
            return;
        }
        isOn = false;
        alphaLoopMod = -1;
        if (!alphaLoopRuning)
        {
            StartCoroutine(alphaLoop(1));
        }
    }

    private System.Collections.IEnumerator alphaLoop(float startT)
    {
        alphaLoopRuning = true;
        // Both colours keep the sprite's current RGB and differ only in alpha.
        Color startColor = new Color(pointerSpriteRender.color.r, pointerSpriteRender.color.g, pointerSpriteRender.color.b, startAlpha);
        Color endColor = new Color(pointerSpriteRender.color.r, pointerSpriteRender.color.g, pointerSpriteRender.color.b, endAlpha);

        float t = startT;
        // A fade-in runs until t reaches 1, and a fade-out until t reaches 0. With
        // alphaChangeDuration 0.5 and a 0.02 s frame, t moves 0.04 per frame, about 25 frames.
        while ((t > 0 && alphaLoopMod <= 0) || (t < 1 && alphaLoopMod > 0 && alphaLoopRuning))
        {
            pointerSpriteRender.color = Color.Lerp(startColor, endColor, alphaCurve.Evaluate(t));
            yield return null;
            t += Time.deltaTime / alphaChangeDuration * alphaLoopMod;
        }

        if (alphaLoopMod > 0)
        {
            pointerSpriteRender.color = endColor;
        }
        else
        {
            pointerSpriteRender.color = startColor;
            animationController.Stop();
            pointerSpriteRender.enabled = false;
        }
        alphaLoopRuning = false;
    }
}

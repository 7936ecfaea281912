/*
 * Scene singleton that slides named menu windows between anchor points and switches named in-game
 * windows on and off. Awake records each menu window's starting position. Opening a window
 * restarts its slide coroutine under a fresh CoroutineController. Closing a window stops that
 * controller without its end step and snaps the window back to its recorded position.
 */
using System.Collections;
using UnityEngine;

// Opens, moves and closes the menu windows and toggles the in-game windows.
public class UIHandler : MonoBehaviour
{
    static UIHandler _instance;
    public static UIHandler Instance
    {
        get
        {
            return _instance;
        }
    }

    public UIEvents uIEvents;
    public System.Action BackButtonAction;

    [SerializeField] private RectTransform[] menuWindows;
    [SerializeField] private GameObject[] inGameWindows;
    [SerializeField] private RectTransform leftPoint;
    [SerializeField] private RectTransform middlePoint;
    [SerializeField] private RectTransform rightPoint;
    [SerializeField] private float transitionTime;

    /// <summary>
    /// Indexed like menuWindows: each window's start position and the controller of its current
    /// slide.
    /// </summary>
    private Vector3[] originalPositions;
    private CoroutineController[] moveControllers;

    void Awake()
    {
        _instance = this;
        originalPositions = new Vector3[menuWindows.Length];
        moveControllers = new CoroutineController[menuWindows.Length];
        for (int i = 0; i < menuWindows.Length; i++)
        {
            originalPositions[i] = menuWindows[i].position;
        }
    }

    // keepOtherWindows: the window opens over the others instead of replacing them.
    public void ActivateCanvas(string windowName, WindowPoint from, WindowPoint to, bool keepOtherWindows)
    {
        // The loop visits every window even after a match, so with keepOtherWindows false all
        // other windows close. If names repeat, the last match wins.
        int index = -1;
        for (int i = 0; i < menuWindows.Length; i++)
        {
            if (menuWindows[i].gameObject.name == windowName)
                index = i;
            else if (!keepOtherWindows)
                CloseWindow(i);
        }
        // An unknown name has already closed the other windows by the time the error is logged.
        if (index < 0)
        {
            Debug.LogError("UIHandler has no window named " + windowName);
            return;
        }

        // Stops the previous slide of this window before a new one starts, so two coroutines do
        // not drive the same window.
        if (moveControllers[index] != null)
            moveControllers[index].StopNoEnd();
        moveControllers[index] = new CoroutineController();
        menuWindows[index].gameObject.SetActive(true);
        StartCoroutine(MoveWindow(menuWindows[index], GetPosition(from, index), GetPosition(to, index), moveControllers[index]));
    }

    public void ToggleInGameWindow(string windowName, bool toggle)
    {
        for (int i = 0; i < inGameWindows.Length; i++)
        {
            if (inGameWindows[i].name == windowName)
            {
                inGameWindows[i].SetActive(toggle);
                return;
            }
        }
        Debug.LogError("UIHandler has no in-game window named " + windowName);
    }

    public void ResetMenuWindows()
    {
        for (int i = 0; i < menuWindows.Length; i++)
        {
            CloseWindow(i);
        }
    }

    private void CloseWindow(int index)
    {
        if (moveControllers[index] != null)
            moveControllers[index].StopNoEnd();
        // Snapping back to the recorded start position means the next slide "from" that point
        // begins in the same place.
        menuWindows[index].position = originalPositions[index];
        menuWindows[index].gameObject.SetActive(false);
    }

    private Vector3 GetPosition(WindowPoint point, int index)
    {
        switch (point)
        {
            case WindowPoint.Left:
                return leftPoint.position;
            case WindowPoint.Middle:
                return middlePoint.position;
            case WindowPoint.Right:
                return rightPoint.position;
            default:
                // Any other point value uses the window's recorded start position.
                return originalPositions[index];
        }
    }

    private IEnumerator MoveWindow(RectTransform window, Vector3 from, Vector3 to, CoroutineController coroutineController)
    {
        float t = 0;
        // A transitionTime of 0 or less skips the loop, so the window jumps straight to the target
        // unless the controller was aborted.
        while (t < 1 && transitionTime > 0 && coroutineController.Running)
        {
            window.position = Vector3.Lerp(from, to, t);
            yield return null;
            t += Time.deltaTime / transitionTime;
        }
        // Skips the final snap when aborted; otherwise the window lands exactly on the target even
        // when t passed 1 between frames.
        if (!coroutineController.Abort)
            window.position = to;
    }
}

/*
 * Debug harness that replays the zoom-out animation on a button press: Start records this object's
 * starting scale and position, and each press stops the previous run, restores that scale,
 * position and full sprite opacity, then starts a fresh run with an empty end callback.
 */
using UnityEngine;

public class ZoomOutTester : MonoBehaviour {

    [SerializeField]
    private ZoomOutAnimation zoomAnimation;
    [SerializeField]
    private CoroutineController coroutineController = new CoroutineController();
    [SerializeField]
    private SpriteRenderer[] renders;
    [SerializeField]
    private Rect rect;
    [SerializeField]
    private Transform endPostion;
    [SerializeField]
    private Camera currentCamera;

    private Vector3 startScale;
    private Vector3 startPostion;
    public void Start()
    {
        startScale = transform.localScale;
        startPostion = transform.position;
    }

    public void OnGUI()
    {
        if (GUI.Button(rect, "Test Animation"))
        {
            // The earlier coroutine keeps its own controller, so that controller is stopped here
            // before a new one replaces it.
            coroutineController.Stop();

            transform.localScale = startScale;
            transform.position = startPostion;

            foreach(SpriteRenderer render in renders)
            {
                Color c = render.color;
                c.a = 1;
                render.color = c;
            }
            coroutineController = new CoroutineController();
            StartCoroutine(zoomAnimation.RunAnimation(coroutineController, transform, new SpriteRenderer[] { endPostion.GetComponent<SpriteRenderer>()}, currentCamera, endPostion,
                () => { }));
        }
    }
}

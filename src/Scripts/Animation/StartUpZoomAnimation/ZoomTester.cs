/*
 * A debug harness for StartUpZoomAnimation. A button press stops the running zoom and restores the
 * scale and position recorded in Start. It sets every listed sprite's alpha back to 1, then starts
 * the zoom again with a new controller, aimed at endPostion's sprite and currentCamera. Update
 * logs endPostion's position every frame.
 */
using UnityEngine;

public class ZoomTester : MonoBehaviour
{
    [SerializeField]
    private StartUpZoomAnimation zoomAnimation;

    [SerializeField]
    SpriteRenderer[] renders;

    [SerializeField]
    private CoroutineController coroutineController = new CoroutineController();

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

            coroutineController.Stop();

            transform.localScale = startScale;
            transform.position = startPostion;

            // Only the alpha channel is changed; each renderer keeps its other colour channels.
            foreach (var a in renders)
            {
                var currentAlpha = a.color;
                currentAlpha.a = 1;
                a.color = currentAlpha;
      
            }

            coroutineController = new CoroutineController();

            // The empty lambda gives the zoom an end callback that does nothing.
            StartCoroutine(zoomAnimation.RunAnimation(coroutineController, transform, new SpriteRenderer[] { endPostion.GetComponent<SpriteRenderer>() },currentCamera,endPostion, ()=> { }));
        }
    }

    public void Update()
    {
        Debug.Log(endPostion.position);
    }
}

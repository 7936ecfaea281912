/*
 * Handles one pad of an input grid. Pointer down and enter events go to a shared
 * InputButtonsMaster, which decides whether the pad joins the chain, and the pad shows its pressed
 * sprite only if the master reports it as the last input. The master calls AddedToChain,
 * RemovedFromChain and the line methods to light the pad, play sound and particles, and draw a
 * stretch line to another pad's light point or to the pointer. Grid coordinates and the valid
 * neighbour pads come from the inspector and are exposed read-only.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputButton : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Image image;
    [SerializeField] private Sprite onStateSprite;
    [SerializeField] private Sprite offStateSprite;
    [SerializeField] private ParticleSystem onTouchParticle;
    [SerializeField] private bool on;
    [SerializeField] private InputButtonsMaster master;
    [SerializeField] private int inputId;
    [SerializeField] private InputButton[] validInputButtons;
    [SerializeField] private GameObject lightButton;
    [SerializeField] private NewStrechLine line;
    [SerializeField] private PadHintEffect hintEffect;
    [SerializeField] private int gridX;
    [SerializeField] private int gridY;
    
    private RectTransform linePointTransfrom;
    private bool lightOn;

    public int InputId { get => inputId; }
    public InputButton[] ValidInputButtons { get => validInputButtons; }
    public int GridX { get => gridX; }
    public int GridY { get => gridY; }

    /// <summary>
    /// Looked up once and cached; other pads' lines attach to this point.
    /// </summary>
    public RectTransform PointRectTransfrom 
    {
        get
        {
            if (linePointTransfrom == null)
            {
                linePointTransfrom = lightButton.GetComponent<RectTransform>();
            }
            return linePointTransfrom;
        }
    }
    public PadHintEffect HintEffect { get => hintEffect; }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        // Each pointer handler does nothing while the master refuses input, so sprites stay as
        // they are.
        if (!master.acceptInput)
        {
            return;
        }
        master.GiveEnterInput(this, eventData);
        // The pressed sprite appears only if the master took this pad as the newest chain element;
        // otherwise the off sprite stays.
        if (master.LastInputButton != null && master.LastInputButton == this)
        {
            image.sprite = onStateSprite;
        }
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if (!master.acceptInput)
        {
            return;
        }
        // Entering a pad while dragging lets it join the chain by sliding over it, not only by
        // pressing it.
        master.GiveEnterInput(this, eventData);
        if (this == master.LastInputButton)
        {
            image.sprite = onStateSprite;
        }
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        if (!master.acceptInput)
        {
            return;
        }
        // Leaving a pad reverts its sprite even if it stays in the chain; lightButton shows the
        // lit state instead.
        image.sprite = offStateSprite;
    }

    private void Start()
    {
        // Every pad starts unlit and with no line.
        image.sprite = offStateSprite;
        lightButton.gameObject.SetActive(false);
        line.Disable();
    }

    public void AddedToChain(int number)
    {
        // The line starts following the pointer until LineSetup or StopMouseFollowing changes it.
        line.SetupBetweenPointAndInput();
        lightButton.SetActive(true);
        lightOn = true;
        onTouchParticle.Play();
        // number is passed straight to the dial press sound.
        SoundHandler.Instance.PlayDialPressSound(number);
    }

    public void LineSetup(InputButton otherButton)
    {
        line.SetupBetweenTwoPoint(otherButton.PointRectTransfrom);
    }

    public void LineSetupMouse()
    {
        line.SetupBetweenPointAndInput();
    }

    public void StopMouseFollowing()
    {
        line.StopFollowingMouse();
    }

    public void PlayOnTouchParticle()
    {
        onTouchParticle.Play();
    }

    public void RemovedFromChain(int number)
    {
        // Plays the same dial sound as adding, then hides the light and line;
        // RemovedFromChainWithoutSound does the same silently.
        SoundHandler.Instance.PlayDialPressSound(number);
        lightButton.SetActive(false);
        lightOn = true;
        line.Disable();
    }

    public void RemovedFromChainWithoutSound()
    {
        lightButton.SetActive(false);
        lightOn = true;
        line.Disable();
    }    
}

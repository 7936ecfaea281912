/*
 * Reads a command of the form "i0,i1,...,arrowCount,duration". Every entry before the last two is
 * a pad button index, and the indices form a path of button points. Update then hands that path to
 * the arrows one at a time, spaced duration/arrowCount seconds apart, each with the full duration.
 * CleanUp disables the component and hides any active arrows.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPadModifier : BasePadModifier
{
    private RectTransform[] movePosition;

    [SerializeField] private InputButtonsMaster pad;
    [SerializeField] private Canvas canvas;
    [SerializeField] private CanvasScaler scaler;
    [SerializeField] private TurtorialArrow[] tutorialArrows;
    
    private float timeToFinish;
    private int amountOfArrow;
    private float delaySpawn;
    private float spawnTime;
    private float nextSpawnTime;
    private int nextSpawnArrow;

    public override void InputCommand(string comand)
    {
        string[] comandSpli = comand.Split(',');
        if (comandSpli.Length == 1)
        {
            // A single-token command is ignored and leaves the modifier in its current state.
            return;
        }
        int[] intInput = new int[comandSpli.Length - 2];

        if (!int.TryParse(comandSpli[comandSpli.Length - 2], out amountOfArrow))
        {
            Debug.LogError(comandSpli[comandSpli.Length - 2] + " is an invalid TutorialPadModifier command");
        }

        // The invariant culture makes "1.5" parse the same in every locale.
        if (!float.TryParse(comandSpli[comandSpli.Length - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out timeToFinish))
        {
            Debug.LogError(comandSpli[comandSpli.Length - 1] + " is an invalid TutorialPadModifier command");
        }

        for (int i = 0; i < intInput.Length; i++)
        {
            if (!int.TryParse(comandSpli[i], out intInput[i]))
            {
                Debug.LogError(comandSpli[i] + " is an invalid TutorialPadModifier command");
            }
        }
        PadSetup(intInput);
    }

    private void PadSetup(int[] input)
    {
        this.enabled = true;
        // With timeToFinish 3 and 4 arrows, an arrow spawns every 0.75 s. The first spawns on the
        // first frame because nextSpawnTime starts at 0.
        delaySpawn = timeToFinish / amountOfArrow;
        spawnTime = 0;
        nextSpawnTime = 0;
        nextSpawnArrow = 0;

        movePosition = new RectTransform[input.Length];
        for (int i = 0; i < input.Length; i++)
        {
            movePosition[i] = pad.inputButtons[input[i]].PointRectTransfrom;
        }
    }

    public override void CleanUp()
    {
        this.enabled = false;
        foreach (var item in tutorialArrows)
        {
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {
        if (nextSpawnArrow < amountOfArrow)
        {
            spawnTime += Time.deltaTime;
            // At most one arrow spawns per frame, and tutorialArrows needs at least amountOfArrow
            // entries.
            if (spawnTime >= nextSpawnTime)
            {
                nextSpawnTime += delaySpawn;
                tutorialArrows[nextSpawnArrow].Setup(timeToFinish, movePosition);
                nextSpawnArrow++;
            }
        }
    }
}

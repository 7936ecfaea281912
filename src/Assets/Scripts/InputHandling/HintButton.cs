/*
 * Tracks how many hint dots are lit for the current level, animates each newly lit dot from the
 * off colour to the on colour, and shows how many regular hints remain. LightOneMore raises the
 * count up to 3, saves it to the current level save state and starts an animation on that dot.
 * LoadAmountOfDots restores the count from that state and paints the dots at once, and ResetDots
 * clears them. Coroutine controllers are created on the first LightOneMore, one per dot, and a
 * dot's controller is stopped and replaced whenever that dot is lit.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintButton : Button
{
    [SerializeField] private Image[] dots;
    [SerializeField] private Text counterText;
    [SerializeField] private Image noMoreHintsImage;
    [SerializeField] private Color onColor;
    [SerializeField] private Color offColor;
    [SerializeField] private CodebasedAnimationBase cAnimation;
    [SerializeField] private AnimationCurve colorCurve;

    private int currentNumberOfDots;
    /// <summary>
    /// One controller per dot, so a colour animation still running on a dot can be stopped before
    /// it starts again.
    /// </summary>
    private CoroutineController[] coroutineControllers;

    public int CurrentNumberOfDots { get => currentNumberOfDots; }

    public void ResetDots()
    {
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].color = offColor;
        }
        interactable = true;
        // Only the in-memory count is reset; the saved hint count is left as it is.
        currentNumberOfDots = 0;
    }

    public void LightOneMore()
    {
        if (coroutineControllers == null)
        {
            coroutineControllers = new CoroutineController[dots.Length];
            for (int i = 0; i < coroutineControllers.Length; i++)
            {
                coroutineControllers[i] = new CoroutineController();
            }
        }
        // The count is capped at 3, so a fourth call does nothing; with a count of 2, it becomes 3
        // and dots[2] is animated.
        if (currentNumberOfDots < 3)
        {
            currentNumberOfDots++;
            // The count is saved before the animation starts, so it persists even if the animation
            // is cut short.
            SaveHintsUsed();
            coroutineControllers[CurrentNumberOfDots - 1].Stop();
            coroutineControllers[CurrentNumberOfDots - 1] = new CoroutineController();
            // Held in a local so the lambda colours this dot.
            Image currentImage = dots[CurrentNumberOfDots - 1];
            StartCoroutine(cAnimation.RunAnimationActionEachFrame(coroutineControllers[CurrentNumberOfDots - 1], dots[CurrentNumberOfDots - 1].transform, (t) => ColorOverTime(t, currentImage)));
        }
    }

    private void ColorOverTime(float t, Image dotImage)
    {
        // The curve remaps t before the lerp, so a curve value of 0 gives offColor and 1 gives
        // onColor.
        dotImage.color = Color.Lerp(offColor, onColor, colorCurve.Evaluate(t));
    }

    public void LoadAmountOfDots()
    {
        // Dots are coloured directly from the saved count, with no animation.
        currentNumberOfDots = GameHandler.Instance.GameState.CurrentLevelSaveState.AmountOfHintsUsed;

        for (int i = 0; i < CurrentNumberOfDots; i++)
        {
            dots[i].color = onColor;
        }
        // The button is disabled only when all three dots are used and regular hints remain.
        if (CurrentNumberOfDots == 3 && RegularHintCurrency.Instance.CurrentValue > 0)
        {
            interactable = false;
        }
    }

    public void UpdateCounterText()
    {
        // With hints left, the count is shown; at zero or below, the image is shown and the text
        // keeps its last value.
        if (RegularHintCurrency.Instance.CurrentValue > 0)
        {
            ToggleNoMoreHintsImage(false);
            counterText.text = RegularHintCurrency.Instance.CurrentValue.ToString();
        }
        else
        {
            ToggleNoMoreHintsImage(true);
        }
    }

    private void ToggleNoMoreHintsImage(bool toggle)
    {
        noMoreHintsImage.gameObject.SetActive(toggle);
    }

    private void SaveHintsUsed()
    {
        GameHandler.Instance.GameState.CurrentLevelSaveState.AmountOfHintsUsed = CurrentNumberOfDots;
        // Saved per world, under the name "level_" plus the level index and the extension ".txt".
        SaveHandler.Save(GameHandler.Instance.GameState.CurrentLevelSaveState, GameHandler.Instance.GameState.CurrentWorld.Name, ".txt", "level_" + GameHandler.Instance.GameState.CurrentLevelIndex);
    }
}

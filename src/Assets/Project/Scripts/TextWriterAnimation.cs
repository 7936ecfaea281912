/*
 * Types out a UI Text one character at a time. Awake saves the text set in the scene and blanks
 * it. Each StartAnimation call starts a coroutine that shows one more character after every
 * timePerCharacter wait, then calls onDone.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Types the text of its Text out one character at a time.
public class TextWriterAnimation : MonoBehaviour
{
    [SerializeField] private Text text;
    [SerializeField] private float timePerCharacter = 0.05f;

    private string fullText;

    private void Awake()
    {
        fullText = text.text;
        text.text = "";
    }

    public void StartAnimation(Action onDone = null)
    {
        StartCoroutine(Write(onDone));
    }

    private IEnumerator Write(Action onDone)
    {
        for (int i = 1; i <= fullText.Length; i++)
        {
            yield return new WaitForSeconds(timePerCharacter);
            text.text = fullText.Substring(0, i);
        }
        if (onDone != null)
            onDone();
    }
}

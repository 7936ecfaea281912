/*
 * Blocks a UI button for delayTime seconds after StartDelay, then makes it clickable again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonDelay : MonoBehaviour
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private float delayTime;
 

    public void StartDelay()
    {
        
        // The interactable check keeps a second click from starting an overlapping wait.
        if(button.interactable&&gameObject.activeInHierarchy)StartCoroutine(delayCoroutine());
    }

    private IEnumerator delayCoroutine()
    {
        button.interactable = false;
        float t = 0;
        while (t<delayTime&&gameObject.activeInHierarchy)
        {
            yield return null;
            t += Time.deltaTime;
        }
        button.interactable = true;
    }

    private void OnDisable()
    {
        // Deactivation halts the coroutine, so the button is restored here instead.
        button.interactable = true;
    }

}

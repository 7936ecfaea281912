/*
 * Plays three text-writer animations in sequence at start, each one launched from the completion
 * callback of the one before.
 */
using UnityEngine;

public class CreaditsController : MonoBehaviour
{
    [SerializeField] private TextWriterAnimation twa1;
    [SerializeField] private TextWriterAnimation twa2;
    [SerializeField] private TextWriterAnimation twa3;
    [SerializeField, TextArea] private string testFormatString;

    private void Start()
    {
        twa1.StartAnimation(() =>
        {
            twa2.StartAnimation(() =>
            {
                twa3.StartAnimation();
            });
        });
    }
}

/*
 * Holds a serialized array of components and has no behaviour.
 */
using UnityEngine;

public class OutOfViewDisableComponet : MonoBehaviour
{
    [SerializeField]
    Component[] componetsToDiable;
}

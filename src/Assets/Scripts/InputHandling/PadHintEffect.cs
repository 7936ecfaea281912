/*
 * Plays a pad's assigned particle effect on request.
 */
using UnityEngine;

public class PadHintEffect : MonoBehaviour
{
    [SerializeField] private ParticleSystem particleSystemEffect;

    public void PlayEffect()
    {
        particleSystemEffect.Play();
    }
}

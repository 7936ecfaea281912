/*
 * Plays a particle effect at the world point of each touch start reported by EasyTouch. The
 * effects come from a fixed ring of instances built in Awake, not new ones per touch.
 */
using System;
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class OnClickEffectPlayer : MonoBehaviour
{
    [Serializable]
    class ParticelSystemPool
    {
        [SerializeField]
        ParticleSystem onClickEffectPrefab;

        ParticleSystem[] particlePool;

        int currentIndex;

        public void ParticelSystemPoolSetup(int poolSize)
        {
            currentIndex = 0;
            particlePool = new ParticleSystem[poolSize];
            for (var i = 0; i < particlePool.Length; i++)
            {
                particlePool[i] = Instantiate(onClickEffectPrefab);
            }
        }

        /// <summary>
        /// Round-robin reuse: with a pool of 3, touches take slots 0, 1, 2, 0 and so on, and the
        /// oldest effect is stopped and moved when every slot is taken.
        /// </summary>
        public void PlayOnlocation(Vector3 location)
        {
            particlePool[currentIndex].Stop();
            particlePool[currentIndex].transform.position = location;
            particlePool[currentIndex].Play();
            currentIndex++;
            if (currentIndex >= particlePool.Length)
            {
                currentIndex = 0;
            }
        }
    }

    [SerializeField]
    ParticelSystemPool onClickEffectPool;

    [SerializeField]
    int poolSize;

    // Use this for initialization
    void Awake()
    {
        // poolSize must be at least 1, or PlayOnlocation has no slot to use.
        onClickEffectPool.ParticelSystemPoolSetup(poolSize);
        EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
    }

    private void EasyTouch_On_TouchStart(Gesture gesture)
    {
        Vector3 position = gesture.GetTouchToWorldPoint(0);
        // Depth is set to 1 whatever depth the touch conversion returned.
        position.z = 1;
        onClickEffectPool.PlayOnlocation(position);
    }
}

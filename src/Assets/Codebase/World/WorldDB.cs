/*
 * Asset listing the world configurations plus a separate tutorial world, with lookup by index or
 * by name.
 */
using UnityEngine;

namespace SequenceWorldMap
{
    public class WorldDB : ScriptableObject
    {
        [SerializeField] private World[]                _worldConfigs;
        [SerializeField] private World                  _tutorialWorld;
        
        public World GetWorld(int index)
        {
            // Out-of-range indices log a message and return null rather than throwing.
            if (index >= _worldConfigs.Length || index < 0)
            {
                Debug.Log("Tried accessing world at index: " + index + " when the current size of world array is: " + _worldConfigs.Length
                    + ". World config array could also be empty or null");
               return null; 
            }
            return _worldConfigs[index];
        }

        public World GetWorld(string name)
        {
            // Linear search with a case-sensitive comparison; the first match wins and no match
            // gives null.
            foreach (World config in _worldConfigs)
            {
                if (config.Name == name)
                    return config;
            }
            return null;
        }

        public World[] GetAllWorlds()
        {
            // Returns the serialized array itself, so writes to its elements change this asset's
            // list.
            return _worldConfigs;
        }

        public World GetTutorialWorld()
        {
            return _tutorialWorld;
        }
    }
}

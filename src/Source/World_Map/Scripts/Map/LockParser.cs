/*
 * Turns a lock description such as "LockCount(3)" into a LockBase. The text is split on
 * parentheses into a type name and a parameter, the type name is matched case-insensitively, and
 * the parameter is parsed into that lock's settings. Unrecognised type names fall back to
 * LockNone.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;



namespace SequenceWorldMap
{
    public static class LockParser
    {
        static Dictionary<string, int> dt;
        public static LockBase GetLockFromString(string lockString)
        {

            Dictionary<string, string> lockStringDictionary = CreateStringDictionary(lockString);

            switch(lockStringDictionary["LockType"].ToLower())
            {
                case "lockany":
                    LockAny lockany = new LockAny();
                    // int.Parse throws FormatException when the parameter is empty, as it is for
                    // "LockAny()" or "LockAny".
                    lockany.SetRequiredUnlocks(int.Parse(lockStringDictionary["Parameter"]));
                    return lockany;
                case "lockcount":
                    LockCount lockcount = new LockCount();
                    lockcount.SetTotalUnlockCount(int.Parse(lockStringDictionary["Parameter"]));
                    return lockcount;
                case "lockspecific":
                    LockSpecific lockspecific = new LockSpecific();
                    // Several targets are joined by '+', each written as world.level; "1.2+3.4"
                    // yields the pairs (1,2) and (3,4).
                    if(lockStringDictionary["Parameter"].Contains('+')) //several nodes to watch
                    {
                        string[] worldLevelPairs = lockStringDictionary["Parameter"].Split('+');
                        LockSpecific.WorldLevelPair[] parsedWorldLevelPairs = new LockSpecific.WorldLevelPair[worldLevelPairs.Length];
                        for (int i = 0; i < parsedWorldLevelPairs.Length; i++)
                        {
                            string[] parentLevelSplit = worldLevelPairs[i].Split('.');
                            parsedWorldLevelPairs[i] = new LockSpecific.WorldLevelPair(int.Parse(parentLevelSplit[0]), int.Parse(parentLevelSplit[1]));
                        }
                        // GetNodes resolves the pairs to nodes immediately, so the referenced
                        // worlds' maps are looked up at parse time.
                        lockspecific.GetNodes(parsedWorldLevelPairs);
                    }
                    else //one node to watch
                    {
                        // A single target such as "2.5" becomes world 2, level 5; a value without
                        // '.' throws IndexOutOfRangeException on parentLevelSplit[1].
                        string[] parentLevelSplit = lockStringDictionary["Parameter"].Split('.');
                        LockSpecific.WorldLevelPair[] parsedWorldLevelPairs = new LockSpecific.WorldLevelPair[1] { new LockSpecific.WorldLevelPair(int.Parse(parentLevelSplit[0]), int.Parse(parentLevelSplit[1]))};
                        lockspecific.GetNodes(parsedWorldLevelPairs);
                    }

                    return lockspecific;

                default:
                    return new LockNone();
            }

         
        }

        /// <summary>
        /// RemoveEmptyEntries drops the empty piece after ')', so "LockCount(3)" splits into
        /// ["LockCount", "3"]. A missing parameter is stored as an empty string, and an empty input
        /// throws on splitStuff[0].
        /// </summary>
        static Dictionary<string, string> CreateStringDictionary(string lockString)
        {
            Dictionary<string, string> s = new Dictionary<string, string>();

            char[] delimiters = new char[] { '(' , ')'};
            string[] splitStuff = lockString.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
            s.Add("LockType", splitStuff[0]);
            s.Add("Parameter", splitStuff.Length > 1 ? splitStuff[1] : string.Empty);
            return s;
        }

    }
}

/*
 * Builds a MapSchematic from a CSV world asset. The parser splits the text into one options line
 * and the grid lines. The options line is read as comma-separated key=value pairs that give width,
 * height and a default lock. Options are built first because grid interpretation takes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SequenceWorldMap
{
    public partial class SchematicsInterpretor
    {
        private CSVParser _csvParser;

        public SchematicsInterpretor()
        {
            _csvParser = new CSVParser();
        }

        /// <summary>
        /// Returns a MapSchematic built from the parsed CSV file.
        /// </summary>
        public MapSchematic CreateSchematic(TextAsset worldTextAsset, MapAssets mapAssets)
        {
            string optionsLine;
            string[] gridLines;
            _csvParser.ParseDocument(worldTextAsset, out optionsLine, out gridLines);

            SchematicOptions options = InterpretOptions(optionsLine, mapAssets);
            string[,] grid = InterpretGrid(gridLines, options);
            return new MapSchematic(options, grid);
        }

        private SchematicOptions InterpretOptions(string optionsLine, MapAssets mapAssets)
        {
            string[] splitOptions = optionsLine.Split(',');
            var optionsDictionary = CreateOptionDictionary(splitOptions);
            // The keys w, h and lockDefault must all be present, or the indexer throws
            // KeyNotFoundException; non-integer sizes make int.Parse throw.
            int w = int.Parse(optionsDictionary["w"]);
            int h = int.Parse(optionsDictionary["h"]);
            LockBase defaultLock = LockParser.GetLockFromString(optionsDictionary["lockDefault"]);

            return new SchematicOptions(w, h, defaultLock, mapAssets);
        }

        private Dictionary<string, string> CreateOptionDictionary(string[] splitOptionsString)
        {
            var dictionary = new Dictionary<string, string>();
            for (int i = 0; i < splitOptionsString.Length; i++)
            {
                // Keys are not trimmed, so " h=5" stores the key " h". Any text after a second '='
                // is dropped.
                string[] splitAttribute = splitOptionsString[i].Split('=');
                //Cant be < 2 because, dictionary needs a key and value
                if (splitAttribute.Length < 2)
                {
                    continue;
                }

                // Add throws on a repeated key, so each option may appear once.
                dictionary.Add(splitAttribute[0], splitAttribute[1]);
            }
            return dictionary;
        }
    }
}

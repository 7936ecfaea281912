/*
 * Splits a CSV text asset into lines, keeping the first line as the options line and the remaining
 * lines as grid rows.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;

namespace SequenceWorldMap
{
    public class CSVParser
    {
        public CSVParser()
        {
        }

        public string[] ParseDocument(TextAsset textAsset, out string optionsLine, out string[] gridLines)
        {
            // Splitting on CRLF, CR or LF gives the same lines whatever line endings the file
            // uses.
            string[] textSplit = Regex.Split(textAsset.text, "\r\n|\r|\n");
            optionsLine = textSplit[0];
            gridLines = RetrieveGridLines(textSplit);

            return textSplit;

        }

        private string[] RetrieveGridLines(string[] worldLines)
        {
            // Text with no line break yields one line and so an empty grid array.
            string[] gridLines = new string[worldLines.Length - 1];

            for (int i = 0; i < gridLines.Length; i++)
            {
                gridLines[i] = worldLines[i + 1];
            }

            return gridLines;
        }
    }
}

/*
 * Resolves a character reference string to an integer code. It may first cut the reference at the
 * first marker character, then looks the result up in the shared name-to-character dictionary.
 * Only if that lookup misses does it parse a numeric suffix after one of three recognised
 * prefixes.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public partial class BitmapStack
    {
        /// <summary>
        /// This dictionary is shared by every caller of SaveLine. CharactersByName returns this
        /// same dictionary object, so entries added through it change what SaveLine finds.
        /// </summary>
        private static Dictionary<string, char> lineAvailable;

        internal static Dictionary<string, char> CharactersByName
        {
            get
            {
                return lineAvailable;
            }
        }

        public static int SaveLine(string reference)
        {
            string text = reference;
            char[] markers = new char[PaneManagerContextEditor.SaveLine(1869411)];
            markers[PaneManagerContextEditor.SaveLine(1869415)] = (char)PaneManagerContextEditor.SaveLine(1869419);
            markers[PaneManagerContextEditor.SaveLine(1869423)] = (char)PaneManagerContextEditor.SaveLine(1869427);
            // IndexOfAny returns the first position holding either marker, or -1 when neither
            // occurs. The test below uses that position to decide whether the reference is cut to
            // start at the marker.
            int markerIndex = text.IndexOfAny(markers);
            if ((markerIndex == PaneManagerContextEditor.SaveLine(1869431) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1869435))
            {
                reference = reference.Substring(markerIndex);
            }
            char found = (char)PaneManagerContextEditor.SaveLine(1869439);
            // A dictionary hit takes priority over numeric parsing, and the matched character is
            // widened to its int code on return.
            if (BitmapStack.lineAvailable.TryGetValue(reference, out found))
            {
                return found;
            }
            else
            {
                // This starting value is returned unchanged only when no prefix branch runs. Once
                // a TryParse call runs, it overwrites code, and sets it to zero if the text after
                // the prefix does not parse.
                int code = PaneManagerContextEditor.SaveLine(1869443);
                if (reference.StartsWith(IconConverterContextEditor.NavigateXmlFile(554091)))
                {
                    bool parsedFirst = int.TryParse(reference.Substring(PaneManagerContextEditor.SaveLine(1869447)), (NumberStyles)PaneManagerContextEditor.SaveLine(1869451), CultureInfo.InvariantCulture, out code);
                }
                else if (reference.StartsWith(IconConverterContextEditor.NavigateXmlFile(35308)))
                {
                    bool parsedSecond = int.TryParse(reference.Substring(PaneManagerContextEditor.SaveLine(1869455)), (NumberStyles)PaneManagerContextEditor.SaveLine(1869459), CultureInfo.InvariantCulture, out code);
                }
                else if (reference.StartsWith(IconConverterContextEditor.NavigateXmlFile(35260))
                    ? (reference.Length < PaneManagerContextEditor.SaveLine(1869463) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1869467)
                    : PaneManagerContextEditor.SaveLine(1869471) != 0)
                {
                    bool parsedThird = int.TryParse(reference.Substring(PaneManagerContextEditor.SaveLine(1869475)), (NumberStyles)PaneManagerContextEditor.SaveLine(1869479), CultureInfo.InvariantCulture, out code);
                }
                return code;
            }
        }
    }
}

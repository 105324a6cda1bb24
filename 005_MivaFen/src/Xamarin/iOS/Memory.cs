/*
 * Checks and normalises a text value, throwing ArgumentException when it breaks a character rule
 * and otherwise returning the cleaned text. Characters can be given as a plain char array or as a
 * jagged array of ranges. In a range array, each one-element entry is a single character and each
 * two-element entry is an inclusive low–high pair. PrintTeltanex runs its steps in a fixed order:
 * reject, strip, substitute spaces, pass through PageInfo.OpenAddin, then reject again on the
 * result. The ContainsAny, IsInRanges, RemoveAll and ReplaceAll helpers work on a StringBuilder so
 * that removals and replacements happen in place.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class Memory
    {
        public Memory()
        {
        }

        /// <summary>
        /// Returns the normalised text or throws. Null gives ArgumentNullException, and every other
        /// rejection gives ArgumentException with a message from PaneToken.SplitClient.
        /// </summary>
        internal static string PrintTeltanex(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(PaneToken.SplitClient(504409));
            }

            StringBuilder builder = new StringBuilder(name);

            // This check runs on the raw input, before any character is removed or replaced.
            if (Memory.ContainsAny(builder, MemoryDesigner.sessionCount))
            {
                throw new ArgumentException(PaneToken.SplitClient(504420));
            }

            // Characters are stripped before the space substitution below, so a character found in
            // both sets is removed rather than turned into a space.
            Memory.RemoveAll(builder, MemoryDesigner.activePath);

            // Each character found in urlSet is overwritten with a space in place, so the length
            // stays the same and the index never has to be adjusted.
            int counter = 0;
            while (counter < builder.Length)
            {
                if (Array.IndexOf(MemoryDesigner.urlSet, builder[counter]) != -1)
                {
                    builder[counter] = ' ';
                }

                counter++;
            }

            // From here on, every check sees the text returned by PageInfo.OpenAddin, not the
            // substituted text built above.
            builder = new StringBuilder(PageInfo.OpenAddin(builder.ToString()));

            // Any character from any of these nine sets rejects the value. The urlSet test here
            // runs on the OpenAddin output, because the earlier substitution only cleared the
            // pre-OpenAddin text.
            if (Memory.ContainsAny(builder, MemoryDesigner.urlSet) ||
                Memory.ContainsAny(builder, MemoryDesigner.lastNames) ||
                Memory.ContainsAny(builder, MemoryDesigner.wrapper) ||
                Memory.ContainsAny(builder, MemoryDesigner.nextPropStore) ||
                Memory.ContainsAny(builder, MemoryDesigner.colorToken) ||
                Memory.ContainsAny(builder, MemoryDesigner.previousGenerator) ||
                Memory.ContainsAny(builder, MemoryDesigner.propStoreHandle) ||
                Memory.ContainsAny(builder, MemoryDesigner.childLine) ||
                Memory.ContainsAny(builder, MemoryDesigner.managerList))
            {
                throw new ArgumentException(PaneToken.SplitClient(504501));
            }

            bool firstFound = Memory.ContainsAny(builder, MemoryDesigner.parentManager);
            bool secondFound = Memory.ContainsAny(builder, MemoryDesigner.urlInstance);

            // Characters from both parentManager and urlInstance may not appear together; either
            // one alone can pass.
            if (firstFound && secondFound)
            {
                throw new ArgumentException(PaneToken.SplitClient(504582));
            }

            if (firstFound)
            {
                // When parentManager characters are present, the text must also start and end with
                // one. For example, with a range {'a','z'}, "abc" passes and "1bc" throws.
                if (!Memory.IsInRanges(builder[0], MemoryDesigner.parentManager) ||
                    !Memory.IsInRanges(builder[builder.Length - 1], MemoryDesigner.parentManager))
                {
                    throw new ArgumentException(PaneToken.SplitClient(504582));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Scans the text once for each candidate character and returns on the first match. An
        /// empty character array, or empty text, gives false.
        /// </summary>
        static bool ContainsAny(StringBuilder text, char[] characters)
        {
            for (int i = 0; i < characters.Length; i++)
            {
                var character = characters[i];

                for (int j = 0; j < text.Length; j++)
                {
                    if (character == text[j])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only inner arrays of length 1 or 2 are used: length 1 must match exactly, and length 2
        /// is an inclusive range, so {'0','9'} matches '5'. Entries of any other length are
        /// skipped.
        /// </summary>
        static bool ContainsAny(StringBuilder text, char[][] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                var characters = ranges[i];

                if (characters.Length == 1)
                {
                    var character = characters[0];

                    for (int j = 0; j < text.Length; j++)
                    {
                        if (character == text[j])
                        {
                            return true;
                        }
                    }
                }
                else if (characters.Length == 2)
                {
                    var start = characters[0];
                    var end = characters[1];

                    for (int j = 0; j < text.Length; j++)
                    {
                        if (start <= text[j] && end >= text[j])
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same one-or-two-element entry rule as the range overload of ContainsAny, but
        /// tests a single character.
        /// </summary>
        static bool IsInRanges(char value, char[][] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                var characters = ranges[i];

                if (characters.Length == 1)
                {
                    if (value == characters[0])
                    {
                        return true;
                    }
                }
                else if (characters.Length == 2)
                {
                    var start = characters[0];
                    var end = characters[1];

                    if (start <= value && end >= value)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        static void RemoveAll(StringBuilder text, char[] characters)
        {
            for (int i = 0; i < characters.Length; i++)
            {
                var character = characters[i];

                int j = 0;
                // After a removal j is not advanced, because the next character has moved into
                // position j. Removing 'a' from "aab" removes at index 0 twice and then steps past
                // 'b'.
                while (j < text.Length)
                {
                    if (character == text[j])
                    {
                        text.Remove(j, 1);
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Each entry is removed over its own full pass, so the entries are applied one after
        /// another, in array order.
        /// </summary>
        static void RemoveAll(StringBuilder text, char[][] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                var characters = ranges[i];

                if (characters.Length == 1)
                {

                    var character = characters[0];

                    var j = 0;
                    while (j < text.Length)
                    {
                        if (character == text[j])
                        {
                            text.Remove(j, 1);
                        }
                        else
                        {
                            j++;
                        }
                    }
                }
                else if (characters.Length == 2)
                {
                    var start = characters[0];
                    var end = characters[1];

                    var j = 0;
                    while (j < text.Length)
                    {
                        if (start <= text[j] && end >= text[j])
                        {
                            text.Remove(j, 1);
                        }
                        else
                        {
                            j++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// replacements runs parallel to characters, index for index. A null entry deletes the
        /// character without inserting anything.
        /// </summary>
        static void ReplaceAll(StringBuilder text, char[] characters, string[] replacements)
        {
            for (int i = 0; i < characters.Length; i++)
            {
                char character = characters[i];

                int j = 0;
                while (j < text.Length)
                {
                    if (character == text[j])
                    {
                        text.Remove(j, 1);
                        if (replacements[i] != null)
                        {
                            text.Insert(j, replacements[i]);
                            // After an insert, j points at the last inserted character, so the
                            // next comparison starts there rather than after it.
                            j += replacements[i].Length - 1;
                        }
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }
    }
}

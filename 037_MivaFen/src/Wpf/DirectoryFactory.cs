/*
 * Validates and normalizes a string against fixed character sets held in DatabaseEditor.
 * OrderMemory rejects forbidden characters, deletes one set, turns another into spaces, normalizes
 * the result through ImageSite.Build, checks the normalized text again, and either returns it or
 * throws. The private helpers read a set either as a flat char array or as a char[][] whose
 * one-element entries are single characters and whose two-element entries are inclusive ranges;
 * entries of any other length are ignored.
 */
namespace MivaFen.Wpf
{
    using System;
    using System.Text;

    internal class DirectoryFactory
    {
        /// <summary>
        /// Every step works on one StringBuilder, and the text is rebuilt from ImageSite.Build's
        /// output, so all checks after that point apply to the normalized form rather than to the
        /// input.
        /// </summary>
        internal static string OrderMemory(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(AssemblyDesigner.ViewDomain(504645));
            }
            var builder = new StringBuilder(text);
            // This first check runs on the raw input, before any character is removed or mapped.
            if (ContainsAny(builder, DatabaseEditor.valuesEnabled))
            {
                throw new ArgumentException(AssemblyDesigner.ViewDomain(504656));
            }
            RemoveAll(builder, DatabaseEditor.optionsCollection);
            for (int i = 0; i < builder.Length; i++)
            {
                if (Array.IndexOf<char>(DatabaseEditor.fontInitialized, builder[i]) != -1)
                {
                    // Characters of DatabaseEditor.fontInitialized become single spaces, so the
                    // length stays the same.
                    builder[i] = ' ';
                }
            }
            builder = new StringBuilder(ImageSite.Build(builder.ToString()));
            if (ContainsAny(builder, DatabaseEditor.fontInitialized) || ContainsAny(builder, DatabaseEditor.activeCategory) || ContainsAny(builder, DatabaseEditor.syncObject) ||
                ContainsAny(builder, DatabaseEditor.parentAddress) || ContainsAny(builder, DatabaseEditor.urlDisposed) || ContainsAny(builder, DatabaseEditor.urlLength) ||
                ContainsAny(builder, DatabaseEditor.optionsHeader) || ContainsAny(builder, DatabaseEditor.keywordsID) || ContainsAny(builder, DatabaseEditor.syncObjectDisposed))
            {
                throw new ArgumentException(AssemblyDesigner.ViewDomain(504737));
            }
            // The last checks treat colorAvailable and captionHandle as exclusive: text containing
            // both is rejected, and text containing any colorAvailable character must also begin
            // and end with one. For example, text whose first character is in colorAvailable but
            // whose last is not throws.
            bool flag = ContainsAny(builder, DatabaseEditor.colorAvailable);
            bool flag2 = ContainsAny(builder, DatabaseEditor.captionHandle);
            if (flag && flag2)
            {
                throw new ArgumentException(AssemblyDesigner.ViewDomain(504818));
            }
            // flag can only be true when builder holds at least one character, so builder[0] and
            // the last index are in range.
            if (flag && (!IsInSet(builder[0], DatabaseEditor.colorAvailable) || !IsInSet(builder[builder.Length - 1], DatabaseEditor.colorAvailable)))
            {
                throw new ArgumentException(AssemblyDesigner.ViewDomain(504818));
            }
            return builder.ToString();
        }

        /// <summary>
        /// True if any character of chars occurs anywhere in builder; an empty chars or an empty
        /// builder gives false.
        /// </summary>
        private static bool ContainsAny(StringBuilder builder, char[] chars)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                char ch = chars[i];
                for (int j = 0; j < builder.Length; j++)
                {
                    if (ch == builder[j])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Works like the flat overload, but each entry is a single character or an inclusive
        /// low-high pair; an entry {'a', 'f'} matches any character from 'a' to 'f'.
        /// </summary>
        private static bool ContainsAny(StringBuilder builder, char[][] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                char[] chArray = ranges[i];
                if (1 == chArray.Length)
                {
                    char ch = chArray[0];
                    for (int j = 0; j < builder.Length; j++)
                    {
                        if (ch == builder[j])
                        {
                            return true;
                        }
                    }
                    continue;
                }
                if (2 == chArray.Length)
                {
                    char ch2 = chArray[0];
                    char ch3 = chArray[1];
                    for (int k = 0; k < builder.Length; k++)
                    {
                        if ((ch2 <= builder[k]) && (ch3 >= builder[k]))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tests one character against the same range format that ContainsAny reads.
        /// </summary>
        private static bool IsInSet(char value, char[][] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                char[] chArray = ranges[i];
                if (1 == chArray.Length)
                {
                    if (value == chArray[0])
                    {
                        return true;
                    }
                    continue;
                }
                if (2 == chArray.Length)
                {
                    char ch = chArray[0];
                    char ch2 = chArray[1];
                    if ((ch <= value) && (ch2 >= value))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes every occurrence in place. The index advances only when nothing was removed,
        /// because Remove shifts the next character into the current slot; this way adjacent
        /// matches are all caught.
        /// </summary>
        private static void RemoveAll(StringBuilder builder, char[] chars)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                char ch = chars[i];
                int j = 0;
                while (j < builder.Length)
                {
                    if (ch == builder[j])
                    {
                        builder.Remove(j, 1);
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Range-aware removal, using the same in-place stepping as the flat overload.
        /// </summary>
        private static void RemoveAll(StringBuilder builder, char[][] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                char[] chArray = ranges[i];
                if (1 == chArray.Length)
                {
                    char ch = chArray[0];
                    int j = 0;
                    while (j < builder.Length)
                    {
                        if (ch == builder[j])
                        {
                            builder.Remove(j, 1);
                        }
                        else
                        {
                            j++;
                        }
                    }
                    continue;
                }
                if (2 == chArray.Length)
                {
                    char ch2 = chArray[0];
                    char ch3 = chArray[1];
                    int k = 0;
                    while (k < builder.Length)
                    {
                        if ((ch2 <= builder[k]) && (ch3 >= builder[k]))
                        {
                            builder.Remove(k, 1);
                        }
                        else
                        {
                            k++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each occurrence of chars[i] with replacements[i], the two arrays being paired
        /// by index; a null replacement deletes the character without inserting anything. After an
        /// insert, index is advanced by the replacement's length minus one before the next
        /// comparison.
        /// </summary>
        private static void ReplaceAll(StringBuilder builder, char[] chars, string[] replacements)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                char ch = chars[i];
                int index = 0;
                while (index < builder.Length)
                {
                    if (ch == builder[index])
                    {
                        builder.Remove(index, 1);
                        if (replacements[i] != null)
                        {
                            builder.Insert(index, replacements[i]);
                            index += replacements[i].Length - 1;
                        }
                    }
                    else
                    {
                        index++;
                    }
                }
            }
        }
    }
}

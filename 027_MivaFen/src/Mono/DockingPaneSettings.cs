/*
 * Validates and normalises a string against character tables held by BookmarkDesigner, returning
 * the cleaned text or throwing ArgumentException. CloseConnection drives the pipeline: it rejects
 * forbidden characters, strips some and blanks others to spaces, and passes the result through
 * MemorySettings.AllocateProject. It then rejects a further group of tables and checks a pairing
 * rule. The private FindBuilder overloads only test membership, while FindCommand and ProcessDrive
 * edit a StringBuilder in place. In the char[][] tables each entry is either a single character
 * (length 1) or an inclusive range (length 2), and entries of any other length are ignored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Security;

namespace MivaFen.Mono
{
    class DockingPaneSettings
    {
        public DockingPaneSettings()
        {

        }

        /// <summary>
        /// The checks run in a fixed order: forbidden characters are tested on the raw input before
        /// anything is stripped, and the later table group is tested only after the AllocateProject
        /// transform, so reordering changes which inputs are accepted. Every failure throws; the
        /// method never returns null.
        /// </summary>
        internal static string CloseConnection(string rootPath)
        {
            if (rootPath == null)
                throw new System.ArgumentNullException(ResourceList.FindBuilder(504102));

            StringBuilder sb = new StringBuilder(rootPath);

            if (FindBuilder(sb, BookmarkDesigner.rootPath))
                throw new System.ArgumentException(ResourceList.FindBuilder(504113));

            FindCommand(sb, BookmarkDesigner.captionCollection);

            // Characters listed in lineInitialized are overwritten with spaces in place, so the
            // length stays the same before the transform.
            for (int i = 0; i < sb.Length; i++)
            {
                if (System.Array.IndexOf<char>(BookmarkDesigner.lineInitialized, sb[i]) != -1)
                    sb[i] = ' ';
            }

            sb = new StringBuilder(MemorySettings.AllocateProject(sb.ToString()));

            if (FindBuilder(sb, BookmarkDesigner.lineInitialized) ||
                FindBuilder(sb, BookmarkDesigner.currentName) ||
                FindBuilder(sb, BookmarkDesigner.addressInstance) ||
                FindBuilder(sb, BookmarkDesigner.nodeID)||
                FindBuilder(sb, BookmarkDesigner.lockAvailable) ||
                FindBuilder(sb, BookmarkDesigner.filterAvailable) ||
                FindBuilder(sb, BookmarkDesigner.timerCount) ||
                FindBuilder(sb, BookmarkDesigner.colorSet) ||
                FindBuilder(sb, BookmarkDesigner.generatorDisposed))
                throw new ArgumentException(ResourceList.FindBuilder(504194));

            // Both lookups run before either result is checked, because the next test needs the
            // two results together.
            bool found_keywordsToken = FindBuilder(sb, BookmarkDesigner.keywordsToken);
            bool found_queryList = FindBuilder(sb, BookmarkDesigner.queryList);

            // Text containing characters from both tables is rejected with the same message as the
            // boundary check below.
            if (found_keywordsToken && found_queryList)
                throw new System.ArgumentException(ResourceList.FindBuilder(504275));

            if (found_keywordsToken)
            {
                // When keywordsToken characters occur, the text must also start and end with one
                // of them. sb cannot be empty here because a match was just found. Example: with a
                // table whose only entry is 'x', xabx passes and abx throws.
                if (!FindBuilder(sb[0], BookmarkDesigner.keywordsToken) || !FindBuilder(sb[sb.Length - 1], BookmarkDesigner.keywordsToken))
                    throw new System.ArgumentException(ResourceList.FindBuilder(504275));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns true when any character of the array occurs anywhere in the builder, and false
        /// for an empty array or empty builder. The cost is array length times text length.
        /// </summary>
        private static bool FindBuilder(StringBuilder rootPath, char[] captionCollection)
        {
            for (int i = 0; i < captionCollection.Length; i++)
            {
                char c = captionCollection[i];

                for (int j = 0; j < rootPath.Length; j++)
                {
                    if (c == rootPath[j])
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An entry of length 1 matches that character, and an entry of length 2 matches anything
        /// from c[0] through c[1] inclusive. For example, {'a','f'} matches "zzc" at 'c'.
        /// </summary>
        private static bool FindBuilder(StringBuilder rootPath, char[][] captionCollection)
        {
            for (int i = 0; i < captionCollection.Length; i++)
            {
                char[] c = captionCollection[i];

                if (1 == c.Length)
                {
                    char c1 = c[0];

                    for (int j = 0; j < rootPath.Length; j++)
                    {
                        if (c1 == rootPath[j])
                            return true;
                    }
                }
                else if (2 == c.Length)
                {
                    char c1 = c[0];
                    char c2 = c[1];
                    for (int j = 0; j < rootPath.Length; j++)
                    {
                        if (c1 <= rootPath[j] && c2 >= rootPath[j])
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the same single-or-range rule to one character; used for the first and last
        /// character checks.
        /// </summary>
        private static bool FindBuilder(char rootPath, char[][] captionCollection)
        {
            for (int i = 0; i < captionCollection.Length; i++)
            {
                char[] c = captionCollection[i];

                if (1 == c.Length)
                {
                    if (rootPath == c[0])
                        return true;
                }
                else if (2 == c.Length)
                {
                    if (c[0] <= rootPath && c[1] >= rootPath)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes every occurrence of each listed character from the builder.
        /// </summary>
        private static void FindCommand(StringBuilder rootPath, char[] captionCollection)
        {
            for (int i = 0; i < captionCollection.Length; i++)
            {
                char c = captionCollection[i];

                // j advances only when nothing was removed, because Remove shifts the following
                // character into position j. A run such as "aab" stripped of 'a' therefore becomes
                // "b".
                for (int j = 0; j < rootPath.Length;)
                {
                    if (c == rootPath[j])
                        rootPath.Remove(j, 1);
                    else
                        j++;
                }
            }
        }

        /// <summary>
        /// Range-aware counterpart: a length-2 entry removes every character inside its inclusive
        /// range.
        /// </summary>
        private static void FindCommand(StringBuilder rootPath, char[][] captionCollection)
        {
            for (int i = 0; i < captionCollection.Length; i++)
            {
                char[] c = captionCollection[i];

                if (1 == c.Length)
                {
                    char c1 = c[0];

                    for (int j = 0; j < rootPath.Length; )
                    {
                        if (c1 == rootPath[j])
                            rootPath.Remove(j, 1);
                        else j++;
                    }
                }
                else if (2 == c.Length)
                {
                    char c1 = c[0];
                    char c2 = c[1];

                    for (int j = 0; j < rootPath.Length; )
                    {
                        if (c1 <= rootPath[j] && c2 >= rootPath[j])
                            rootPath.Remove(j, 1);
                        else j++;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each occurrence of captionCollection[i] with addressHeader[i]. The two arrays
        /// are parallel by index, and a null replacement deletes the character without inserting
        /// anything.
        /// </summary>
        private static void ProcessDrive(StringBuilder rootPath, char[] captionCollection, string[] addressHeader)
        {
            for (int i = 0; i < captionCollection.Length; i++)
            {
                char c = captionCollection[i];

                for (int j = 0; j < rootPath.Length; )
                {
                    if (c == rootPath[j])
                    {
                        StringBuilder sbRemoved = rootPath.Remove(j, 1);
                        if (addressHeader[i] != null)
                        {
                            rootPath.Insert(j, addressHeader[i]);
                            // After the insert, j moves to the last inserted character, and the
                            // next comparison starts there.
                            j += addressHeader[i].Length - 1;
                        }
                    }
                    else
                        j++;
                }
            }
        }
    }
}

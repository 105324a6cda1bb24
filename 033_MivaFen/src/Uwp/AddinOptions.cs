/*
 * Prepares a password string: it rejects characters from one table, deletes those of another,
 * turns a third set into spaces, passes the result through TemplateTree.RemoveProject, then
 * rejects characters from nine prohibited tables and checks how direction characters are mixed.
 * ConnectDatabase runs this whole sequence. The UnregisterClient overloads report whether any
 * character matches a table, and the EnableClient overloads delete matches in place. A table is
 * either a plain character list or a list of one-character entries and two-character inclusive
 * ranges. ToggleView maps matched characters to replacement strings.
 */
using System;
using System.Text;

namespace MivaFen.Uwp
{
    internal class AddinOptions
    {
        public AddinOptions()
        {
        }

        /// <summary>
        /// The steps run in a fixed order. The unassigned check sees the raw input, and deletion
        /// and space mapping happen before RemoveProject. The prohibited and direction checks see
        /// only the final text, which is what gets returned. Every rejection throws
        /// ArgumentException, and a null input throws ArgumentNullException.
        /// </summary>
        internal static string ConnectDatabase(string versionID)
        {
            if (versionID == null)
            {
                throw new ArgumentNullException("input");
            }

            // Working copy that every later step edits in place.
            System.Text.StringBuilder versionTable = new StringBuilder(versionID);

            if (UnregisterClient(versionTable, AspectInvoker.versionID))
            {
                throw new ArgumentException("Password contains unassigned codepoints.");
            }

            // Deletes every character listed in lastData before any other mapping, so these
            // characters never reach the later checks.
            EnableClient(versionTable, AspectInvoker.lastData);

            int i = 0;

            // Replaces each character found in userDataAvailable with an ordinary space, so the
            // length stays the same.
            while (i < versionTable.Length)
            {
                if (Array.IndexOf(AspectInvoker.userDataAvailable, versionTable[i]) != -1)
                {
                    versionTable[i] = (char)0x20;
                }

                i++;
            }

            // The output of RemoveProject replaces the builder, so all checks below apply to that
            // output.
            versionTable = new StringBuilder(TemplateTree.RemoveProject(versionTable.ToString()));

            if (UnregisterClient(versionTable, AspectInvoker.userDataAvailable) ||
                UnregisterClient(versionTable, AspectInvoker.childContainer) ||
                UnregisterClient(versionTable, AspectInvoker.variable) ||
                UnregisterClient(versionTable, AspectInvoker.addressInitialized) ||
                UnregisterClient(versionTable, AspectInvoker.categoryCollection) ||
                UnregisterClient(versionTable, AspectInvoker.nextVersion) ||
                UnregisterClient(versionTable, AspectInvoker.childUri) ||
                UnregisterClient(versionTable, AspectInvoker.wrapperToken) ||
                UnregisterClient(versionTable, AspectInvoker.uriInstance)
                )
            {
                throw new ArgumentException("Password contains prohibited characters.");
            }

            // isLTR and isRTL only record whether any character of each table occurs anywhere.
            // Neither throws on its own; only their combination and the end-character rule below
            // do.
            bool isLTR = UnregisterClient(versionTable, AspectInvoker.timerToken);

            bool isRTL = UnregisterClient(versionTable, AspectInvoker.handlerCollection);

            if (isLTR && isRTL)
            {
                throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
            }

            // When timerToken characters occur, the first and last characters must both belong to
            // timerToken. For example, a three-character text whose middle character alone is in
            // that table is rejected. The text cannot be empty here, because isLTR found a match.
            if (isLTR)
            {
                if (!(UnregisterClient(versionTable[0], AspectInvoker.timerToken) && UnregisterClient(versionTable[versionTable.Length - 1], AspectInvoker.timerToken)))
                {
                    throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
                }
            }

            return versionTable.ToString();
        }

        /// <summary>
        /// Returns true as soon as any character of the builder equals any entry of lastData. An
        /// empty table or an empty builder gives false.
        /// </summary>
        private static bool UnregisterClient(StringBuilder versionID, char[] lastData)
        {
            for (int i = 0; i < lastData.Length; i++)
            {
                char c = lastData[i];
                int j = 0;
                while (j < versionID.Length)
                {
                    if (c == versionID[j])
                    {
                        return true;
                    }
                    j++;
                }
            }

            return false;
        }

        /// <summary>
        /// Each entry is either one character, matched exactly, or two characters giving an
        /// inclusive range from the first to the second. Entries of any other length are skipped.
        /// For example, the entry {'a','f'} matches 'c'.
        /// </summary>
        private static bool UnregisterClient(StringBuilder versionID, char[][] lastData)
        {
            for (int i = 0; i < lastData.Length; i++)
            {
                char[] c = lastData[i];

                if (1 == c.Length)
                {
                    char c2 = c[0];
                    for (int j = 0; j < versionID.Length; j++)
                    {
                        if (c2 == versionID[j])
                        {
                            return true;
                        }
                    }
                }
                else if (2 == c.Length)
                {
                    char cr1 = c[0];
                    char cr2 = c[1];
                    int j = 0;
                    while (j < versionID.Length)
                    {
                        if (cr1 <= versionID[j] && cr2 >= versionID[j])
                        {
                            return true;
                        }
                        j++;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Single-character form of the range test above, used on the first and last characters in
        /// the direction check.
        /// </summary>
        private static bool UnregisterClient(char versionID, char[][] lastData)
        {
            for (int i = 0; i < lastData.Length; i++)
            {
                char[] c = lastData[i];

                if (1 == c.Length)
                {
                    if (versionID == c[0])
                    {
                        return true;
                    }
                }
                else if (2 == c.Length)
                {
                    char cr2 = c[1];
                    char cr1 = c[0];

                    if (cr1 <= versionID && cr2 >= versionID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// j advances only when nothing was removed, because Remove shifts the next character into
        /// position j. For example, deleting 'a' from "aab" removes at j=0 twice, then steps past
        /// 'b'.
        /// </summary>
        private static void EnableClient(StringBuilder versionID, char[] lastData)
        {
            for (int i = 0; i < lastData.Length; i++)
            {
                char c = lastData[i];
                int j = 0;
                while (j < versionID.Length)
                {
                    if (c == versionID[j])
                    {
                        versionID.Remove(j, 1);
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Same removal loop as above, with entries read as single characters or inclusive
        /// two-character ranges. Entries of other lengths leave the text untouched.
        /// </summary>
        private static void EnableClient(StringBuilder versionID, char[][] lastData)
        {
            for (int i = 0; i < lastData.Length; i++)
            {
                char[] c = lastData[i];

                if (1 == c.Length)
                {
                    char c2 = c[0];
                    int j = 0;
                    while (j < versionID.Length)
                    {
                        if (c2 == versionID[j])
                        {
                            versionID.Remove(j, 1);
                        }
                        else
                        {
                            j++;
                        }
                    }
                }
                else if (2 == c.Length)
                {
                    char cr1 = c[0];
                    char cr2 = c[1];
                    int j = 0;
                    while (j < versionID.Length)
                    {
                        if (cr1 <= versionID[j] && cr2 >= versionID[j])
                        {
                            versionID.Remove(j, 1);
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
        /// colorInitialized runs parallel to lastData: each occurrence of lastData[i] is replaced
        /// by colorInitialized[i], or simply deleted when that entry is null. After an insert, j
        /// moves to the last inserted character, which the next pass compares with c again before
        /// stepping on.
        /// </summary>
        private static void ToggleView(StringBuilder versionID, char[] lastData, string[] colorInitialized)
        {
            for (int i = 0; i < lastData.Length; i++)
            {
                char c = lastData[i];
                int j = 0;
                while (j < versionID.Length)
                {
                    if (c == versionID[j])
                    {
                        versionID.Remove(j, 1);
                        if (colorInitialized[i] != null)
                        {
                            versionID.Insert(j, colorInitialized[i]);
                            j += colorInitialized[i].Length - 1;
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

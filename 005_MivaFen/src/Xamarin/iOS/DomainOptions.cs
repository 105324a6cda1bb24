/*
 * Checks and normalizes one line of text against character tables held by AssistantDesigner,
 * throwing ArgumentException with a message from SelectionResolver when a rule fails.
 * BatchBuildLine copies the input into a StringBuilder, rejects characters from one table, strips
 * another, turns a third into spaces, and passes the result through GroupDictionary.UpdateOptions.
 * It then rejects the output if any of several more tables match. Two final tables may not both
 * appear, and if the first appears it must occupy both the first and last positions. The private
 * overloads do the table work: NavigateProcess tests for membership, DisconnectForm deletes
 * matches and ResolveServer substitutes replacement strings.
 */
namespace MivaFen.Xamarin.iOS
{
    using System;
    using System.Text;

    /// <summary>
    /// Validates and normalizes a single line of text.
    /// </summary>
    internal class DomainOptions
    {

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public DomainOptions()
        {
        }

        /// <summary>
        /// Validates the given line and returns its normalized form.
        /// </summary>
        /// <param name="nodeInitialized">Line to validate and normalize.</param>
        /// <returns>The normalized line.</returns>
        internal static string BatchBuildLine(string nodeInitialized)
        {
            // A null line is rejected before anything else. Empty input is allowed through, and
            // every later scan over an empty builder finds nothing.
            if (nodeInitialized == null)
            {
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(504409));
            }

            // Every later edit is made on this builder, so the caller's string is never modified.
            StringBuilder instanceWeb = new StringBuilder(nodeInitialized);

            // This test runs before any stripping, so these characters cause a rejection even
            // where a later step would have removed or replaced them.
            if (NavigateProcess(instanceWeb, AssistantDesigner.nodeInitialized))
            {
                throw new ArgumentException(SelectionResolver.NavigateProcess(504420));
            }

            // Every occurrence of each listed character is deleted, which shortens the line. For
            // example, if the table held 'x', "axbx" would become "ab".
            DisconnectForm(instanceWeb, AssistantDesigner.nextData);

            bool retryContext;
            // Each character found in valuesEnabled becomes a space, so the length and positions
            // stay the same. Array.IndexOf returns -1 when the character is absent.
            for (int valueSuggestions = 0; valueSuggestions < instanceWeb.Length; valueSuggestions++)
            {
                if (Array.IndexOf(AssistantDesigner.valuesEnabled, instanceWeb[valueSuggestions]) != -1)
                {
                    instanceWeb[valueSuggestions] = ' ';
                }
            }

            // The builder is replaced by the output of UpdateOptions, so every later check sees
            // that output rather than the stripped text.
            instanceWeb = new StringBuilder(GroupDictionary.UpdateOptions(instanceWeb.ToString()));

            // A match in any of these tables rejects the line with the same message. The ||
            // operator stops scanning at the first table that matches.
            if (NavigateProcess(instanceWeb, AssistantDesigner.valuesEnabled) || NavigateProcess(instanceWeb, AssistantDesigner.parentCancel) || NavigateProcess(instanceWeb, AssistantDesigner.parentAddress) ||
            NavigateProcess(instanceWeb, AssistantDesigner.filterAvailable) || NavigateProcess(instanceWeb, AssistantDesigner.parentSession) || NavigateProcess(instanceWeb, AssistantDesigner.valuesList) ||
            NavigateProcess(instanceWeb, AssistantDesigner.childNames) || NavigateProcess(instanceWeb, AssistantDesigner.logID) || NavigateProcess(instanceWeb, AssistantDesigner.rootNames))
            {
                throw new ArgumentException(SelectionResolver.NavigateProcess(504501));
            }

            // Both flags are computed first so that the combined rule can be tested before the
            // boundary rule.
            bool handleFeedback = NavigateProcess(instanceWeb, AssistantDesigner.lineHandle);
            retryContext = NavigateProcess(instanceWeb, AssistantDesigner.userDataInstance);

            if (handleFeedback && retryContext)
            {
                throw new ArgumentException(SelectionResolver.NavigateProcess(504582));
            }

            // A match in lineHandle guarantees the line is non-empty, so indexing the first and
            // last characters is safe here. For example, if lineHandle held the single entry 'q',
            // "qabq" passes and "qab" throws.
            if (handleFeedback)
            {
                if (!NavigateProcess(instanceWeb[0], AssistantDesigner.lineHandle) || !NavigateProcess(instanceWeb[instanceWeb.Length - 1], AssistantDesigner.lineHandle))
                {
                    throw new ArgumentException(SelectionResolver.NavigateProcess(504582));
                }
            }

            return instanceWeb.ToString();
        }

        /// <summary>
        /// Returns true as soon as any character of the set occurs anywhere in the builder. Work
        /// grows with the size of the set times the length of the line, and an empty set or an
        /// empty builder yields false.
        /// </summary>
        private static bool NavigateProcess(StringBuilder nodeInitialized, char[] nextData)
        {
            for (int valueSuggestions = 0; valueSuggestions < nextData.Length; valueSuggestions++)
            {
                char identifierBuilding = nextData[valueSuggestions];

                for (int resultsInfo = 0; resultsInfo < nodeInitialized.Length; resultsInfo++)
                {
                    if (identifierBuilding == nodeInitialized[resultsInfo])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Each table entry is either one character or an inclusive range of two characters, low
        /// then high. Entries of any other length are skipped. For example, the entry {'a','f'}
        /// matches 'c' because 'a' &lt;= 'c' &lt;= 'f'.
        /// </summary>
        private static bool NavigateProcess(StringBuilder nodeInitialized, char[][] nextData)
        {
            for (int valueSuggestions = 0; valueSuggestions < nextData.Length; valueSuggestions++)
            {
                char[] identifierBuilding = nextData[valueSuggestions];

                if (1 == identifierBuilding.Length)
                {
                    char resultsInfo = identifierBuilding[0];

                    for (int sendingDebug = 0; sendingDebug < nodeInitialized.Length; sendingDebug++)
                    {
                        if (resultsInfo == nodeInitialized[sendingDebug])
                        {
                            return true;
                        }
                    }
                }
                else if (2 == identifierBuilding.Length)
                {
                    char filterList = identifierBuilding[0];
                    char overrideFilter = identifierBuilding[1];

                    for (int coordinates = 0; coordinates < nodeInitialized.Length; coordinates++)
                    {
                        if (filterList <= nodeInitialized[coordinates] && overrideFilter >= nodeInitialized[coordinates])
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same entry rules as the builder overload but tests a single character, which is
        /// how the first and last positions are checked.
        /// </summary>
        private static bool NavigateProcess(char nodeInitialized, char[][] nextData)
        {
            for (int valueSuggestions = 0; valueSuggestions < nextData.Length; valueSuggestions++)
            {
                char[] identifierBuilding = nextData[valueSuggestions];

                if (1 == identifierBuilding.Length)
                {
                    if (nodeInitialized == identifierBuilding[0])
                    {
                        return true;
                    }
                }
                else if (2 == identifierBuilding.Length)
                {
                    char overrideFilter = identifierBuilding[1];
                    char filterList = identifierBuilding[0];

                    if (filterList <= nodeInitialized && overrideFilter >= nodeInitialized)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The index advances only when nothing was removed, because Remove shifts the next
        /// character into the current slot. For example, removing 'a' from "aab" deletes at index 0
        /// twice and then steps past 'b'.
        /// </summary>
        private static void DisconnectForm(StringBuilder nodeInitialized, char[] nextData)
        {
            for (int valueSuggestions = 0; valueSuggestions < nextData.Length; valueSuggestions++)
            {
                char identifierBuilding = nextData[valueSuggestions];

                for (int resultsInfo = 0; resultsInfo < nodeInitialized.Length;)
                {
                    if (identifierBuilding == nodeInitialized[resultsInfo])
                    {
                        nodeInitialized.Remove(resultsInfo, 1);
                    }
                    else
                    {
                        ++resultsInfo;
                    }
                }
            }
        }

        /// <summary>
        /// Works like the set-based removal but reads entries as single characters or inclusive
        /// ranges, and ignores entries of other lengths.
        /// </summary>
        private static void DisconnectForm(StringBuilder nodeInitialized, char[][] nextData)
        {
            for (int valueSuggestions = 0; valueSuggestions < nextData.Length; valueSuggestions++)
            {
                char[] identifierBuilding = nextData[valueSuggestions];

                if (1 == identifierBuilding.Length)
                {
                    char resultsInfo = identifierBuilding[0];

                    for (int sendingDebug = 0; sendingDebug < nodeInitialized.Length;)
                    {
                        if (resultsInfo == nodeInitialized[sendingDebug])
                        {
                            nodeInitialized.Remove(sendingDebug, 1);
                        }
                        else
                        {
                            ++sendingDebug;
                        }
                    }
                }
                else if (2 == identifierBuilding.Length)
                {
                    char filterList = identifierBuilding[0];
                    char overrideFilter = identifierBuilding[1];

                    for (int coordinates = 0; coordinates < nodeInitialized.Length;)
                    {
                        if (filterList <= nodeInitialized[coordinates] && overrideFilter >= nodeInitialized[coordinates])
                        {
                            nodeInitialized.Remove(coordinates, 1);
                        }
                        else
                        {
                            ++coordinates;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each occurrence of nextData[i] with childId[i], so childId needs at least as
        /// many slots as nextData. A null slot means the character is only deleted.
        /// </summary>
        private static void ResolveServer(StringBuilder nodeInitialized, char[] nextData, string[] childId)
        {
            for (int valueSuggestions = 0; valueSuggestions < nextData.Length; valueSuggestions++)
            {
                char identifierBuilding = nextData[valueSuggestions];

                for (int resultsInfo = 0; resultsInfo < nodeInitialized.Length;)
                {
                    if (identifierBuilding == nodeInitialized[resultsInfo])
                    {
                        nodeInitialized.Remove(resultsInfo, 1);

                        if (childId[valueSuggestions] != null)
                        {
                            nodeInitialized.Insert(resultsInfo, childId[valueSuggestions]);
                            // Moves the index to the last inserted character, which is compared
                            // again on the next pass. For example, with 'a' replaced by "xy", "ab"
                            // becomes "xyb", the index goes from 0 to 1, and 'y' is rechecked
                            // before the loop moves on to 'b'.
                            resultsInfo += childId[valueSuggestions].Length - 1;
                        }
                    }
                    else
                    {
                        ++resultsInfo;
                    }
                }
            }
        }
    }
}

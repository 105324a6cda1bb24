using System;
using System.Text;

namespace MivaFen.Win
{
    /// <summary>
    /// Service for normalizing strings.
    /// </summary>
    internal class MethodSetAddinService
    {
        /// <summary>
        /// MethodSetAddinService constructor.
        /// </summary>
        public MethodSetAddinService()
        {

        }

        /// <summary>
        /// Normalizes the specified string.
        /// </summary>
        /// <param name="uriHeader">String to be normalized.</param>
        /// <returns>Normalized string</returns>
        /// <exception cref="System.ArgumentException">uriHeader contains prohibited characters.</exception>
        internal static string OpenClient(string uriHeader)
        {
            // A null input raises NullReferenceException rather than ArgumentNullException, so
            // callers catching ArgumentException will not see it.
            if (uriHeader == null)
                throw new System.NullReferenceException();

            // All later steps edit this builder in place, so the caller's string is never
            // modified.
            StringBuilder normalizedStringBuilder = new StringBuilder(uriHeader);

            // Characters from this table reject the input outright, before any mapping or removal
            // is applied.
            if (EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.uriHeader))
                throw new ArgumentException(VectorSiteAddinService.EditPlugin(131366));

            // Characters from this table are deleted, not replaced, so the string can shrink here.
            QuoteMenu(normalizedStringBuilder, SelectionProviderAddinService.keywordsCollection);

            // Every occurrence from this table becomes a single space, so length is kept and later
            // checks on this table cannot fail.
            for (int i = 0; i < normalizedStringBuilder.Length; i++)
            {
                if (Array.IndexOf<char>(SelectionProviderAddinService.parentOutput, normalizedStringBuilder[i]) != -1)
                    normalizedStringBuilder[i] = ' ';
            }

            // The text is rebuilt from the result of Unregister, so every check below sees the
            // transformed text, not the input.
            normalizedStringBuilder = new StringBuilder(ToolboxStackAddinService.Unregister(normalizedStringBuilder.ToString()));

            // Each table is a list of single chars or inclusive [start, end] ranges; a match in
            // any of them rejects the string.
            if (EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.parentOutput)
                || EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.variableEnabled)
                || EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.currentOutput)
                || EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.propStoreInitialized)
                || EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.activeManager)
                || EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.parentCaption)
                || EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.containerHandle)
                || EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.handlerPosition)
                || EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.activeCaption))
            {
                throw new ArgumentException(VectorSiteAddinService.EditPlugin(131447));
            }

            // Both flags are computed on the final text; a string containing characters from both
            // tables is rejected below.
            bool startsAt = EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.timerCount);
            bool endsAt = EditPlugin(normalizedStringBuilder, SelectionProviderAddinService.lastKeywords);

            if (startsAt && endsAt)
                throw new ArgumentException(VectorSiteAddinService.EditPlugin(131528));

            // When the first table matches anywhere, both the first and the last character must
            // belong to it, or the string is rejected.
            if (startsAt)
            {
                // An empty builder cannot reach here, because startsAt needs at least one matching
                // character.
                if ((!EditPlugin(normalizedStringBuilder[0], SelectionProviderAddinService.timerCount))
                    || (!EditPlugin(normalizedStringBuilder[normalizedStringBuilder.Length - 1], SelectionProviderAddinService.timerCount)))
                    throw new ArgumentException(VectorSiteAddinService.EditPlugin(131528));
            }

            return normalizedStringBuilder.ToString();
        }

        /// <summary>
        /// Checks if uriHeader contains any of the keywordsCollection from the aray.
        /// </summary>
        /// <param name="uriHeader">StringBuilder to be checked.</param>
        /// <param name="keywordsCollection">Chars to check for.</param>
        /// <returns>True if uriHeader contains any of keywordsCollection from the array, otherwise false.</returns>
        private static bool EditPlugin(StringBuilder uriHeader, char[] keywordsCollection)
        {
            // Returns on the first hit; with an empty array or empty builder the result is false.
            for (int i = 0; i < keywordsCollection.Length; i++)
            {
                char keyword = keywordsCollection[i];

                for (int j = 0; j < uriHeader.Length; j++)
                {
                    if (keyword == uriHeader[j])
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if uriHeader contains any of the keywordsCollection from the aray.
        /// </summary>
        /// <param name="uriHeader">StringBuilder to be checked.</param>
        /// <param name="keywordsCollection">Chars to check for.</param>
        /// <returns>True if uriHeader contains any of keywordsCollection from the array, otherwise false.</returns>
        private static bool EditPlugin(StringBuilder uriHeader, char[][] keywordsCollection)
        {
            for (int i = 0; i < keywordsCollection.Length; i++)
            {
                char[] keywordPair = keywordsCollection[i];

                // Entries of length 1 match one char; length 2 match an inclusive range; any other
                // length is ignored.
                if (1 == keywordPair.Length)
                {
                    char keyword = keywordPair[0];
                    for (int j = 0; j < uriHeader.Length; j++)
                    {
                        if (keyword == uriHeader[j])
                            return true;
                    }
                }
                else if (2 == keywordPair.Length)
                {
                    char startKeyword = keywordPair[0];
                    char endKeyword = keywordPair[1];

                    for (int j = 0; j < uriHeader.Length; j++)
                    {
                        // Range bounds are inclusive on both ends, so a pair {c, c} behaves like a
                        // single char.
                        if ((startKeyword <= uriHeader[j])
                            && (endKeyword >= uriHeader[j]))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if uriHeader is contained in keywordsCollection pairs.
        /// </summary>
        /// <param name="uriHeader">Char to check for.</param>
        /// <param name="keywordsCollection">Chars and char ranges to be checked.</param>
        /// <returns>True if uriHeader is contained in keywordsCollection pairs, otherwise false.</returns>
        private static bool EditPlugin(char uriHeader, char[][] keywordsCollection)
        {
            // Same single-char or inclusive-range rule as the builder overload, applied to one
            // character.
            for (int i = 0; i < keywordsCollection.Length; i++)
            {
                char[] keywordPair = keywordsCollection[i];

                if (1 == keywordPair.Length)
                {
                    if (uriHeader == keywordPair[0])
                        return true;
                }
                else if (2 == keywordPair.Length)
                {
                    char startKeyword = keywordPair[0];
                    char endKeyword = keywordPair[1];

                    if ((startKeyword <= uriHeader) && (endKeyword >= uriHeader))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes keywordsCollection from uriHeader.
        /// </summary>
        /// <param name="uriHeader">StringBuilder to be manipulated.</param>
        /// <param name="keywordsCollection">Specified chars for removal.</param>
        private static void QuoteMenu(StringBuilder uriHeader, char[] keywordsCollection)
        {
            for (int i = 0; i < keywordsCollection.Length; i++)
            {
                char keyword = keywordsCollection[i];

                int j = 0;
                // The index is advanced only when nothing is removed, because Remove shifts the
                // next char into position j.
                while (j < uriHeader.Length)
                {
                    if (keyword == uriHeader[j])
                        uriHeader.Remove(j, 1);
                    else
                        j++;
                }
            }
        }

        /// <summary>
        /// Removes keywordsCollection from uriHeader.
        /// </summary>
        /// <param name="uriHeader">StringBuilder to be manipulated.</param>
        /// <param name="keywordsCollection">Specified chars for removal.</param>
        private static void QuoteMenu(StringBuilder uriHeader, char[][] keywordsCollection)
        {
            for (int i = 0; i < keywordsCollection.Length; i++)
            {
                char[] keywordPair = keywordsCollection[i];

                if (1 == keywordPair.Length)
                {
                    char keyword = keywordPair[0];

                    int j = 0;
                    while (j < uriHeader.Length)
                    {
                        if (keyword == uriHeader[j])
                            uriHeader.Remove(j, 1);
                        else
                            j++;
                    }
                }
                else if (2 == keywordPair.Length)
                {
                    char startKeyword = keywordPair[0];
                    char endKeyword = keywordPair[1];

                    int j = 0;
                    // Same in-place removal as the single-char case; the index stays put after
                    // each deletion.
                    while (j < uriHeader.Length)
                    {
                        if ((startKeyword <= uriHeader[j])
                            && (endKeyword >= uriHeader[j]))
                        {
                            uriHeader.Remove(j, 1);
                        }
                        else
                            j++;
                    }
                }
            }
        }

        /// <summary>
        /// Converts keywordsCollection to versionToken in uriHeader.
        /// </summary>
        /// <param name="uriHeader">StringBuilder to be manipulated.</param>
        /// <param name="keywordsCollection">Specified chars for conversion.</param>
        /// <param name="versionToken">String array that will be used in converstion.</param>
        private static void DisconnectForm(StringBuilder uriHeader, char[] keywordsCollection, string[] versionToken)
        {
            // versionToken is indexed in parallel with keywordsCollection, so it must be at least
            // as long; a null entry means plain deletion.
            for (int i = 0; i < keywordsCollection.Length; i++)
            {
                char keyword = keywordsCollection[i];

                int j = 0;
                while (j < uriHeader.Length)
                {
                    if (keyword == uriHeader[j])
                    {
                        uriHeader.Remove(j, 1);

                        if (versionToken[i] != null)
                        {
                            uriHeader.Insert(j, versionToken[i]);
                            // Skips past the inserted text; the -1 is made up by the j++ that
                            // never runs here, so with an empty replacement the same j is
                            // re-checked.
                            j += versionToken[i].Length - 1;
                        }
                    }
                    else
                        j++;
                }
            }
        }
    }
}

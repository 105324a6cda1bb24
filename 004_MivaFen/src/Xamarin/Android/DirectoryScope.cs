/*
 * Builds a SolutionStack-derived object whose values can be filled from a token string. The
 * three-argument constructor only forwards to the base. The four-argument one reads a setting from
 * a TreeNodeStream and walks its tokens. Each positive number goes to QuoteStore, AddCommand,
 * ChangeDrive or DeleteSymbol, depending on which 'c' and 't' selectors came before it. If
 * ReplaceResource then returns null, the rootKeywords grid decides between a fallback value and a
 * default followed by one clean-up step.
 */
namespace MivaFen.Xamarin.Android
{
	internal sealed class DirectoryScope : SolutionStack
    {
		internal DirectoryScope(int firstWindow, int currentSession, byte valuesMap)
            : base(firstWindow, currentSession, valuesMap)
        {
        }

        internal DirectoryScope(int firstWindow, int currentSession, byte valuesMap, TreeNodeStream valuesToken)
            : base(firstWindow, currentSession, valuesMap)
        {
            // A missing setting is rejected at once with an ArgumentException, so the token loop
            // always works on a string.
            string setting = valuesToken.FreeConfig(ReferenceTable.OpenDisk(510209));

            if (setting == null)
                throw new System.ArgumentException(ReferenceTable.OpenDisk(510232));

            PluginManager.PackageOptions tokens = new PluginManager.PackageOptions(setting);

            string token;
            // mode records which selectors come before the next number: 0 means none, 1 means
            // after a 'c' token, 2 means after a 't' token, and 3 means after both in either
            // order.
            byte mode = 0;
            bool[] tSelection = null;
            bool[] cSelection = null;

            while (tokens.PrintFile())
            {
                token = tokens.DisconnectBookmark().ToLower();

                // Tokens are lowercased, so 'C' and 'T' also select. DisableOutline turns a
                // selector token into a flag array, and the loop moves to the next token without
                // reading a number.
                switch (token[0])
                {
                    case 'c':
                        {
                            cSelection = DisableOutline(token, colorSet);
                            // Example: a 't' token then a 'c' token moves mode from 0 to 2 to 3.
                            // Another 'c' after that sets mode back to 1, because only mode 2
                            // leads to 3.
                            mode = mode == 2 ? (byte)3 : (byte)1;
                            continue;
                        }
                    case 't':
                        {
                            tSelection = DisableOutline(token, uriDisposed);
                            mode = mode == 1 ? (byte)3 : (byte)2;
                            continue;
                        }
                }

                int number;
                // A token that is neither a selector nor an integer throws an ArgumentException
                // that includes the token. Zero and negative numbers are rejected just below.
                try
                {
                    number = int.Parse(token);
                }
                catch (System.Exception)
                {
                    throw new System.ArgumentException(ReferenceTable.OpenDisk(510297) + token);
                }

                if (number <= 0)
                    throw new System.ArgumentException(ReferenceTable.OpenDisk(510378) + number.ToString());

                // With no selector, the number goes to QuoteStore. Otherwise it is applied to
                // every flagged index, or to every flagged pair when both kinds were given,
                // walking from the highest index down.
                if (mode == 0)
                {
                    QuoteStore(number);
                }
                else if (mode == 2)
                {
                    if (tSelection != null)
                    {
                        for (int i = tSelection.Length - 1; i >= 0; i--)
                            if (tSelection[i])
                                AddCommand(i, number);
                    }
                }
                else if (mode == 1)
                {
                    if (cSelection != null)
                    {
                        for (int j = cSelection.Length - 1; j >= 0; j--)
                            if (cSelection[j])
                                ChangeDrive(j, number);
                    }
                }
                else if (tSelection != null)
                {
                    for (int i = tSelection.Length - 1; i >= 0; i--)
                        for (int j = cSelection.Length - 1; j >= 0; j--)
                            if (tSelection[i] && cSelection[j])
                                DeleteSymbol(i, j, number);
                }

                // A selection applies to one number only. For a 't' selector followed by 4 and 5,
                // 4 goes to the selected indices and 5 goes to QuoteStore.
                mode = 0;
                tSelection = null;
                cSelection = null;
            }

            // These steps run only when ReplaceResource gives null. They use the constructor's
            // firstWindow and currentSession arguments as the grid's row and column counts.
            if (ReplaceResource() == null)
            {
                int unsetCount = 0;
                for (int i = firstWindow - 1; i >= 0; i--)
                    for (int j = currentSession - 1; j >= 0; j--)
                        if (rootKeywords[i][j] == 0)
                            unsetCount++;

                // If any cell is still zero, the constructor stores the integer parsed from a
                // second lookup on valuesToken and returns. int.Parse throws if that value is null
                // or not an integer.
                if (unsetCount != 0)
                {
                    QuoteStore(int.Parse(valuesToken.OpenDisk.FreeConfig(ReferenceTable.OpenDisk(510209))));
                    return;
                }

                // When every cell is non-zero, the value from RebuildDatabase(0, 0) is stored, and
                // then the code in the first cell decides what is cleared.
                QuoteStore(RebuildDatabase(0, 0));

                // Code 2 resets the cells equal to 2 across row 0 and drops lineMap[0]. Code 1
                // resets the cells equal to 1 down column 0 and drops containerAvailable[0]. Code
                // 3 resets only the first cell and drops one rootWindow entry. Any other code
                // leaves everything unchanged.
                switch (rootKeywords[0][0])
                {
                    case 2:
                        {
                            for (int j = currentSession - 1; j >= 0; j--)
                                if (rootKeywords[0][j] == 2)
                                    rootKeywords[0][j] = 0;

                            lineMap[0] = null;
                            return;
                        }
                    case 1:
                        {
                            for (int i = firstWindow - 1; i >= 0; i--)
                                if (rootKeywords[i][0] == 1)
                                    rootKeywords[i][0] = 0;

                            containerAvailable[0] = null;
                            return;
                        }
                    case 3:
                        {
                            rootKeywords[0][0] = 0;
                            rootWindow[ReferenceTable.OpenDisk(510451)] = null;
                            return;
                        }
                }
            }
        }
    }
}

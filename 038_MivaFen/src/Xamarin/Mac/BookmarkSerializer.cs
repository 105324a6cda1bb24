/*
 * Builds a two-dimensional grid from a text specification fetched through a CommandHelper. Tokens
 * are read in order: tokens starting with 't' or 'c' select indices through base-class lookups,
 * and each numeric token is applied to whatever is selected, after which the selection resets.
 * After parsing, if the base CheckProject returns null, the grid is checked for zero cells and
 * then either given a fallback value or resolved at its origin cell.
 */
using Foundation;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Represents two dimensional array with variable columns count.
    /// </summary>
    internal sealed class BookmarkSerializer : TreeNodeStack
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of BookmarkSerializer class.
        /// </summary>
        internal BookmarkSerializer(int versionEnabled, int colorEnabled, byte firstMessage)
            : base(versionEnabled, colorEnabled, firstMessage)
        {

        }

        /// <summary>
        /// Creates a new instance of BookmarkSerializer class.
        /// </summary>
        internal BookmarkSerializer(int versionEnabled, int colorEnabled, byte firstMessage, CommandHelper pathMap)
            : base(versionEnabled, colorEnabled, firstMessage)
        {
            // A null result from this lookup is rejected with an ArgumentException before any
            // token is read.
            string range = pathMap.LoadPlugin(AspectManager.CleanContext(509888));
            if (range == null)
            {
                throw new System.ArgumentException(AspectManager.CleanContext(509911));
            }
            ToolbarLoader.AssistantConverter urlAspect = new ToolbarLoader.AssistantConverter(range);

            // pos records which selections are active: 0 none, 2 only a 't' selection, 1 only a
            // 'c' selection, 3 both. So 't' then 'c', or 'c' then 't', before a number yields 3.
            string p; byte pos = 0; bool[] startNodes = null; bool[] endNodes = null;

            while (urlAspect.SearchAspect())
            {
                // Tokens are lower-cased first, so 'T' and 't' take the same branch, and the first
                // character picks the case.
                p = urlAspect.ReplacePage().ToLower();
                switch (p[0])
                {
                    case 't':
                        {
                            // AttachNetwork turns the token into a flag array against cancelMap,
                            // and each index flagged true later receives the number.
                            startNodes = TreeNodeStack.AttachNetwork(p, cancelMap);
                            if (pos == 1)
                            {
                                pos = 3;
                            }
                            else
                            {
                                pos = 2;
                            }
                        }
                        continue;
                    case 'c':
                        {
                            endNodes = TreeNodeStack.AttachNetwork(p, userDataCache);
                            if (pos == 2)
                            {
                                pos = 3;
                            }
                            else
                            {
                                pos = 1;
                            }
                        }
                        continue;
                }//end switch

                // Any token not starting with 't' or 'c' must parse as an integer. A parse failure
                // is rethrown as an ArgumentException with the token appended.
                int n;

                try
                {
                    n = int.Parse(p);
                }
                catch (System.Exception)
                {
                    throw new System.ArgumentException(AspectManager.CleanContext(509976) + p);
                }

                // Zero and negative numbers such as "0" or "-3" are rejected here.
                if (n <= 0f)
                {
                    throw new System.ArgumentException(AspectManager.CleanContext(510057) + n.ToString());
                }

                // With no selection active, the number goes straight to SelectOptions.
                if (pos == 0)
                {
                    base.SelectOptions(n);
                }
                else if (pos == 2)
                {
                    if (startNodes != null)
                    {
                        // Every start index flagged true gets BatchBuildAssembly with the same
                        // number, visited from the highest index down.
                        for (int i = startNodes.Length - 1; i >= 0; i--)
                        {
                            if (startNodes[i])
                            {
                                base.BatchBuildAssembly(i, n);
                            }
                        }
                    }
                }
                else if (pos == 1)
                {
                    if (endNodes != null)
                    {
                        for (int i = endNodes.Length - 1; i >= 0; i--)
                        {
                            if (endNodes[i])
                            {
                                base.IncreaseTreeNode(i, n);
                            }
                        }
                    }
                }
                else
                {
                    // With both selections active, every (i, j) pair whose flags are both true
                    // gets DisposeStream. For example, start flags at 0 and 2 with an end flag at
                    // 1 give the calls (2, 1, n) and then (0, 1, n).
                    if (startNodes != null)
                    {
                        for (int i = startNodes.Length - 1; i >= 0; i--)
                        {
                            for (int j = endNodes.Length - 1; j >= 0; j--)
                            {
                                if (startNodes[i] && endNodes[j])
                                {
                                    base.DisposeStream(i, j, n);
                                }
                            }
                        }
                    }
                }
                // The reset makes each selection apply only to the single number that follows it.
                pos = 0;
                startNodes = null;
                endNodes = null;
            } //end while

            if (base.CheckProject() == null)
            {
                // Counts the cells still zero across the versionEnabled by colorEnabled grid.
                int emptyCount = 0;
                for (int i = versionEnabled - 1; i >= 0; i--)
                {
                    for (int j = colorEnabled - 1; j >= 0; j--)
                    {
                        if (variableSet[i][j] == 0)
                        {
                            emptyCount++;
                        }
                    }
                }

                // Any zero cell sends a number parsed from a second pathMap lookup to
                // SelectOptions and skips the origin handling below.
                if (emptyCount != 0)
                {
                    base.SelectOptions(int.Parse(pathMap.CleanContext.LoadPlugin(AspectManager.CleanContext(509888))));
                    return;
                }

                // Every cell is filled at this point, so the value from FindAction(0, 0) is
                // selected, and the origin cell's value decides which entries are cleared.
                base.SelectOptions(base.FindAction(0, 0));

                switch (variableSet[0][0])
                {
                    // Value 2 zeroes every first-row cell holding 2 and drops urlMap[0].
                    case 2:
                        {
                            for (int i = colorEnabled - 1; i >= 0; i--)
                            {
                                if (variableSet[0][i] == 2)
                                {
                                    variableSet[0][i] = 0;
                                }
                            }

                            this.urlMap[0] = null;
                        }
                        break;
                    // Value 1 zeroes every first-column cell holding 1 and drops uriMap[0].
                    case 1:
                        {
                            for (int i = versionEnabled - 1; i >= 0; i--)
                            {
                                if (variableSet[i][0] == 1)
                                {
                                    variableSet[i][0] = 0;
                                }
                            }

                            this.uriMap[0] = null;
                        }
                        break;
                    // Value 3 clears only the origin cell and one windowCache entry, while any
                    // other value leaves the grid as it is.
                    case 3:
                        {
                            variableSet[0][0] = 0;
                            windowCache[AspectManager.CleanContext(510130)] = null;
                        }
                        break;
                }
            }
        }

        #endregion
    }
}

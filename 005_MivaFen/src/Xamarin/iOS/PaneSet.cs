/*
 * Splits each item's integer sequence into consecutive runs whose values share a range class, and
 * wraps each run with its class in a ServerScope. PrintTeltanex walks the values and asks
 * SplitClient to classify each one under the item's text direction. Values that SplitClient leaves
 * as activePath never end a run and join the current one. Each item's open run is flushed at the
 * item's end, so no run spans two items, and the two static methods share no state.
 */
namespace MivaFen.Xamarin.iOS
{
    class PaneSet
    {
        public PaneSet()
        {
        }

        /// <summary>
        /// A value starts a new run only when both it and the previous classified value have
        /// classes other than activePath and those classes differ.
        /// </summary>
        internal static System.Collections.Generic.List<ServerScope> PrintTeltanex(System.Collections.Generic.List<PackageInfo> sessionCount)
        {
            TreeNodeFactory serverPath;
            ServerScope serverScope;
            System.Collections.Generic.List<ServerScope> serverScopeList = new System.Collections.Generic.List<ServerScope>();
            // activePath also means "no class yet", so values before the first classified one all
            // join the first run.
            ProcessCollection lastSession = ProcessCollection.activePath;
            System.Collections.Generic.List<int> keys = new System.Collections.Generic.List<int>();

            for (int i = 0; i < sessionCount.Count; i++)
            {
                int[] codePoints = sessionCount[i].parentQuery;

                for (int j = 0; j < codePoints.Length; j++)
                {
                    // Example with a direction other than RightToLeft and values 65, 1500, 66:
                    // neighbouring classes differ, giving runs [65], [1500] and [66]. With
                    // RightToLeft, 65 and 66 classify as activePath, giving one run [65, 1500, 66]
                    // under 1500's class.
                    ProcessCollection type = SplitClient(codePoints[j], sessionCount[i].filterInitialized);
                    if (type == ProcessCollection.activePath || lastSession == ProcessCollection.activePath || type == lastSession)
                    {
                        keys.Add(codePoints[j]);
                    }
                    else
                    {
                        // The closing run is labelled with lastSession, the class of its last
                        // classified value, not the current value's class. The ContextList cast is
                        // 2 for RightToLeft items and 1 otherwise.
                        serverPath = new TreeNodeFactory((ContextList)(sessionCount[i].filterInitialized == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft ? 2 : 1), lastSession, "");
                        serverScope = new ServerScope(keys.ToArray(), serverPath);
                        serverScopeList.Add(serverScope);
                        keys.Clear();
                        // The current value opens the next run, so it is kept.
                        keys.Add(codePoints[j]);
                    }

                    // Unclassified values leave lastSession unchanged, so a run's label comes only
                    // from its classified values.
                    if (type != ProcessCollection.activePath)
                    {
                        lastSession = type;
                    }
                }

                // An item with an empty parentQuery still yields a scope with an empty array and
                // the activePath class.
                serverPath = new TreeNodeFactory((ContextList)(sessionCount[i].filterInitialized == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft ? 2 : 1), lastSession, "");
                serverScope = new ServerScope(keys.ToArray(), serverPath);
                serverScopeList.Add(serverScope);
                keys.Clear();
                // Resetting here lets the next item's first run start without a class.
                lastSession = ProcessCollection.activePath;
            }

            return serverScopeList;
        }

        /// <summary>
        /// Tests fixed inclusive ranges in order; the first match wins, and a value in no range
        /// stays activePath.
        /// </summary>
        internal static ProcessCollection SplitClient(System.Int32 sessionCount, MivaFen.Graphics.Text.PdfTextDirection activePath)
        {
            ProcessCollection type = ProcessCollection.activePath;

            if ((sessionCount >= 0 && sessionCount <= 591))
            {
                // Values 0 to 591 are unclassified in RightToLeft items, so they merge into
                // neighbouring runs; in other items they get a class of their own.
                type = activePath == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft ? ProcessCollection.activePath : ProcessCollection.filterInitialized;
            }
            else if (sessionCount >= 1424 && sessionCount <= 1535 || (sessionCount >= 64256 && sessionCount <= 64335))
            {
                type = ProcessCollection.propStoreHandle;
            }
            else if (sessionCount >= 1536 && sessionCount <= 1791 ||
                (sessionCount >= 2160 && sessionCount <= 2207) ||
                (sessionCount >= 2208 && sessionCount <= 2303) ||
                (sessionCount >= 64336 && sessionCount <= 65023) ||
                (sessionCount >= 65136 && sessionCount <= 65279) ||
                (sessionCount >= 69312 && sessionCount <= 69375))
            {
                // The adjoining ranges 2160–2207 and 2208–2303 give the same class, as one range
                // 2160–2303 would.
                type = ProcessCollection.previousGenerator;
            }
            else if ((sessionCount >= 2304 && sessionCount <= 2431) || (sessionCount >= 43232 && sessionCount <= 43263) || (sessionCount >= 72448 && sessionCount <= 72543))
            {
                type = ProcessCollection.optionsCollection;
            }
            else if (sessionCount >= 2432 && sessionCount <= 2559)
            {
                type = ProcessCollection.parentFilter;
            }
            else if (sessionCount >= 2560 && sessionCount <= 2687)
            {
                type = ProcessCollection.logToken;
            }
            else if (sessionCount >= 2688 && sessionCount <= 2815)
            {
                type = ProcessCollection.urlSet;
            }
            else if (sessionCount >= 2816 && sessionCount <= 2943)
            {
                type = ProcessCollection.lastNames;
            }
            else if (sessionCount >= 2944 && sessionCount <= 3071)
            {
                type = ProcessCollection.parentQuery;
            }
            else if (sessionCount >= 3072 && sessionCount <= 3199)
            {
                type = ProcessCollection.wrapper;
            }
            else if (sessionCount >= 3200 && sessionCount <= 3327)
            {
                type = ProcessCollection.nextPropStore;
            }
            else if (sessionCount >= 3328 && sessionCount <= 3455)
            {
                type = ProcessCollection.colorToken;
            }
            else if (sessionCount >= 3584 && sessionCount <= 3711)
            {
                type = ProcessCollection.parentManager;
            }
            else if (sessionCount >= 3712 && sessionCount <= 3839)
            {
                type = ProcessCollection.managerList;
            }
            else if (sessionCount >= 4096 && sessionCount <= 4255 || (sessionCount >= 43616 && sessionCount <= 43647) || (sessionCount >= 43488 && sessionCount <= 43519))
            {
                type = ProcessCollection.urlInstance;
            }
            else if (sessionCount >= 6016 && sessionCount <= 6143 || (sessionCount >= 6624 && sessionCount <= 6655))
            {
                type = ProcessCollection.childLine;
            }
            return type;
        }
    }
}

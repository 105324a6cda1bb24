/*
 * Splits text into runs of code points that share a script category. BuilderFactory.ConnectForm
 * walks each TreeNodeAttribute's code points, classifies each one with ShowDomain and cuts a new
 * run whenever two non-neutral categories differ. Each run becomes a ConnectionInfo that holds the
 * run's code points and a DialogList built from the direction and the run's category.
 * ConnectionInfo.ConnectServer turns a run back into text and splits it into words.
 */
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Holds one run: its code points and the DialogList describing the run's direction and
    /// category.
    /// </summary>
    internal class ConnectionInfo
    {
        private int[] versionCache;

        private DialogList currentHandler;

        internal ConnectionInfo(int[] versionCache, DialogList currentHandler)
        {
            this.versionCache = versionCache;
            this.currentHandler = currentHandler;
        }

        internal int[] JoinImage
        {
            get
            {
                return versionCache;
            }
        }

        internal DialogList ReduceOutline
        {
            get
            {
                return currentHandler;
            }
        }

        /// <summary>
        /// Builds a string from the stored code points and splits it on spaces and newlines,
        /// dropping empty pieces, so a run of only spaces yields an empty array.
        /// char.ConvertFromUtf32 throws for values that are not valid code points.
        /// </summary>
        internal string[] ConnectServer()
        {
            var versionCache = new System.Text.StringBuilder();
            for (int i = 0; i < this.versionCache.Length; i++)
            {
                versionCache.Append(char.ConvertFromUtf32(this.versionCache[i]));
            }

            return versionCache.ToString().Split(new char[] { ' ', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
    }

    internal class BuilderFactory
    {
        public BuilderFactory()
        {
        }

        /// <summary>
        /// Looks for same char groups, calculates char joining direction, foreign script.
        /// </summary>
        internal static System.Collections.Generic.List<ConnectionInfo> ConnectForm(System.Collections.Generic.List<TreeNodeAttribute> versionCache)
        {
            ConfigResolver previousTimer;
            DialogList syncContext;
            ConnectionInfo connectInfo;
            System.Collections.Generic.List<ConnectionInfo> selectedChild = new System.Collections.Generic.List<ConnectionInfo>();
            TreeNodeToken optionsCount;

            // editCategory is the category of the current run; currentHandler acts as neutral and
            // is compatible with every category.
            TreeNodeToken editCategory = TreeNodeToken.currentHandler;
            System.Collections.Generic.List<int> messageHandler = new System.Collections.Generic.List<int>();
            for (int i = 0; i < versionCache.Count; i++)
            {
                // The flat int array of the attribute is read as one code point per element.
                int[] grouped = versionCache[i].optionsCount;
                for (int j = 0; j < grouped.Length; j++)
                {
                    optionsCount = ShowDomain(grouped[j], versionCache[i].activeTimer);

                    // A code point joins the current run if it is neutral, if the run has no
                    // category yet, or if its category matches. For example, with LeftToRight text
                    // [65, 32, 1500], 65 and 32 both classify as activeTimer and join. Then 1500
                    // classifies as previousTimer and forces a break.
                    if (optionsCount == TreeNodeToken.currentHandler || editCategory == TreeNodeToken.currentHandler || optionsCount == editCategory)
                    {
                        messageHandler.Add(grouped[j]);
                    }

                    else
                    {
                        // The finished run is stored under the old editCategory, before it is
                        // updated below. In the example, this stores [65, 32] as activeTimer and
                        // starts a new run with [1500].
                        previousTimer = versionCache[i].activeTimer == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft ? ConfigResolver.sessionHandle : ConfigResolver.botId;
                        syncContext = new DialogList(previousTimer, editCategory, "");
                        connectInfo = new ConnectionInfo(messageHandler.ToArray(), syncContext);
                        selectedChild.Add(connectInfo);

                        messageHandler.Clear();
                        messageHandler.Add(grouped[j]);
                    }

                    // Neutral code points never change the run's category, so they take on the
                    // category of the run they fall into.
                    if (optionsCount != TreeNodeToken.currentHandler)
                    {
                        editCategory = optionsCount;
                    }
                }

                // Flushes the last run of each attribute, so runs never span two attributes. An
                // attribute with no code points still adds an entry with an empty array.
                previousTimer = versionCache[i].activeTimer == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft ? ConfigResolver.sessionHandle : ConfigResolver.botId;
                syncContext = new DialogList(previousTimer, editCategory, "");
                connectInfo = new ConnectionInfo(messageHandler.ToArray(), syncContext);
                selectedChild.Add(connectInfo);

                messageHandler.Clear();
                // Resetting to neutral lets the next attribute's first code point set its own
                // category.
                editCategory = TreeNodeToken.currentHandler;
            }

            return selectedChild;
        }

        /// <summary>
        /// Calculates foreign script.
        /// </summary>
        internal static TreeNodeToken ShowDomain(int versionCache, MivaFen.Graphics.Text.PdfTextDirection currentHandler)
        {
            // Code points outside every range below stay neutral. For example, 3500 falls in the
            // gap between 3455 and 3584.
            TreeNodeToken optionsCount = TreeNodeToken.currentHandler;

            // Values 0–591 depend on direction: they are neutral in RightToLeft text, so they join
            // the surrounding run. Otherwise they are activeTimer, so 65 gives activeTimer in
            // LeftToRight text and neutral in RightToLeft text.
            if ((versionCache >= 0 && versionCache <= 591))
            {
                if (currentHandler == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
                {
                    optionsCount = TreeNodeToken.currentHandler;
                }
                else
                {
                    optionsCount = TreeNodeToken.activeTimer;
                }
            }
            else if ((versionCache >= 1424 && versionCache <= 1535) || (versionCache >= 64256 && versionCache <= 64335))
            {
                // The branches are tested in order and the first match wins. For example, 1500
                // gives previousTimer.
                optionsCount = TreeNodeToken.previousTimer;
            }
            else if (
                (versionCache >= 1536 && versionCache <= 1791) ||
                (versionCache >= 2160 && versionCache <= 2207) ||
                (versionCache >= 2208 && versionCache <= 2303) ||
                (versionCache >= 64336 && versionCache <= 65023) ||
                (versionCache >= 65136 && versionCache <= 65279) ||
                (versionCache >= 69312 && versionCache <= 69375))
            {
                optionsCount = TreeNodeToken.currentCategory;
            }
            else if (
                (versionCache >= 2304 && versionCache <= 2431) ||
                (versionCache >= 43232 && versionCache <= 43263) ||
                (versionCache >= 72448 && versionCache <= 72543))
            {
                optionsCount = TreeNodeToken.sessionSet;
            }
            else if (versionCache >= 2432 && versionCache <= 2559)
            {
                optionsCount = TreeNodeToken.nodeCache;
            }
            else if (versionCache >= 2560 && versionCache <= 2687)
            {
                optionsCount = TreeNodeToken.lastWrapper;
            }
            else if (versionCache >= 2688 && versionCache <= 2815)
            {
                optionsCount = TreeNodeToken.lineDisposed;
            }
            else if (versionCache >= 2816 && versionCache <= 2943)
            {
                optionsCount = TreeNodeToken.containerPosition;
            }
            else if (versionCache >= 2944 && versionCache <= 3071)
            {
                optionsCount = TreeNodeToken.optionsCount;
            }
            else if (versionCache >= 3072 && versionCache <= 3199)
            {
                optionsCount = TreeNodeToken.messageHandle;
            }
            else if (versionCache >= 3200 && versionCache <= 3327)
            {
                optionsCount = TreeNodeToken.rootCancel;
            }
            else if (versionCache >= 3328 && versionCache <= 3455)
            {
                optionsCount = TreeNodeToken.rootReason;
            }
            else if (versionCache >= 3584 && versionCache <= 3711)
            {
                optionsCount = TreeNodeToken.valuesHeader;
            }
            else if (versionCache >= 3712 && versionCache <= 3839)
            {
                optionsCount = TreeNodeToken.windowPosition;
            }
            else if ((versionCache >= 4096 && versionCache <= 4255) || (versionCache >= 43616 && versionCache <= 43647) || (versionCache >= 43488 && versionCache <= 43519))
            {
                // This branch tests three separate ranges, and its second and third ranges are
                // listed out of numeric order. Any value in any of the three gives windowList.
                optionsCount = TreeNodeToken.windowList;
            }
            else if ((versionCache >= 6016 && versionCache <= 6143) || (versionCache >= 6624 && versionCache <= 6655))
            {
                optionsCount = TreeNodeToken.idPosition;
            }

            return optionsCount;
        }
    }
}

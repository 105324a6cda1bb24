/*
 * Reads inherited settings from PaneManagerContextEditor at fixed offsets, then measures and emits
 * per-character data. RegisterProcess sets the scalar fields, including the scale factor
 * valuesEnabled, and stores twelve ServerScope entries in variableCache keyed by character.
 * ShowServer and DisableToolbar look a character up in that cache, so they need its key to be
 * present. ShowServer hands the scale to the scope, while DisableToolbar walks the scope's bytes
 * to sum an advance and calls syncObject along the way. RebuildConnection builds a character array
 * from a weighted sum over logAvailable, but only when syncObjectID is set.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class CommanselneNoer : SolutionEventArgs
    {
        /// <summary>
        /// Scale factor used by ShowServer and DisableToolbar. RegisterProcess overwrites it, so a
        /// value set through ChangeWindow before that call is lost.
        /// </summary>
        protected double valuesEnabled;

        public CommanselneNoer()
            : base()
        {
        }

        public CommanselneNoer(string lineAvailable)
            : base(lineAvailable)
        {
        }

        public double ChangeWindow
        {
            get
            {
                return valuesEnabled;
            }
            set
            {
                valuesEnabled = value;
            }
        }

        /// <summary>
        /// The reads run in a fixed order at fixed offsets, so the fields and cache entries always
        /// come out the same for the same source data.
        /// </summary>
        protected override void RegisterProcess()
        {
            timerEnabled = (char)PaneManagerContextEditor.SaveLine(1273601);
            parentManager = (char)PaneManagerContextEditor.SaveLine(1273605);
            activeLog = IconConverterContextEditor.NavigateXmlFile(54307);
            valuesEnabled = PaneManagerContextEditor.AttachDrive(1273609);
            RegisterScope(1273617);
            RegisterScope(1273643);
            RegisterScope(1273669);
            RegisterScope(1273695);
            RegisterScope(1273721);
            RegisterScope(1273747);
            RegisterScope(1273773);
            RegisterScope(1273799);
            RegisterScope(1273825);
            RegisterScope(1273851);
            RegisterScope(1273877);
            RegisterScope(1273899);
        }

        /// <summary>
        /// Each record holds four ints at offsets 0, 4, 8 and 12, then a byte block at offset 16
        /// whose length is the int at 12. Assigning through the indexer means a repeated key
        /// replaces the earlier entry instead of throwing.
        /// </summary>
        private void RegisterScope(int firstToken)
        {
            Dictionary<char, ServerScope> cache = variableCache;
            int key = PaneManagerContextEditor.SaveLine(firstToken);
            int name = PaneManagerContextEditor.SaveLine(firstToken + 4);
            int value = PaneManagerContextEditor.SaveLine(firstToken + 8);
            byte[] data = new byte[PaneManagerContextEditor.SaveLine(firstToken + 12)];
            PaneManagerContextEditor.ToggleDatabase(data, firstToken + 16);
            cache[(char)key] = new ServerScope((char)name, value, data);
        }

        internal protected override char[] RebuildConnection()
        {
            // When syncObjectID is false the method returns null, so callers must handle a null
            // array.
            if (syncObjectID)
            {
                char[] result = new char[PaneManagerContextEditor.SaveLine(1273921)];
                int sum = PaneManagerContextEditor.SaveLine(1273925);
                bool alternate = PaneManagerContextEditor.SaveLine(1273929) != 0;
                // Walks logAvailable backward from an offset before its end. Each character minus
                // a base value gives a digit, which is weighted and added to sum.
                for (int i = logAvailable.Length - PaneManagerContextEditor.SaveLine(1273933); (i < PaneManagerContextEditor.SaveLine(1273957) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1273961); i -= PaneManagerContextEditor.SaveLine(1273953))
                {
                    int weight = alternate ? PaneManagerContextEditor.SaveLine(1273941) : PaneManagerContextEditor.SaveLine(1273937);
                    int digit = logAvailable[i] - PaneManagerContextEditor.SaveLine(1273945);

                    sum = sum + digit * weight;
                    // Recomputes alternate by comparing its current state with a read value, so
                    // the weight can switch between consecutive characters.
                    alternate = (alternate ? 1 : 0) == PaneManagerContextEditor.SaveLine(1273949);
                }

                // The remainder of sum picks the result: one value stores a fixed character, and
                // any other remainder stores a base plus the gap between a read value and that
                // remainder. Only the indexed slot is written, and the other slots stay '\0'.
                if (sum % PaneManagerContextEditor.SaveLine(1273965) == PaneManagerContextEditor.SaveLine(1273969))
                {
                    result[PaneManagerContextEditor.SaveLine(1273973)] = (char)PaneManagerContextEditor.SaveLine(1273977);
                }
                else
                {
                    result[PaneManagerContextEditor.SaveLine(1273981)] = (char)(PaneManagerContextEditor.SaveLine(1273985) + (PaneManagerContextEditor.SaveLine(1273989) - sum % PaneManagerContextEditor.SaveLine(1273993)));
                }

                return result;
            }
            else
            {
                return null;
            }
        }

        internal override double ShowServer(char lineAvailable)
        {
            ServerScope scope = variableCache[lineAvailable];
            return (scope != null) ? scope.RebuildAddin(valuesEnabled) : PaneManagerContextEditor.AttachDrive(1273997);
        }

        /// <summary>
        /// Returns the total advance produced by the scope's bytes. For example, with managerSet
        /// 10, start 5 and advances of 3 and 6, managerInitialized goes 15, 18, 24, and the method
        /// returns 24 - 10 - 5 = 9.
        /// </summary>
        internal override double DisableToolbar(char lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable)
        {
            ServerScope scope = variableCache[lineAvailable];
            double start = managerInitialized;
            // Shifting by managerSet places the positions passed to RebuildAddin in the same frame
            // as managerSet. The final subtraction removes this shift again.
            managerInitialized = managerSet + managerInitialized;
            if (scope != null)
            {
                for (int i = PaneManagerContextEditor.SaveLine(1274005); i < scope.ToggleDatabase.Length; i = i + PaneManagerContextEditor.SaveLine(1274041))
                {
                    // Only indices that meet this remainder test emit a RebuildAddin call, but
                    // every visited byte still adds to the advance.
                    if (i % PaneManagerContextEditor.SaveLine(1274009) == PaneManagerContextEditor.SaveLine(1274013))
                    {
                        // Bytes above the threshold advance by childVariable scaled by
                        // valuesEnabled, and other bytes advance by childVariable alone.
                        if (scope.ToggleDatabase[i] > PaneManagerContextEditor.SaveLine(1274017))
                        {
                            syncObject.RebuildAddin(managerInitialized + lastQuery / PaneManagerContextEditor.AttachDrive(1274021), activeMessage, childVariable * valuesEnabled - lastQuery, lastPropStore, cancelSet);
                            managerInitialized = managerInitialized + childVariable * valuesEnabled;
                        }
                        else
                        {
                            syncObject.RebuildAddin(managerInitialized + lastQuery / PaneManagerContextEditor.AttachDrive(1274029), activeMessage, childVariable - lastQuery, lastPropStore, cancelSet);
                            managerInitialized = managerInitialized + childVariable;
                        }
                    }
                    else
                    {
                        if (scope.ToggleDatabase[i] > PaneManagerContextEditor.SaveLine(1274037))
                        {
                            managerInitialized = managerInitialized + childVariable * valuesEnabled;
                        }
                        else
                        {
                            managerInitialized = managerInitialized + childVariable;
                        }
                    }
                }
            }

            return managerInitialized - managerSet - start;
        }
    }
}

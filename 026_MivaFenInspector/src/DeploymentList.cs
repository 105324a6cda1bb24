/*
 * Fills a character-keyed table of ComponentAttribute entries and several numeric settings in
 * CopyAssembly, then uses them. OrderCondition looks up a character, emits one element through
 * userDataToken.OrderPackage and returns how far the position moved. DeleteResource turns a
 * numeric string into text by repeated division, and FormatMenu adds a numeric range test to the
 * base check. CopyAssembly has to run before OrderCondition, since that method reads the table and
 * the urlHandle factor CopyAssembly fills.
 */
using System.Text;

namespace MivaFen.Inspector
{
    public class DeploymentList : ActionHelper
    {
        #region Fields (1) 

        /// <summary>
        /// Width multiplier for elements whose pattern byte exceeds the threshold in
        /// OrderCondition; CopyAssembly sets it and RegisterVector exposes it.
        /// </summary>
        protected double urlHandle;

        #endregion Fields 

        #region Constructors (1) 

        public DeploymentList()
        {
        }
        public DeploymentList(string firstContainer)
            : base(firstContainer)
        {
        }

        #endregion Constructors 

        #region Properties (2) 

        public double RegisterVector
        {
            get
            {
                return urlHandle;
            }
            set
            {
                urlHandle = value;
            }
        }

        /// <summary>
        /// Reads and writes the inherited colorToken field, which CopyAssembly also assigns.
        /// </summary>
        public double RegisterAssembly
        {
            get
            {
                return colorToken;
            }
            set
            {
                colorToken = value;
            }
        }

        #endregion Properties 

        #region Methods (5) 

        // Protected Methods (4) 

        protected override void CopyAssembly()
        {
            activeReason = (char)PaneScopeAspectDesigner.HideSolution(1292899);
            syncObject = (char)PaneScopeAspectDesigner.HideSolution(1292903);
            handlerHandle = PaneScopeAspectDesigner.ReduceAspect(1292907);
            urlHandle = PaneScopeAspectDesigner.ReduceAspect(1292915);
            colorToken = PaneScopeAspectDesigner.ReduceAspect(1292923);
            currentManager = ImageOptionsAspectDesigner.BuildDomain(53997);
            // Each of these two entries gets a pattern that is all zeros except the one byte
            // AddAttribute writes.
            AddAttribute(1292931, 1292935, 1292939, 1292943, 1292947, 1292951);
            AddAttribute(1292955, 1292959, 1292963, 1292967, 1292971, 1292975);
        }

        internal override double OrderCondition(char firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet)
        {
            ComponentAttribute attribute = previousVariable[firstContainer];
            double startAddress;
            startAddress = activeAddress;
            // Works in absolute coordinates by adding outputPosition, while startAddress keeps the
            // caller's value so the return can be just the advance.
            activeAddress = outputPosition + activeAddress;
            // A pattern byte above the threshold marks a wide element: its drawn width is
            // addressSet scaled by urlHandle, less nextPropStore, and the position advances by the
            // scaled amount.
            if (attribute.SplitBookmark[PaneScopeAspectDesigner.HideSolution(1292979)] > PaneScopeAspectDesigner.HideSolution(1292983))
            {
                userDataToken.OrderPackage(activeAddress + nextPropStore / PaneScopeAspectDesigner.ReduceAspect(1292987), userDataDisposed, addressSet * urlHandle - nextPropStore, currentNode, sessionInstance);
                activeAddress += addressSet * urlHandle;
            }
            else
            {
                userDataToken.OrderPackage(activeAddress + nextPropStore / PaneScopeAspectDesigner.ReduceAspect(1292995), userDataDisposed, addressSet - nextPropStore, currentNode, sessionInstance);
                activeAddress += addressSet;
            }
            // Returns only the advance: with addressSet 2 and urlHandle 3 this is 6 on the wide
            // branch and 2 on the other branch.
            return activeAddress - outputPosition - startAddress;
        }

        protected override string DeleteResource(string firstContainer)
        {
            StringBuilder newString = new StringBuilder();
            // int.Parse throws on text that is not a valid Int32. The uint comparison below makes
            // negative values look very large, so they still enter the loop.
            int value = int.Parse(firstContainer);
            while ((uint)value > (uint)PaneScopeAspectDesigner.HideSolution(1293035))
            {
                // Each pass inserts one of two strings chosen by the remainder, then subtracts and
                // divides before the next test. A value already at or below the threshold yields
                // an empty string.
                if (value % PaneScopeAspectDesigner.HideSolution(1293003) == PaneScopeAspectDesigner.HideSolution(1293007))
                {
                    newString.Insert(PaneScopeAspectDesigner.HideSolution(1293011), ImageOptionsAspectDesigner.BuildDomain(1305));
                    value = (value - PaneScopeAspectDesigner.HideSolution(1293015)) / PaneScopeAspectDesigner.HideSolution(1293019);
                }
                else
                {
                    newString.Insert(PaneScopeAspectDesigner.HideSolution(1293023), ImageOptionsAspectDesigner.BuildDomain(13884));
                    value = (value - PaneScopeAspectDesigner.HideSolution(1293027)) / PaneScopeAspectDesigner.HideSolution(1293031);
                }
            }
            return newString.ToString();
        }

        protected internal override bool FormatMenu(string firstContainer)
        {
            // The range test below runs only when the base check passes; otherwise false is
            // returned unchanged.
            bool result = base.FormatMenu(firstContainer);
            if (result)
            {
                int value = int.Parse(firstContainer);
                // Values below the first bound give a fixed result, and the rest are judged by
                // whether they exceed the second bound. Any nonzero outcome becomes true.
                result = (value < PaneScopeAspectDesigner.HideSolution(1293039)
                    ? PaneScopeAspectDesigner.HideSolution(1293051)
                    : ((value > PaneScopeAspectDesigner.HideSolution(1293043) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1293047) ? 1 : 0)) != 0;
            }
            return result;
        }

        // Private Methods (1) 

        private void AddAttribute(int keyId, int symbolId, int widthId, int lengthId, int indexId, int valueId)
        {
            char key = (char)PaneScopeAspectDesigner.HideSolution(keyId);
            char symbol = (char)PaneScopeAspectDesigner.HideSolution(symbolId);
            int width = PaneScopeAspectDesigner.HideSolution(widthId);
            byte[] pattern = new byte[PaneScopeAspectDesigner.HideSolution(lengthId)];
            // The new array is zero-filled, so this one byte is the only one that can be nonzero.
            pattern[PaneScopeAspectDesigner.HideSolution(indexId)] = (byte)PaneScopeAspectDesigner.HideSolution(valueId);
            previousVariable[key] = new ComponentAttribute(symbol, width, pattern);
        }

        #endregion Methods 
    }
}

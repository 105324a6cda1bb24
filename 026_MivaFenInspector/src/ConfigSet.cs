/*
 * Holds one double that FindEmulator writes as a one-element array before the base output. The
 * setter range-limits it using ReduceAspect lookups.
 */
using System.IO;

using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class ConfigSet : MenuResolver
    {
        // constructors
        public ConfigSet() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618328))
        {
        }

        public ConfigSet(double firstContainer) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618332))
        {
            nextNames = firstContainer;
        }
        // properties
        public double BuildPlugin
        {
            get { return nextNames; }
            // Out-of-range values are replaced by the results of separate lookups, not by the
            // bounds themselves. The constructor assigns the field directly, so its argument skips
            // this check.
            set { nextNames = (value < PaneScopeAspectDesigner.ReduceAspect(1618288)) ? PaneScopeAspectDesigner.ReduceAspect(1618312) : ((value > PaneScopeAspectDesigner.ReduceAspect(1618296)) ? PaneScopeAspectDesigner.ReduceAspect(1618304) : value); }
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            CommandSettings.HideSolution(firstContainer, new double[] { nextNames });
            base.FindEmulator(firstContainer);
        }
        // fields
        double nextNames;
    }
}

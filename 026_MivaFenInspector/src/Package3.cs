/*
 * Four MenuResolver subclasses that each keep one operand and, in FindEmulator, pass it to a
 * CommandSettings call before handing the stream to the base implementation. LineLoader and
 * TreeNodeResolver write a double, MemoryInvoker writes a WindowSettings value as a long, and only
 * LineLoader limits its value to a range.
 */
using System.IO;

using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class LineLoader : MenuResolver
    {
        // constructors
        public LineLoader() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618436))
        {
        }

        public LineLoader(double firstContainer) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618440))
        {
            // Going through the property rather than the field gives the constructor argument the
            // same range limit as later assignments.
            FreeDirectory = firstContainer;
        }
        // properties
        public double FreeDirectory
        {
            get { return generatorInstance; }
            // Below the lower lookup bound or above the upper one, the value is swapped for the
            // result of a different lookup instead of being clamped to the bound.
            set { generatorInstance = (value < PaneScopeAspectDesigner.ReduceAspect(1618396)) ? PaneScopeAspectDesigner.ReduceAspect(1618420) : ((value > PaneScopeAspectDesigner.ReduceAspect(1618404)) ? PaneScopeAspectDesigner.ReduceAspect(1618412) : value); }
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            CommandSettings.HideSolution(firstContainer, new double[] { generatorInstance });
            base.FindEmulator(firstContainer);
        }
        // fields
        double generatorInstance;
    }

    public class MemoryInvoker : MenuResolver
    {
        // constructors
        public MemoryInvoker() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618496))
        {
        }

        public MemoryInvoker(WindowSettings firstContainer) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618500))
        {
            timerLength = firstContainer;
        }
        // properties
        public WindowSettings DisposePartition
        {
            get { return timerLength; }
            set { timerLength = value; }
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            // The value is first converted to int and then widened to long, because OrderPackage
            // is given a long array, here with exactly one element.
            CommandSettings.OrderPackage(firstContainer, new long[] { (long)(int)timerLength });
            base.FindEmulator(firstContainer);
        }
        // fields
        WindowSettings timerLength;
    }

    public class TreeNodeResolver : MenuResolver
    {
        // constructors
        public TreeNodeResolver() :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618512))
        {
        }

        public TreeNodeResolver(double firstContainer) :
            base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1618516))
        {
            uriMap = firstContainer;
        }
        // properties
        public double ShowPane
        {
            get { return uriMap; }
            // Unlike LineLoader, any double is stored as given, including NaN or infinities.
            set { uriMap = value; }
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            CommandSettings.HideSolution(firstContainer, new double[] { uriMap });
            base.FindEmulator(firstContainer);
        }
        // fields
        double uriMap;
    }
}

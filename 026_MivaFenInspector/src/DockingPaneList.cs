/*
 * Handles an item made of three doubles. Allocate caps each value at an upper bound and packs it
 * into a byte. NavigateDevice copies the values between double buffers unchanged. SearchConnection
 * rebuilds an OptionsOptions from a three-value array. Every method reaches the second and third
 * values through lookup-supplied offsets from the start index. Equals treats any two instances of
 * this type as equal, whatever their contents.
 */
using MivaFen.Inspector;

namespace MivaFen.Inspector
{
    public class DockingPaneList : ImageAttribute
    {
        
        public DockingPaneList()
            : base(SolutionEventArgs.lastLine)
        {
            // This field is assigned after the base constructor has run, so this lookup value is
            // what the instance keeps.
            timer = (ImageService)PaneScopeAspectDesigner.HideSolution(1345493);
        }

        public override bool Equals(object obj)
        {
            // Equality depends only on type. Any two DockingPaneList instances are equal, and so
            // is a derived instance, because `is` accepts subclasses.
            return obj is DockingPaneList;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string FreeCommand => ImageOptionsAspectDesigner.BuildDomain(21495);
        public override int RemoveEmulator => PaneScopeAspectDesigner.HideSolution(1345277);
        internal override ImageService ClearDomain => (ImageService)PaneScopeAspectDesigner.HideSolution(1345281);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Allocate(double[] firstContainer, int activeAddress, byte[] userDataDisposed, int currentNode, int addressSet)
        {
            // Each of the three values is capped before scaling, and the capped value is written
            // back into firstContainer, so the caller's buffer is changed. No lower bound is
            // applied here.
            if (firstContainer[activeAddress] > PaneScopeAspectDesigner.ReduceAspect(1345285))
            {
                firstContainer[activeAddress] = PaneScopeAspectDesigner.ReduceAspect(1345293);
            }

            if (firstContainer[activeAddress + PaneScopeAspectDesigner.HideSolution(1345301)] > PaneScopeAspectDesigner.ReduceAspect(1345305))
            {
                firstContainer[activeAddress + PaneScopeAspectDesigner.HideSolution(1345313)] = PaneScopeAspectDesigner.ReduceAspect(1345317);
            }

            if (firstContainer[activeAddress + PaneScopeAspectDesigner.HideSolution(1345325)] > PaneScopeAspectDesigner.ReduceAspect(1345329))
            {
                firstContainer[activeAddress + PaneScopeAspectDesigner.HideSolution(1345337)] = PaneScopeAspectDesigner.ReduceAspect(1345341);
            }

            // Each byte is the value times a scale plus an offset, both from lookups, and the cast
            // to byte drops the fraction. For example, with scale 10 and offset 0.5, an input of
            // 0.37 gives 4.2, which is stored as 4.
            userDataDisposed[currentNode] = (byte)(firstContainer[activeAddress] * PaneScopeAspectDesigner.ReduceAspect(1345349) + PaneScopeAspectDesigner.ReduceAspect(1345357));
            userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1345365)] = (byte)(firstContainer[activeAddress + PaneScopeAspectDesigner.HideSolution(1345369)] * PaneScopeAspectDesigner.ReduceAspect(1345373) + PaneScopeAspectDesigner.ReduceAspect(1345381));
            userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1345389)] = (byte)(firstContainer[activeAddress + PaneScopeAspectDesigner.HideSolution(1345393)] * PaneScopeAspectDesigner.ReduceAspect(1345397) + PaneScopeAspectDesigner.ReduceAspect(1345405));
        }

        internal override void NavigateDevice(double[] firstContainer, int activeAddress, double[] userDataDisposed, int currentNode)
        {
            // Copies the three values as they are, without the cap that Allocate applies.
            userDataDisposed[currentNode] = firstContainer[activeAddress];
            userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1345413)] = firstContainer[activeAddress + PaneScopeAspectDesigner.HideSolution(1345417)];
            userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1345421)] = firstContainer[activeAddress + PaneScopeAspectDesigner.HideSolution(1345425)];
        }

        internal override PluginResolver SearchConnection(double[] firstContainer)
        {
            OptionsOptions color;

            // A null array, or one of any other length, falls back to a parameterless
            // OptionsOptions instead of throwing.
            if (firstContainer != null && firstContainer.Length == PaneScopeAspectDesigner.HideSolution(1345429))
            {
                // Uses the same scale, offset and truncation pattern as Allocate, but with no cap,
                // so values are converted to byte exactly as given.
                color = new OptionsOptions(
                    (byte)(PaneScopeAspectDesigner.ReduceAspect(1345433) * firstContainer[PaneScopeAspectDesigner.HideSolution(1345441)] + PaneScopeAspectDesigner.ReduceAspect(1345445)), 
                    (byte)(PaneScopeAspectDesigner.ReduceAspect(1345453) * firstContainer[PaneScopeAspectDesigner.HideSolution(1345461)] + PaneScopeAspectDesigner.ReduceAspect(1345465)), 
                    (byte)(PaneScopeAspectDesigner.ReduceAspect(1345473) * firstContainer[PaneScopeAspectDesigner.HideSolution(1345481)] + PaneScopeAspectDesigner.ReduceAspect(1345485)));
            }
            else
            {
                color = new OptionsOptions();
            }

            return color;
        }
    }
}

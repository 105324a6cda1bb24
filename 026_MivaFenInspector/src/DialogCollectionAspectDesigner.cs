/*
 * Holds a settable flag and a short array whose length comes from
 * PaneScopeAspectDesigner.HideSolution, allocated once per instance.
 */
namespace MivaFen.Inspector
{
    internal class DialogCollectionAspectDesigner
    {
        private bool firstContainer;
        internal readonly short[] activeAddress = new short[PaneScopeAspectDesigner.HideSolution(2928771)];
        internal DialogCollectionAspectDesigner() { }
        public bool HideSolution { get { return firstContainer; } set { firstContainer = value; } }
    }
}

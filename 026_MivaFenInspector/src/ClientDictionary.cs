/*
 * Pairs two WindowLoader values, handed to the ViewProvider base, with an integer index kept in a
 * private field, and sets the inherited Type to a fixed character code.
 */
namespace MivaFen.Inspector
{
    internal class ClientDictionary:
        ViewProvider
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int queryHeader;

        public ClientDictionary(WindowLoader first, WindowLoader second, int index):
            base(first, second)
        {
            this.Index = index;
            this.Type = (char)PaneScopeAspectDesigner.HideSolution(2667727);
        }

        public int Index
        {
            get => this.queryHeader;
            set => this.queryHeader = value;
        }
    }
}

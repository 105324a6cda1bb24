/*
 * Creates an AssemblyToken and a FileToken and exposes them internally as OrderPackage and
 * ReduceAspect. Publish reads and writes the AssemblyToken's FormatPackage, so the WindowAttribute
 * set by the constructor is stored inside that token.
 */
namespace MivaFen.Inspector
{
    public class ConnectionService
    {
        AssemblyToken firstContainer;
        FileToken activeAddress;

        /// <summary>
        /// A fixed-size byte array that is allocated for every instance.
        /// </summary>
        internal byte[] userDataDisposed = new byte[PaneScopeAspectDesigner.HideSolution(2631196)];

        public ConnectionService()
        {
            this.firstContainer = new AssemblyToken(null);
            this.activeAddress = new FileToken(null);
            this.Publish = new WindowAttribute();
        }

        internal AssemblyToken OrderPackage
        {
            get { return this.firstContainer; }
        }

        public WindowAttribute Publish
        {
            get { return this.firstContainer.FormatPackage; }
            set { this.firstContainer.FormatPackage = value; }
        }

        internal FileToken ReduceAspect
        {
            get { return this.activeAddress; }
        }
    }
}

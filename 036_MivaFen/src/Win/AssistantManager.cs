/*
 * Plain holder for an integer, a ResourceSite and a flag, each behind a read-write property;
 * EditorLoader creates instances with all three set and keeps them on its stack.
 */
namespace MivaFen.Win
{
    internal class AssistantManager
    {
        private int id;
        private ResourceSite tok;
        /// <summary>
        /// EditorLoader.RegisterClient leaves this false, while EditorLoader.OrderDockingPane takes
        /// it from its caller.
        /// </summary>
        private bool dl;

        public AssistantManager()
        {
        }

        internal int OrderDockingPane
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        internal ResourceSite SelectSolution
        {
            get
            {
                return this.tok;
            }
            set
            {
                this.tok = value;
            }
        }

        internal bool DisconnectMemory
        {
            get
            {
                return this.dl;
            }
            set
            {
                this.dl = value;
            }
        }
    }
}

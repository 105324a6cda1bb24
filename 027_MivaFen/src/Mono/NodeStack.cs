/*
 * Mutable record of an integer, a ViewTable and a flag, each behind a read/write property.
 * DomainFactory builds these records and keeps them on its stack.
 */
namespace MivaFen.Mono
{
    internal class NodeStack
    {
        private int activeUserData;
        private ViewTable generatorHandle;
        private bool filterList;
	
        public NodeStack()
        {
        }

        internal int OpenPackage
        {
            get
            {
                return this.activeUserData;
            }
            set
            {
                this.activeUserData = value;
            }
        }

        internal ViewTable FormatActivity
        {
            get
            {
                return this.generatorHandle;
            }
            set
            {
                this.generatorHandle = value;
            }
        }

        /// <summary>
        /// False when built through DomainFactory.ClearPlugin or the parameterless constructor;
        /// DomainFactory.OpenPackage lets the caller choose it.
        /// </summary>
        internal bool SearchTemplate
        {
            get
            {
                return this.filterList;
            }
            set
            {
                this.filterList = value;
            }
        }
    }
}

/*
 * Mutable holder for a ReferenceDesigner and three strings. The constructor fills them, and each
 * can be read and replaced through its own property; there is no validation or derived state.
 */
namespace MivaFen.Mono
{
    internal class EmulatorSite
    {
        private ReferenceDesigner activeUserData;
        private string generatorHandle;
        private string filterList;
        private string optionsToken;

        /// <summary>
        /// Arguments are stored, in order, behind FormatActivity, SearchTemplate, ClearBitmap and
        /// FindContext, with no null checks.
        /// </summary>
        internal EmulatorSite(ReferenceDesigner activeUserData, string generatorHandle, string filterList, string optionsToken)
        {
            this.activeUserData = activeUserData;
            this.generatorHandle = generatorHandle;
            this.filterList = filterList;
            this.optionsToken = optionsToken;
        }

        /// <summary>
        /// Setters replace the stored reference directly, so a change is seen by every holder of
        /// this instance.
        /// </summary>
        internal ReferenceDesigner FormatActivity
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

        internal string SearchTemplate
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

        internal string ClearBitmap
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
        
        internal string FindContext
        {
            get
            {
                return this.optionsToken;
            }
            set
            {
                this.optionsToken = value;
            }
        }
    }
}

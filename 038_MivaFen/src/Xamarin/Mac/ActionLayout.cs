/*
 * Holds one flag and several integers, each a get/set property over its own field, plus two work
 * arrays that the constructor allocates once. No member reads another, so every value is whatever
 * a caller last stored, and the class sets no ranges and no order of assignment.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class ActionLayout
    {
        private bool rebuildSolution;

        private int disableComponent;

        private int insertXmlFile;

        private int printXmlFile;

        private int clearBookmark;

        private int orderProcess;

        /// <summary>
        /// The constructor fills this with 8192 separate ActionHelper instances, so no slot is null
        /// after construction. CheckDomain exposes it.
        /// </summary>
        private ActionHelper[] entries;

        /// <summary>
        /// Byte buffer of 4097 elements, zero-filled at construction and exposed through ClearMenu.
        /// </summary>
        private byte[] bytes;

        private int addStub;

        private int uncheckEmulator;

        internal bool RebuildSolution
        {
            get
            {
                return this.rebuildSolution;
            }
            set
            {
                this.rebuildSolution = value;
            }
        }

        internal int DisableComponent
        {
            get
            {
                return this.disableComponent;
            }
            set
            {
                this.disableComponent = value;
            }
        }

        internal int InsertXmlFile
        {
            get
            {
                return this.insertXmlFile;
            }
            set
            {
                this.insertXmlFile = value;
            }
        }

        internal int PrintXmlFile
        {
            get
            {
                return this.printXmlFile;
            }
            set
            {
                this.printXmlFile = value;
            }
        }

        internal int ClearBookmark
        {
            get
            {
                return this.clearBookmark;
            }
            set
            {
                this.clearBookmark = value;
            }
        }

        internal int OrderProcess
        {
            get
            {
                return this.orderProcess;
            }
            set
            {
                this.orderProcess = value;
            }
        }

        /// <summary>
        /// Get-only. Callers may change the elements, but the array reference stays the one made in
        /// the constructor for the object's lifetime.
        /// </summary>
        internal ActionHelper[] CheckDomain
        {
            get
            {
                return this.entries;
            }
        }

        /// <summary>
        /// Same arrangement as CheckDomain: callers can change the contents but cannot swap the
        /// buffer.
        /// </summary>
        internal byte[] ClearMenu
        {
            get
            {
                return this.bytes;
            }
        }

        internal int AddStub
        {
            get
            {
                return this.addStub;
            }
            set
            {
                this.addStub = value;
            }
        }

        internal int UncheckEmulator
        {
            get
            {
                return this.uncheckEmulator;
            }
            set
            {
                this.uncheckEmulator = value;
            }
        }

        internal ActionLayout()
        {
            this.entries = new ActionHelper[8192];
            // Each slot gets its own instance, so changing one entry never affects another.
            for (int i = 0; i < this.entries.Length; i++)
            {
                this.entries[i] = new ActionHelper();
            }
            this.bytes = new byte[4097];
        }
    }
}

using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Every switch starts as false, because bool fields default to false and the constructor sets
    /// nothing.
    /// </summary>
    public class AssemblyService
    {
        private bool editConfig;
        private bool removeProcess;
        private bool disposeMethod;
        private bool exitAssistant;
        private bool editSymbol;
        private bool attachNetwork;
        private bool reduceDialog;

        public AssemblyService()
        {
        }

        public bool EditConfig
        {
            get { return this.editConfig; }
            set { this.editConfig = value; }
        }

        public bool RemoveProcess
        {
            get { return this.removeProcess; }
            set { this.removeProcess = value; }
        }

        public bool DisposeMethod
        {
            get { return this.disposeMethod; }
            set { this.disposeMethod = value; }
        }

        public bool ExitAssistant
        {
            get { return this.exitAssistant; }
            set { this.exitAssistant = value; }
        }

        public bool EditSymbol
        {
            get { return this.editSymbol; }
            set { this.editSymbol = value; }
        }

        public bool AttachNetwork
        {
            get { return this.attachNetwork; }
            set { this.attachNetwork = value; }
        }

        public bool ReduceDialog
        {
            get { return this.reduceDialog; }
            set { this.reduceDialog = value; }
        }

        /// <summary>
        /// JoinEmulator has no field of its own; it reads the same field as ReduceDialog, so
        /// setting ReduceDialog also changes what JoinEmulator returns.
        /// </summary>
        internal bool JoinEmulator
        {
            get { return this.reduceDialog; }
        }
    }
}

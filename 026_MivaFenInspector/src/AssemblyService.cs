/*
 * Holds seven on/off switches and turns them into the extra four-character table tags those
 * switches require. Callers set the public flags and then call CopyLine, which reads the fields
 * directly and collects tags in a hash set so that each tag appears once. JoinEmulator is a
 * read-only view of the same field as ReduceDialog.
 */
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;

namespace MivaFen.Inspector
{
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
        /// Reads reduceDialog, the field behind ReduceDialog, so it always agrees with that
        /// property and cannot be set on its own.
        /// </summary>
        internal bool JoinEmulator
        {
            get { return this.reduceDialog; }
        }

        /// <summary>
        /// The font tables (tags) the switched-on features need besides the base list; each tag
        /// at most once.
        /// </summary>
        internal int[] CopyLine()
        {
            // The hash set removes repeats, though these fixed groups never add the same tag twice
            // in one call. The array's order follows the set's enumeration, which HashSet does not
            // promise to match insertion order.
            var result = new System.Collections.Generic.HashSet<int>();
            if (this.editConfig)
            {
                result.Add(0x4350414C); // CPAL
                result.Add(0x434F4C52); // COLR
                result.Add(0x43424C43); // CBLC
                result.Add(0x43424454); // CBDT
                result.Add(0x53564720); // SVG
            }

            // Without complex scripts only the substitution table serves the typographic
            // switches; complex scripts also need the definition, positioning and kerning tables.
            bool anyEnabled = this.removeProcess || this.disposeMethod || this.exitAssistant || this.editSymbol || this.attachNetwork || this.reduceDialog;
            if (this.reduceDialog)
            {
                result.Add(0x47444546); // GDEF
                result.Add(0x47504F53); // GPOS
                result.Add(0x6B65726E); // kern
            }

            // Any one switch adds the substitution tag, ReduceDialog included. Example:
            // ReduceDialog alone gives four tags, EditConfig alone gives five with no substitution
            // tag, and all switches off return an empty array.
            if (anyEnabled)
            {
                result.Add(0x47535542); // GSUB
            }

            var array = new int[result.Count];
            result.CopyTo(array, 0);
            return array;
        }
    }
}

/*
 * Mirror of ComponentSite for right-to-left lines: runs are kept in a list that grows toward the
 * front, Text reads it from last to first, and the width counts only the runs between the outer
 * DisconnectClient runs.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Win {
    internal class DeploymentDictionary : SymbolService {
        internal DeploymentDictionary() { }
        public override string Text {
            get {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                for (int i = reasonSet.Count - 1; i >= 0; i--) { stringBuilder.Append(reasonSet[i].NavigateMemory); }
                return stringBuilder.ToString();
            }
        }
        internal override bool InsertOutline { get {
            if (reasonSet.Count <= 0) return false;
            return reasonSet[0].DisconnectView == TreeNodeDictionary.wrapperSet;
           } }
        internal override int DetachPane {
            get { int index = 0; while (index < reasonSet.Count && reasonSet[index].DisconnectClient) index += 1; return index; }
        }
        internal override int ReplaceEmulator {
            get { int index = reasonSet.Count - 1; while (index >= 0 && reasonSet[index].DisconnectClient) index -= 1; return index; }
        }
        internal override SymbolService IncreaseStream() {
            return new DeploymentDictionary();
        }
        /// <summary>
        /// For [S, A, B, S], where S has DisconnectClient set, DetachPane is 1 and ReplaceEmulator
        /// is 2, so only A and B are summed. A line made only of such runs yields 0.
        /// </summary>
        internal override double ReplaceMenuItem {
            get {
                double width = 0;
                int last = ReplaceEmulator;
                for (int i = DetachPane; i <= last; i++) width += reasonSet[i].ReplaceMenuItem(false);
                return width;
             }
        }
        /// <summary>
        /// Example: R1 gives [R1]; L1 follows a right-to-left run and goes to the front, giving
        /// [L1, R1] with queryID 1; L2 goes in at 1, giving [L1, L2, R1] with queryID 2; R2 gives
        /// [R2, L1, L2, R1].
        /// </summary>
        internal override void ProcessResource(BitmapList run) {
            if (run.ExtractConfig == PdfTextDirection.RightToLeft) {
                this.reasonSet.Insert(0, run);
            } else if (wrapperSet == null || wrapperSet.ExtractConfig == PdfTextDirection.RightToLeft) {
                this.reasonSet.Insert(0, run); queryID = 1;
            } else {
                this.reasonSet.Insert(queryID, run); queryID += 1;
            } wrapperSet = run;
        }
    }
}

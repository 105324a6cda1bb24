/*
 * Builds a left-to-right line from runs: left-to-right runs are appended in arrival order, while
 * each stretch of consecutive right-to-left runs is stored reversed. Text joins the runs'
 * NavigateMemory strings in stored order.
 */
namespace MivaFen.Win {
    using System;
    using System.Text;
    using MivaFen.Core;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;

    // internal class
    internal class ComponentSite : SymbolService {
        internal ComponentSite() {
        }
        public override string Text {
            get {
                StringBuilder builder = new StringBuilder();
                for (int index = 0; index < reasonSet.Count; index++) {
                    builder.Append(reasonSet[index].NavigateMemory);
                }
                return builder.ToString();
            }
        }
        internal override bool InsertOutline {
            get {
                if (reasonSet.Count <= 0) {
                    return false;
                }
                return reasonSet[reasonSet.Count - 1].DisconnectView == TreeNodeDictionary.wrapperSet;
            }
        }
        internal override SymbolService IncreaseStream() {
            return new ComponentSite();
        }
        /// <summary>
        /// wrapperSet remembers the previous run so a new right-to-left stretch is detected, and
        /// queryID marks where that stretch starts. Example: L1, R1, R2, R3 gives [L1, R1] with
        /// queryID 1; R2 and R3 are then each inserted at 1, giving [L1, R3, R2, R1].
        /// </summary>
        internal override void ProcessResource(BitmapList run) {
            if (run.ExtractConfig == PdfTextDirection.LeftToRight) {
                this.reasonSet.Add(run);
            } else if (wrapperSet == null || wrapperSet.ExtractConfig == PdfTextDirection.LeftToRight) {
                this.reasonSet.Add(run);
                queryID = this.reasonSet.Count - 1;
            } else {
                this.reasonSet.Insert(queryID, run);
            }
            wrapperSet = run;
        }
    }
}

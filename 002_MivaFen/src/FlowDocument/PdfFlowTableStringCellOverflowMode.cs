/*
 * Chooses whether a string table cell's text may overflow; an unset value means NoOverflow.
 */
namespace MivaFen.FlowDocument {

    public enum PdfFlowTableStringCellOverflowMode {
        NoOverflow = 0,
        AbsoluteOverflow = 1,
    }
}

namespace MivaFen.NetCore;

using System;
using MivaFen.Core.Cos;

/// <summary>
/// Reserved internal names written into documents by this library. They are kept static so all
/// callers share the same instances.
/// </summary>
internal class ConditionProvider {
    #region Fields

    internal static PdfCosName StructureElements = new ControlProvider ("/XFSPDF:StructureElements");
    internal static PdfCosName TypeName = new ControlProvider ("/XFSPDF:Type");
    internal static PdfCosName TrueTypeParser = new ControlProvider ("/XFSPDF:TrueTypeParser");
    internal static PdfCosName AnnotationsLayer = new ControlProvider ("/AnnotationsLayer");
    internal static PdfCosName FormFieldsLayer = new ControlProvider ("/FormFieldsLayer");
    #endregion // Fields

    #region Constructors

    public ConditionProvider () {
    }
    #endregion // Constructors
}

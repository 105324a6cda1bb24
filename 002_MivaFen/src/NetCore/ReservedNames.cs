/*
 * Keeps five static PdfCosName values, each built once from a fixed string with VerbatimCosName,
 * so other code shares the same objects.
 */
namespace MivaFen.NetCore;

using System;
using MivaFen.Core.Cos;

internal class ReservedNames {
    #region Fields

    internal static PdfCosName StructureElements = new VerbatimCosName ("/XFSPDF:StructureElements");
    internal static PdfCosName TypeName = new VerbatimCosName ("/XFSPDF:Type");
    internal static PdfCosName TrueTypeParser = new VerbatimCosName ("/XFSPDF:TrueTypeParser");
    internal static PdfCosName AnnotationsLayer = new VerbatimCosName ("/AnnotationsLayer");
    internal static PdfCosName FormFieldsLayer = new VerbatimCosName ("/FormFieldsLayer");
    #endregion // Fields

    #region Constructors

    /// <summary>
    /// Instances carry no state, since every field is static.
    /// </summary>
    public ReservedNames () {
    }
    #endregion // Constructors
}

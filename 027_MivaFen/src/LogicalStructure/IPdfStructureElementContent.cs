/*
 * Exposes one read-only PdfCosObject through the CosContent property.
 */
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
public interface IPdfStructureElementContent
{
PdfCosObject CosContent { get; }
}
}

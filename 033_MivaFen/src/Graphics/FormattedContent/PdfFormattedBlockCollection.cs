using System.Collections.ObjectModel;
namespace MivaFen.Graphics.FormattedContent{public class PdfFormattedBlockCollection:Collection<PdfFormattedBlock>{internal PdfFormattedBlockCollection(){}}}

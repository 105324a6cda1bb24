using System.IO;
namespace MivaFen.Graphics.Operators{public class PdfSetTextLeadingOperator:PdfContentStreamOperator{public PdfSetTextLeadingOperator():base(PdfContentStreamOperatorType.SetTextLeading){}public PdfSetTextLeadingOperator(double textLeading):base(PdfContentStreamOperatorType.SetTextLeading){_TextLeading=textLeading;}public double TextLeading{get{return _TextLeading;}set{_TextLeading=value;}}internal override void GenerateClient(Stream stream){Uwp.ControlFactory.EnableClient(stream, new double[] {_TextLeading}
);base.GenerateClient(stream);}double _TextLeading;}}

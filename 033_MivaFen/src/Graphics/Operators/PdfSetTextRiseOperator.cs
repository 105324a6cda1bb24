using System.IO;
namespace MivaFen.Graphics.Operators{public class PdfSetTextRiseOperator:PdfContentStreamOperator{public PdfSetTextRiseOperator():base(PdfContentStreamOperatorType.SetTextRise){}public PdfSetTextRiseOperator(double textRise):base(PdfContentStreamOperatorType.SetTextRise){_TextRise=textRise;}public double TextRise{get{return _TextRise;}set{_TextRise=value;}}internal override void GenerateClient(Stream stream){Uwp.ControlFactory.EnableClient(stream, new double[] {_TextRise}
);base.GenerateClient(stream);}double _TextRise;}}

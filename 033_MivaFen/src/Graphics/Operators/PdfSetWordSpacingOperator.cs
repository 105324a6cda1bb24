using System.IO;
namespace MivaFen.Graphics.Operators{public class PdfSetWordSpacingOperator:PdfContentStreamOperator{public PdfSetWordSpacingOperator():base(PdfContentStreamOperatorType.SetWordSpacing){}public PdfSetWordSpacingOperator(double wordSpacing):base(PdfContentStreamOperatorType.SetWordSpacing){_WordSpacing=wordSpacing;}public double WordSpacing{get{return _WordSpacing;}set{_WordSpacing=value;}}internal override void GenerateClient(Stream stream){Uwp.ControlFactory.EnableClient(stream, new double[] {_WordSpacing}
);base.GenerateClient(stream);}double _WordSpacing;}}

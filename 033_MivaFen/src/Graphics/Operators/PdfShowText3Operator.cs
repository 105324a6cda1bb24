using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
namespace MivaFen.Graphics.Operators{public class PdfShowText3Operator:PdfContentStreamOperator{public PdfShowText3Operator():base(PdfContentStreamOperatorType.ShowText3){}public PdfShowText3Operator(PdfCosString text):this(text,null){_Text=text;}internal PdfShowText3Operator(PdfCosString text,PdfTextVisualObject textVisualObject):base(PdfContentStreamOperatorType.ShowText3){_Text=text;_TextVisualObject=textVisualObject;}public PdfCosString Text{get{return _Text;}set{_Text=value;}}public PdfTextVisualObject TextVisualObject{get{return _TextVisualObject;}}internal override void GenerateClient(Stream stream){if(_Text!=null){byte[] textContent=_Text.BinaryValue != null ? _Text.BinaryValue : Uwp.WindowTree.ToggleView(_Text.Value);_Text.UpdateQueue(stream,textContent);base.GenerateClient(stream);}}PdfCosString _Text;PdfTextVisualObject _TextVisualObject;}}

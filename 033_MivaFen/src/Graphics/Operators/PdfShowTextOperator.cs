using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
namespace MivaFen.Graphics.Operators{public class PdfShowTextOperator:PdfContentStreamOperator{public PdfShowTextOperator():base(PdfContentStreamOperatorType.ShowText){}public PdfShowTextOperator(PdfCosString text):this(text,null){}internal PdfShowTextOperator(PdfCosString text,PdfTextVisualObject textVisualObject):base(PdfContentStreamOperatorType.ShowText){_Text=text;_TextVisualObject=textVisualObject;}public PdfCosString Text{get{return _Text;}set{_Text=value;}}public PdfTextVisualObject TextVisualObject{get{return _TextVisualObject;}}internal override void GenerateClient(Stream stream){if(_Text!=null){byte[] textContent=_Text.BinaryValue != null ? _Text.BinaryValue : Uwp.WindowTree.ToggleView(_Text.Value);_Text.UpdateQueue(stream,textContent);base.GenerateClient(stream);}}PdfCosString _Text;PdfTextVisualObject _TextVisualObject;}}

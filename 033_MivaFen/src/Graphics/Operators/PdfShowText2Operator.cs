using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
namespace MivaFen.Graphics.Operators{public class PdfShowText2Operator:PdfContentStreamOperator{public PdfShowText2Operator():base(PdfContentStreamOperatorType.ShowText2){}public PdfShowText2Operator(PdfCosArray text):this(text,null){}internal PdfShowText2Operator(PdfCosArray text,PdfTextVisualObject textVisualObject):base(PdfContentStreamOperatorType.ShowText2){_Text=text;_TextVisualObject=textVisualObject;}public PdfCosArray Text{get{return _Text;}set{_Text=value;}}public PdfTextVisualObject TextVisualObject{get{return _TextVisualObject;}}internal override void GenerateClient(Stream stream){if(_Text!=null){stream.WriteByte(0x5B);for(int i=0;i<_Text.Length;i++){if(_Text[i].Type==PdfCosObjectType.Number){Uwp.ControlFactory.EnableClient(stream, new double[] {((PdfCosNumber)_Text[i]).Value}
);}else if(_Text[i].Type==PdfCosObjectType.String){PdfCosString element=_Text[i] as PdfCosString;byte[] elementContent=element.BinaryValue != null ? element.BinaryValue : Uwp.WindowTree.ToggleView(element.Value);element.UpdateQueue(stream,elementContent);}}stream.WriteByte(93);base.GenerateClient(stream);}}PdfCosArray _Text;PdfTextVisualObject _TextVisualObject;}}

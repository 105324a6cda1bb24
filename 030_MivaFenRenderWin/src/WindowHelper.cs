/*
 * Carries a DomainManager loaded from a stream plus per-instance flags, points and boxes, and
 * transforms its stored points on request.
 */
using System.IO;
namespace MivaFen.Render.Win{
internal class WindowHelper{
private DomainManager _result;private bool _instance;private bool _input;private bool _root;
private double[] _guess;private bool _bundleList;private MivaFen.Rendering.Core.BoundingBox[] _propTypes;private int[] _sources;
internal DomainManager CopyTextFile{get{return _result;}set{_result = value;}}internal bool SplitSolution{get{return _instance;}set{_instance = value;}}internal bool ProcessFunction{get{return _input;}set{_input = value;}}internal bool HideDatabase{get{return _root;}set{_root = value;}}
internal double[] ChangeContext{get{return _guess;}set{_guess = value;}}internal bool BatchBuildAssembly{get{return _bundleList;}set{_bundleList = value;}}internal MivaFen.Rendering.Core.BoundingBox[] ClearPartition{get{return _propTypes;}set{_propTypes = value;}}internal int[] FormatToolbox{get{return _sources;}set{_sources = value;}}
/// <summary>
/// SplitClient ignores index and the incoming points, cloning ChangeContext so the matrix transform
/// leaves the stored array unchanged.
/// </summary>
internal double[] SplitClient(int index,MivaFen.Graphics.PdfMatrix matrix,double[] points){points=(double[])_guess.Clone();matrix.TransformPoints(points);return points;}internal static WindowHelper LoadActivator(Stream stream,string name,string kind,int index,bool flag,bool firstOption,bool secondOption){
WindowHelper helper=new WindowHelper();
try{
// Any exception from QuoteBookmark is discarded, leaving CopyTextFile null, so
// OptionsOptions.ExitIcon returns codes unmapped.
helper.CopyTextFile=DomainManager.QuoteBookmark(stream,name,kind,index,firstOption,secondOption);
}
catch{
}
helper.BatchBuildAssembly=flag;
return helper;
}
}
}

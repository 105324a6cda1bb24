/*
 * Holds per-code range tables and mapping options. Range tables are flat int arrays searched by
 * BatchBuildReference, which ReduceForm and UncheckToolbox call with their own table and default
 * record. UncheckToolbox falls back to the ReduceForm table. ExitIcon maps a code through the
 * TemplateList and the helper's DomainManager before an optional ushort table lookup.
 */
using System;

namespace MivaFen.Render.Win{
internal class OptionsOptions{
private int _result;private double _instance;private double _input;private double _root;
private double _guess;private double _bundleList;private double _propTypes;private WindowHelper _sources;
private bool _seconds;private bool _language;private TemplateList _filePath;private TemplateList _methodCache;
private TemplateList _javaObject;private ushort[] _javascript;private ushort[] _script;private int[] _pathValue;
private int[] _image;private int[] _defaultDirectory;private int[] _workspacePath;internal OptionsOptions(){
// Default records hold three values for ReduceForm and five for UncheckToolbox. Each begins with
// the inclusive code range 0..65535.
_pathValue=new int[]{0,65535,1000};_defaultDirectory=new int[]{0,65535,-1000,500,880};_script=new ushort[0];_language=true;
}internal int CleanProcess{get{return _result;}set{_result=value;}}internal double ExitTemplate{get{return _instance;}set{_instance=value;}}internal double ProcessOutline{get{return _input;}set{_input=value;}}internal double ListImage{get{return _root;}set{_root=value;}}
internal double SortClient{get{return _guess;}set{_guess=value;}}internal double ListTextFile{get{return _bundleList;}set{_bundleList=value;}}internal double SearchSelection{get{return _propTypes;}set{_propTypes=value;}}internal WindowHelper CloseNode{get{return _sources;}set{_sources=value;}}
internal bool ClearClient{get{return _seconds;}set{_seconds=value;}}internal bool SelectMemory{get{return _language;}set{_language=value;}}internal TemplateList AllocateDevice{get{return _filePath;}set{_filePath=value;}}internal TemplateList AttachPath{get{return _methodCache;}set{_methodCache=value;}}
internal TemplateList EnableEditor{get{return _javaObject;}set{_javaObject=value;}}internal ushort[] UncheckConfig{get{return _javascript;}set{_javascript=value;}}internal ushort[] JoinActivator{get{return _script;}set{_script=value;}}internal int[] AttachActivator{get{return _pathValue;}set{_pathValue=value;}}
internal int[] ChangePage{get{return _image;}set{_image=value;}}internal int[] ClearQueue{get{return _defaultDirectory;}set{_defaultDirectory=value;}}internal int[] UpdateVector{get{return _workspacePath;}set{_workspacePath=value;}}
internal bool ReduceForm(int code,double[] metrics){return BatchBuildReference(code,metrics,_image,_pathValue);}
internal void UncheckToolbox(int code,double[] metrics){
if(!BatchBuildReference(code,metrics,_workspacePath,_defaultDirectory)){
double[]width=new double[3];
BatchBuildReference(code,width,_image,_pathValue);
// Example: with no _image table the fallback value is 1000, so metrics[3] becomes 500. Metrics
// needs at least five slots here.
metrics[3]=width[2]/2;
}
}
/// <summary>
/// Records in ranges are defaults.Length values long and start with inclusive low and high codes.
/// They must be sorted and non-overlapping for the binary search. The matching record, or the
/// default when ranges is null or nothing matches, is copied into the first slots of metrics.
/// </summary>
internal bool BatchBuildReference(int code,double[] metrics,int[] ranges,int[] defaults){
int size=defaults.Length;
bool found=false;
if(ranges==null)
Array.Copy(defaults,metrics,size);
else{
for(int low=0,high=ranges.Length / size-1;low<=high;){
int mid=(low+high)>>1;
if(code<ranges[size*mid])
high=mid-1;
else if(code>ranges[size*mid+1])
low=mid+1;
else{
Array.Copy(ranges,size*mid,metrics,0,size);
found=true;
break;
}
}
if(!found)
Array.Copy(defaults,metrics,size);
}
return found;
}
internal int ExitIcon(int code)
{
if(_sources.CopyTextFile!=null)
{
if(_javaObject!=null)
{
code=_javaObject.LoadActivator(code);
code=_sources.CopyTextFile.ExitTeltanex(code);
}
// Codes outside the table are returned unchanged.
if(_javascript!=null&&code<_javascript.Length&&code>=0)
return _javascript[code];
return code;
}
return code;
}
}
}

/*
 * Looks up numeric records in range tables and remaps integer codes, and holds a layout built from
 * a stream. PrintConnection and UncheckXmlFile both search a flat table of fixed-width records
 * through CleanAssembly and fall back to a default record when nothing matches. UnregisterAction
 * sends a code through EditPlugin and the layout's TemplateTree, then through an optional
 * StoreModel table. DriveLayout is made by its static UpdateCommand factory, and ResolveImage
 * transforms copies of its stored points.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Mac{internal class BitmapScope{private Int32 ExecuteTool;private double HandleError;private double FormatProperty;private double ReleaseHandle;private double HandleIcon;private double SecondValue;private double FocusPosition;private DriveLayout NormalizeScope;private Boolean StoreTarget;private Boolean HideClient;private ActivityDesigner SortItem;private ActivityDesigner FormatLog;private ActivityDesigner ScreenOutput;private UInt16[] StoreModel;private UInt16[] ReadTag;private Int32[] CleanTimer;private Int32[] WebService;private Int32[] RouteData;private Int32[] SerialValue;internal BitmapScope()
{
// Default record {low, high, value}; its length of 3 also sets the record width used to search
// WebService.
CleanTimer=new Int32[]{0,65535,1000};
// Default five-wide record used when searching SerialValue, so the output arrays for
// UncheckXmlFile need at least five slots.
RouteData=new Int32[]{0,65535,-1000,500,880};
ReadTag=new UInt16[]{};
HideClient=true;}
internal Int32 GenerateComponent{get{return ExecuteTool;}set{ExecuteTool=value;}}

internal double ExitClient{get{return HandleError;}set{HandleError=value;}}

internal double CleanToolbox{get{return FormatProperty;}set{FormatProperty=value;}}

internal double ReduceWindow{get{return ReleaseHandle;}set{ReleaseHandle=value;}}

internal double ListIcon{get{return HandleIcon;}set{HandleIcon=value;}}

internal double DisposeClient{get{return SecondValue;}set{SecondValue=value;}}

internal double ClearActivator{get{return FocusPosition;}set{FocusPosition=value;}}

internal DriveLayout RebuildProject{get{return NormalizeScope;}set{NormalizeScope=value;}}

internal Boolean FindPath{get{return StoreTarget;}set{StoreTarget=value;}}

internal Boolean BuildTemplate{get{return HideClient;}set{HideClient=value;}}

internal ActivityDesigner ToggleTreeNode{get{return SortItem;}set{SortItem=value;}}

internal ActivityDesigner CheckOptions{get{return FormatLog;}set{FormatLog=value;}}

internal ActivityDesigner EditPlugin{get{return ScreenOutput;}set{ScreenOutput=value;}}

internal UInt16[] SelectAspect{get{return StoreModel;}set{StoreModel=value;}}

internal UInt16[] HideAction{get{return ReadTag;}set{ReadTag=value;}}

internal Int32[] AddXmlFile{get{return CleanTimer;}set{CleanTimer=value;}}

internal Int32[] FormatActivator{get{return WebService;}set{WebService=value;}}

internal Int32[] ResolveIcon{get{return RouteData;}set{RouteData=value;}}

internal Int32[] DetachOptions{get{return SerialValue;}set{SerialValue=value;}}

internal Boolean PrintConnection(Int32 GenerateComponent, double[] ExitClient)
{ return CleanAssembly(GenerateComponent,ExitClient,WebService,CleanTimer); }

internal void UncheckXmlFile(Int32 GenerateComponent, double[] ExitClient)
{
// If SerialValue has no match, the defaults from RouteData are copied first, and then slot 3 is
// overwritten from the three-wide table.
if(!CleanAssembly(GenerateComponent,ExitClient,SerialValue,RouteData)){
double[] ParseScope=new double[3];
Boolean InsertFont=CleanAssembly(GenerateComponent,ParseScope,WebService,CleanTimer);
// Half of the third field found in WebService, or in the default CleanTimer record, so with no
// match it is 1000/2.0 = 500.
ExitClient[3]=ParseScope[2]/2.0;}}

/// <summary>
/// Binary search over records of width ReduceWindow.Length, each starting with an inclusive low and
/// high bound. It needs ranges sorted and not overlapping, and a table length that is a multiple of
/// the width.
/// </summary>
internal Boolean CleanAssembly(Int32 GenerateComponent, double[] ExitClient, Int32[] CleanToolbox, Int32[] ReduceWindow)
{
Int32 InvokeException=ReduceWindow.Length;
Boolean ParentActivityName=false;
if(CleanToolbox==null){
Array.Copy(ReduceWindow,ExitClient,InvokeException);}
else{
// Search bounds are record indices, not array offsets; each probe is multiplied by the width.
Int32 SerializeProperty=0;Int32 ValidateClient=CleanToolbox.Length/InvokeException-1;
while(SerializeProperty<=ValidateClient){
Int32 ClearAssembly=(SerializeProperty+ValidateClient)>>1;
if(GenerateComponent<CleanToolbox[InvokeException*ClearAssembly]){ValidateClient=ClearAssembly-1;continue;}
if(GenerateComponent>CleanToolbox[InvokeException*ClearAssembly+1]){SerializeProperty=ClearAssembly+1;continue;}
// Example with width 3, table {0,99,500,100,199,700} and key 150: first probe 0 fails since
// 150>99, second probe 1 matches, and {100,199,700} is copied into ExitClient.
Array.Copy(CleanToolbox,InvokeException*ClearAssembly,ExitClient,0,InvokeException);
ParentActivityName=true;
break;}
// A null table or a missed key both leave the default record in ExitClient; only the return value
// tells them apart.
if(!ParentActivityName){Array.Copy(ReduceWindow,ExitClient,InvokeException);}}
return ParentActivityName;}

internal Int32 UnregisterAction(Int32 GenerateComponent)
{
// Reads NormalizeScope without a null check, so RebuildProject has to be set before this is
// called.
if(NormalizeScope.OpenVector!=null){
if(EditPlugin!=null){
GenerateComponent=EditPlugin.UpdateCommand(GenerateComponent);
GenerateComponent=NormalizeScope.OpenVector.UpdatePlugin(GenerateComponent);}
// The final remap applies only to indices inside StoreModel; other codes are returned as they came
// from the chain above.
if(StoreModel!=null&&GenerateComponent<StoreModel.Length&&GenerateComponent>=0){return StoreModel[GenerateComponent];}
else{
return GenerateComponent;}}
else{
return GenerateComponent;}}

}

internal class DriveLayout{private TemplateTree openVector;
private Boolean allocateToolbox;
private Boolean processMemory;
private Boolean disableMethod;
private double[] unregisterStub;
private Boolean registerToolbar;
private BoundingBox[] disposeMenu;
private Int32[] registerActivator;
		public DriveLayout () {

		}
internal TemplateTree OpenVector{get{return openVector;}set{openVector=value;}}

internal Boolean AllocateToolbox{get{return allocateToolbox;}set{allocateToolbox=value;}}

internal Boolean ProcessMemory{get{return processMemory;}set{processMemory=value;}}

internal Boolean DisableMethod{get{return disableMethod;}set{disableMethod=value;}}

internal double[] UnregisterStub{get{return unregisterStub;}set{unregisterStub=value;}}

internal Boolean RegisterToolbar{get{return registerToolbar;}set{registerToolbar=value;}}

internal BoundingBox[] DisposeMenu{get{return disposeMenu;}set{disposeMenu=value;}}

internal Int32[] RegisterActivator{get{return registerActivator;}set{registerActivator=value;}}

internal double[] ResolveImage(Int32 GenerateComponent, PdfMatrix ExitClient, double[] CleanToolbox)
{ CleanToolbox=(double[])UnregisterStub.Clone();ExitClient.TransformPoints(CleanToolbox);
return CleanToolbox;}

internal static DriveLayout UpdateCommand(System.IO.Stream GenerateComponent, String ExitClient, String CleanToolbox, Int32 ReduceWindow, Boolean ListIcon, Boolean DisposeClient, Boolean ClearActivator)
{DriveLayout ReleaseMenu=new DriveLayout();try{ReleaseMenu.OpenVector=TemplateTree.RemoveIcon(GenerateComponent,ExitClient,CleanToolbox,ReduceWindow,DisposeClient,ClearActivator);}catch{}ReleaseMenu.RegisterToolbar=ListIcon;
return ReleaseMenu;}

}
}

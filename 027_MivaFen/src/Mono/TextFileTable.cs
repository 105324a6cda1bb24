/*
 * A SelectionCollection that registers a fixed list of TextFileService entries and classifies
 * items by per-item bytes. PublishMenuItem registers the urlInitialized entries in two runs
 * separated by DisableDevice calls. TestMenuItem, through JoinPackage, stores a TestAction byte
 * and a ListBuilder byte on each item. ReplaceOptions and its three wrappers test the TestAction
 * byte, and DialogList sorts by the ListBuilder byte, so their results reflect what TestMenuItem
 * wrote. GenerateContext and DeleteMethod reject a few fixed codes or pairs before delegating to
 * OutlineFactory.
 */
using IMFILE = MivaFen.Mono.AssistantDictionary;
namespace MivaFen.Mono{
internal class TextFileTable : SelectionCollection{
/// <summary>
/// Constants 0 to 17; wrapperLength, currentOptions and managerCount are passed to
/// PackageConverter.ListPage in DetachView.
/// </summary>
internal const int namesHeader=0;
internal const int categoryInitialized=1;
internal const int keywordsList=2;
internal const int urlID=3;
internal const int timerAvailable=4;
internal const int childUri=5;
internal const int outputPosition=6;
internal const int currentWindow=7;
internal const int cancelInitialized=8;
internal const int idDisposed=9;
internal const int wrapperLength=10;
internal const int namesCache=11;
internal const int addressInitialized=12;
internal const int userData=13;
internal const int nextValues=14;
internal const int currentOptions=15;
internal const int managerCount=16;
internal const int uriLength=17;
/// <summary>
/// Equals namesCache, so the ListPage(11) term in DetachView's mask is the same under either name.
/// </summary>
internal const int rootGenerator=11;
internal TextFileTable(){
nodeID=true;lastCaption=true;optionsLength=true;outputList=true;nodePosition=false;nodeAvailable=true;colorCount=true;filterHeader=false;rootTimer=true;nodeInstance=WindowProvider.handlerID;firstNode=PaneSettings.syncObjectHandle;}
/// <summary>
/// Seventeen entries, each a four-value tag from ImageSerializer.ListPage plus an ActionLayout flag
/// set; seven of them omit ActionLayout.firstNode. PublishMenuItem depends on their order, since
/// the first eleven form one run.
/// </summary>
internal static TextFileService[] urlInitialized=new TextFileService[]{new TextFileService(ImageSerializer.ListPage(110u,117u,107u,116u),ActionLayout.firstNode|ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(97u,107u,104u,110u),ActionLayout.firstNode|ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(114u,112u,104u,102u),ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(114u,107u,114u,102u),ActionLayout.firstNode|ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(112u,114u,101u,102u),ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(98u,108u,119u,102u),ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(97u,98u,118u,102u),ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(104u,97u,108u,102u),ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(112u,115u,116u,102u),ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(118u,97u,116u,117u),ActionLayout.firstNode|ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(99u,106u,99u,116u),ActionLayout.firstNode|ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(105u,110u,105u,116u),ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(112u,114u,101u,115u),ActionLayout.firstNode|ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(97u,98u,118u,115u),ActionLayout.firstNode|ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(98u,108u,119u,115u),ActionLayout.firstNode|ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(112u,115u,116u,115u),ActionLayout.firstNode|ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount),new TextFileService(ImageSerializer.ListPage(104u,97u,108u,110u),ActionLayout.firstNode|ActionLayout.handlerID|ActionLayout.nodeID|ActionLayout.colorCount)};
internal override void PublishMenuItem(IMFILE syncObjectHandle){
syncObjectHandle.UncheckNode.DisableDevice(new BuilderInvoker());
syncObjectHandle.UncheckNode.UncheckGroup(ImageSerializer.ListPage(108u,111u,99u,108u),ActionLayout.colorCount,1);
syncObjectHandle.UncheckNode.UncheckGroup(ImageSerializer.ListPage(99u,99u,109u,112u),ActionLayout.colorCount,1);
// index is shared by both loops, so the second run starts at entry 11 and covers the rest;
// urlInitialized needs at least eleven entries.
int index=0;
syncObjectHandle.UncheckNode.DisableDevice(new FunctionAttribute());
for(;index<11;index++){
syncObjectHandle.UncheckNode.ResolveActivity(urlInitialized[index].Register,urlInitialized[index].DeployDatabase,1);
// A DisableDevice(null) call follows each of the first eleven registrations but none in the second
// run.
syncObjectHandle.UncheckNode.DisableDevice(null);}
syncObjectHandle.UncheckNode.DisableDevice(new ToolbarEditor());
for(;index<urlInitialized.Length;index++){
syncObjectHandle.UncheckNode.ResolveActivity(urlInitialized[index].Register,urlInitialized[index].DeployDatabase,1);
}
}
internal override void JoinBookmark(IMFILE syncObjectHandle){
syncObjectHandle.UncheckNode.FindPlugin(ImageSerializer.ListPage(108u,105u,103u,97u));
syncObjectHandle.UncheckNode.DisableDevice(new EditorSite());
}
internal override object UncheckDomain(FormLoader syncObjectHandle){
return new NodeAttribute(syncObjectHandle);
}
internal override void UpdateNetwork(FormLoader syncObjectHandle,TeltanexTree firstNode,MivaFen.Graphics.Fonts.Otf.OtfFont nodeInstance){
object resource=syncObjectHandle.ReduceResource;
CheckQueue(syncObjectHandle,firstNode,nodeInstance);
}
/// <summary>
/// Codes 2353, 2524, 2525 and 2964 return false with both outputs 0 and never reach
/// OutlineFactory.FindPlugin. The &lt;=2524 test only splits the lookup, so 2525 is checked in the
/// second switch.
/// </summary>
internal override bool GenerateContext(ActionEventArgs syncObjectHandle,int firstNode,out int nodeInstance,out int handlerID){
nodeInstance=handlerID=0;
if(firstNode <= 2524){
switch(firstNode){
case 2353:
return false;
case 2524:
return false;}
}
else switch(firstNode){
case 2525:
return false;
case 2964:
return false;}
return OutlineFactory.FindPlugin(syncObjectHandle,firstNode,out nodeInstance,out handlerID);
}
/// <summary>
/// The SymbolScope.ResolveAspect test runs first, so the pair 2479 and 2492 yields 2527 only when
/// that test is false for 2479. handlerID stays 0 on the early false return, and the last branch
/// leaves it to DisableDevice.
/// </summary>
internal override bool DeleteMethod(ActionEventArgs syncObjectHandle,int firstNode,int nodeInstance,out int handlerID){
handlerID=0;
if(SymbolScope.ResolveAspect(OutlineFactory.SelectTreeNode(firstNode)))
return false;
else if(firstNode==2479
&&nodeInstance==2492){
handlerID=2527;
return true;
}
else return OutlineFactory.DisableDevice(syncObjectHandle,firstNode,nodeInstance,out handlerID);
}
/// <summary>
/// Visits only the first AttachConfig items of ClearServer, so AttachConfig must not exceed that
/// array's length.
/// </summary>
internal override void TestMenuItem(FormLoader syncObjectHandle,TeltanexTree firstNode,MivaFen.Graphics.Fonts.Otf.OtfFont nodeInstance){
int count=firstNode.AttachConfig;
QueueProvider[] items=firstNode.ClearServer;
for(int i=0;i<count;i++){
JoinPackage(items[i]);
}
}
/// <summary>
/// Splits one int: the low byte goes to TestAction and the next byte to ListBuilder, with higher
/// bits dropped by the byte cast. For 773, TestAction is 5 and ListBuilder is 3.
/// </summary>
private void JoinPackage(QueueProvider syncObjectHandle){
int properties=DeploymentSite.CopyMenuItem(syncObjectHandle.ResolveActivity);
syncObjectHandle.TestAction=(byte)(properties&255);
syncObjectHandle.ListBuilder=(byte)(properties>>8);
}
/// <summary>
/// False for any item whose IncreasePackage returns true. Otherwise true when the AddOutline value
/// for its TestAction shares a bit with the mask firstNode.
/// </summary>
internal static bool ReplaceOptions(QueueProvider syncObjectHandle,int firstNode){
if(syncObjectHandle.IncreasePackage())
return false;
return(PackageConverter.AddOutline(syncObjectHandle.TestAction)&firstNode)!=0;
}
internal static bool ClearReference(QueueProvider syncObjectHandle){
return ReplaceOptions(syncObjectHandle,PackageConverter.ListPage(6)
|PackageConverter.ListPage(5));
}
/// <summary>
/// Matches if any of seven ListPage terms, including the wrapperLength, currentOptions,
/// managerCount and rootGenerator constants, overlaps the item's AddOutline value.
/// </summary>
internal static bool DetachView(QueueProvider syncObjectHandle){
return ReplaceOptions(syncObjectHandle,PackageConverter.ListPage(1)
|PackageConverter.ListPage(18)
|PackageConverter.ListPage(currentOptions)
|PackageConverter.ListPage(managerCount)
|PackageConverter.ListPage(2)
|PackageConverter.ListPage(wrapperLength)
|PackageConverter.ListPage(rootGenerator));
}
internal static bool ConnectDrive(QueueProvider syncObjectHandle){
return ReplaceOptions(syncObjectHandle,PackageConverter.ListPage(4));
}
internal class DialogList : 
System.Collections.Generic.IComparer<QueueProvider>{
public DialogList(){
}
/// <summary>
/// Orders ascending by ListBuilder. Equal levels return 0, so the relative order of such items is
/// left to the sort that uses this comparer.
/// </summary>
public int Compare(QueueProvider x,QueueProvider y){
byte xLevel=x.ListBuilder,yLevel=y.ListBuilder;
if(xLevel>yLevel)
return 1;
else if(xLevel<yLevel)
return-1;
else return 0;
}}
}
}

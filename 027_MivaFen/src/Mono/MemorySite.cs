/*
 * A SelectionCollection that sets its inherited flags and refines two steps. DeleteMethod tries
 * OutlineFactory.DisableDevice first and uses its own pair switch only when that fails and
 * SortTemplate is off. DeleteIcon reorders at most one triple of items in a range.
 */
using IMFILE = MivaFen.Mono.AssistantDictionary;
namespace MivaFen.Mono{
internal class MemorySite : SelectionCollection{
internal MemorySite(){
nodeID=false;lastCaption=false;optionsLength=false;outputList=false;nodePosition=false;nodeAvailable=false;colorCount=true;rootTimer=false;filterHeader=true;nodeInstance=WindowProvider.nodeID;firstNode=PaneSettings.nodeInstance;}
/// <summary>
/// Indexed by firstNode-1488 for inputs 1488 to 1514, so it has 27 entries. A 0 entry marks no
/// result: 1490 gives 64306, but 1495 gives 0.
/// </summary>
static int[]
keywordsInstance=new int[]{64304,64305,64306,64307,64308,64309,64310,0,64312,64313,64314,64315,64316,0,64318,0,64320,64321,0,64323,64324,0,64326,64327,64328,64329,64330};
internal override bool DeleteMethod(ActionEventArgs syncObjectHandle,int firstNode,int nodeInstance,out int handlerID){
bool composed=OutlineFactory.DisableDevice(syncObjectHandle,firstNode,nodeInstance,out handlerID);
if(!composed
&&!syncObjectHandle.DisconnectFile.SortTemplate)
switch(nodeInstance){
case 1460:
if(firstNode==1497L){
handlerID=64285;
composed=true;}
break;
case 1463:
if(firstNode==1522){
handlerID=64287;
composed=true;}
else if(firstNode==1488){
handlerID=64302;
composed=true;}
break;
case 1464:
if(firstNode==1488L){
handlerID=64303;
composed=true;}
break;
case 1465:
if(firstNode==1493L){
handlerID=64331;
composed=true;}
break;
case 1468:
if(firstNode>=1488
&&firstNode<=1514){
handlerID=keywordsInstance[firstNode-1488L];
composed=handlerID!=0;}
else if(firstNode==64298){
handlerID=64300;
composed=true;}
else if(firstNode==64299){
handlerID=64301;
composed=true;}
break;
case 1471:
switch(firstNode){
case 1489:
handlerID=64332;
composed=true;break;
case 1499:
handlerID=64333;
composed=true;break;
case 1508:
handlerID=64334;
composed=true;break;}
break;
// Results chain. 1513 with 1473 gives 64298, which case 1468 turns into 64300. 1513 with 1468
// gives 64329 from the table, which this case also turns into 64300.
case 1473:
if(firstNode==1513){
handlerID=64298;
composed=true;}
else if(firstNode==64329){
handlerID=64300;
composed=true;}
break;
case 1474:
if(firstNode==1513){
handlerID=64299;
composed=true;}
else if(firstNode==64329){
handlerID=64301;
composed=true;}
break;
default:
break;}
return composed;
}
internal override void DeleteIcon(FormLoader syncObjectHandle,TeltanexTree firstNode,int nodeInstance,int handlerID){
QueueProvider[] items=firstNode.ClearServer;
// Starts at nodeInstance+2 so i-2 never falls below nodeInstance; handlerID is an exclusive end.
for(int i=nodeInstance+2;i<handlerID;i++){
int first=items[i-2].GenerateImage();
int second=items[i-1].GenerateImage();
int third=items[i].GenerateImage();
if((first==20
||first==21)
&&(second==22
||second==23)
&&(third==25
||third==220)
){
// Only the first match changes, by swapping its last two items, so image values 20,22,25 become
// 20,25,22.
firstNode.ResolveQueue(i-1,i+1);
QueueProvider temp=items[i];
items[i]=items[i-1];
items[i-1]=temp;
break;
}
}
}}
}

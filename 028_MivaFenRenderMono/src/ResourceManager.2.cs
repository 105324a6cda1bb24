/*
 * Builds a preset ResourceManager by setting two fields, adding one zeroed DatabaseSettings,
 * filling DeleteNode from a packed table and adding a fixed list to CloneTextFile.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Mono {
internal partial class ResourceManager {
static ResourceManager AllocateCondition(){
ResourceManager result=new ResourceManager();
result.DisconnectFile =PaneStack.CloneDirectory(44555);
result.SelectTreeNode =true;
result.UncheckNode.Add(new DatabaseSettings(0, 0, 0));
ushort[,]num={
{8212,0,598},{8230,0,599},{8741,0,7708},{12289,6,0},
{12296,29,584},{12304,5,594},{12307,0,7706},{12308,5,582},
{12310,5,592},{65281,0,578},{65288,5,580},{65292,0,573},
{65294,0,7707},{65306,5,576},{65309,0,7708},{65311,0,579},
{65339,0,7709},{65341,0,7710},{65343,0,600},{65371,0,596},
{65373,6,2},{65507,0,7711}};
int num2=num.GetLength(0);
for(int i=0;i<num2;i=i+1){

// The middle column holds two values: for 29, 29>>2 gives 7 and 29&3 gives 1, which is cast to
// TeltanexQueue.
result.DeleteNode.Add(new StreamList ((ushort)num[i, 0], (ushort)((num[i, 1] >>2)&0xffff), (TeltanexQueue) (num[i, 1] &3), (ushort) num[i, 2]));}

ushort[]array ={575,574,597,7704};
result.CloneTextFile.AddRange (array);
return result;}}}

/*
 * Keeps a list of DiskDesigner points taken from a shared SymbolStream and replays them through
 * AllocateAssistant, starting at the index set by OrderOutline. BatchBuildFunction and BuildGroup
 * walk a GraphicPath's operator codes, reading coordinates from Points in step. Code 0 appends one
 * point as command 1 and code 1 appends one as command 2. Codes 2 to 4 pass curves to a
 * ToolbarContext built with the current flatness, and code 5 calls PublishFunction. InsertServer
 * empties the list and changes flatness for the next build.
 */
using System.Collections.Generic;using MivaFen.Rendering.Core;using MivaFen.Graphics;namespace SeldaZo{internal class FormSite:TemplateInfo{private SymbolStream pointPool;private double flatness;internal List<DiskDesigner>firstCaption;private int readIndex;internal FormSite(double flatness,SymbolStream pointPool)
{firstCaption=new List<DiskDesigner>();this.flatness=flatness;this.pointPool=pointPool;}private int ReadPoint(int index,ref double x,ref double y)
{x=firstCaption[index].firstCancel;y=firstCaption[index].logLength;return firstCaption[index].activeColor;}private int GetCommand(int index)
{return firstCaption[index].activeColor;}private int GetCloseFlag(int index)
{return firstCaption[index].activeColor&128;}internal void InsertServer(double flatness)
{firstCaption.Clear();this.flatness=flatness;}internal override int AllocateAssistant(ref double x,ref double y)
{if(readIndex>=firstCaption.Count)
{return 0;}
// Once readIndex reaches Count, the method returns 0 and leaves x and y untouched. With 3 points
// and readIndex 3, it returns 0 until OrderOutline moves the index back.
return ReadPoint(readIndex++,ref x,ref y);}internal int OpenOutline(ref double x,ref double y)
{if(firstCaption.Count>1)
{return ReadPoint(firstCaption.Count-2,ref x,ref y);}
// Returns the second-to-last point, so it needs at least two entries. With one point stored, it
// returns 0 and x and y keep their values.
return 0;}internal int UnregisterIcon(ref double x,ref double y)
{if(firstCaption.Count>0)
{return ReadPoint(firstCaption.Count-1,ref x,ref y);}
// Returns the newest point, or 0 with x and y unchanged if the list is empty.
return 0;}internal void DisableVector(double x,double y,int command)
{firstCaption.Add(pointPool.QuoteTeltanex(x,y,command));}internal void RegisterPlugin(double x,double y)
{DisableVector(x,y,1);}internal void ConnectContext(double x,double y)
{DisableVector(x,y,2);}internal override void OrderOutline(int index)
{readIndex=index;}private void AddCurve(ToolbarContext curve,int unused=0,bool joinSegments=true)
{double x=0.0;double y=0.0;int command;int flags=0;curve.RemoveVector();while(!ServerInvoker.DisableStore(command=curve.OrderOutline(ref x,ref y,ref flags)))
{if(ServerInvoker.InsertServer(command)&&joinSegments)
{if(firstCaption.Count>0)
{command=(2|flags);}}
// When a curve point passes InsertServer and the list already holds points, its command becomes
// 2|flags, which joins the curve to the current run. On an empty list the original command is
// kept. PublishFunction appends (0,0) with command 79 only when the last stored command passes
// ServerInvoker.FreeQueue.
DisableVector(x,y,command|flags);}}internal void PublishFunction()
{if(firstCaption.Count>0)
{if(ServerInvoker.FreeQueue(GetCommand(firstCaption.Count-1)))
{DisableVector(0.0,0.0,79);}}}internal void BatchBuildFunction(GraphicPath path,PdfMatrix matrix,bool closeAtEnd,ImageHelper helper)
{double x=0.0;double y=0.0;double c1x;double c1y;double c2x;double c2y;double endX;double endY;int pointIndex=path.PointsStart;int operatorIndex=path.OperatorsStart;while(operatorIndex<path.OperatorsStart+path.OperatorsCount)
{switch(path.Operators[operatorIndex])
{case 0:x=path.Points[pointIndex++];y=path.Points[pointIndex++];matrix.TransformPoint(ref x,ref y);RegisterPlugin(x,y);break;case 1:x=path.Points[pointIndex++];y=path.Points[pointIndex++];matrix.TransformPoint(ref x,ref y);ConnectContext(x,y);break;case 2:c1x=path.Points[pointIndex++];c1y=path.Points[pointIndex++];c2x=path.Points[pointIndex++];c2y=path.Points[pointIndex++];endX=path.Points[pointIndex++];endY=path.Points[pointIndex++];matrix.TransformPoint(ref c1x,ref c1y);matrix.TransformPoint(ref c2x,ref c2y);matrix.TransformPoint(ref endX,ref endY);ToolbarContext curve=new ToolbarContext(x,y,c1x,c1y,c2x,c2y,endX,endY,flatness,helper);AddCurve(curve,0,true);x=endX;y=endY;break;case 3:c2x=path.Points[pointIndex++];c2y=path.Points[pointIndex++];endX=path.Points[pointIndex++];endY=path.Points[pointIndex++];matrix.TransformPoint(ref c2x,ref c2y);matrix.TransformPoint(ref endX,ref endY);ToolbarContext curve2=new ToolbarContext(x,y,x,y,c2x,c2y,endX,endY,flatness,helper);AddCurve(curve2,0,true);x=endX;y=endY;break;case 4:c1x=path.Points[pointIndex++];c1y=path.Points[pointIndex++];endX=path.Points[pointIndex++];endY=path.Points[pointIndex++];matrix.TransformPoint(ref c1x,ref c1y);matrix.TransformPoint(ref endX,ref endY);ToolbarContext curve3=new ToolbarContext(x,y,c1x,c1y,endX,endY,endX,endY,flatness,helper);AddCurve(curve3,0,true);x=endX;y=endY;break;case 5:PublishFunction();break;}
// Each case advances pointIndex by exactly the coordinates it reads: 2 for codes 0 and 1, 6 for
// code 2 and 4 for codes 3 and 4. An unknown code consumes none. x and y carry the last end point
// as the next curve's start.
operatorIndex++;}
if(closeAtEnd)
{PublishFunction();}}internal void BuildGroup(GraphicPath path,bool closeAtEnd,ImageHelper helper)
{double x=0.0;double y=0.0;double c1x;double c1y;double c2x;double c2y;double endX;double endY;int pointIndex=path.PointsStart;int operatorIndex=path.OperatorsStart;while(operatorIndex<path.OperatorsStart+path.OperatorsCount)
{switch(path.Operators[operatorIndex])
{case 0:x=path.Points[pointIndex++];y=path.Points[pointIndex++];RegisterPlugin(x,y);break;case 1:x=path.Points[pointIndex++];y=path.Points[pointIndex++];ConnectContext(x,y);break;case 2:c1x=path.Points[pointIndex++];c1y=path.Points[pointIndex++];c2x=path.Points[pointIndex++];c2y=path.Points[pointIndex++];endX=path.Points[pointIndex++];endY=path.Points[pointIndex++];ToolbarContext curve=new ToolbarContext(x,y,c1x,c1y,c2x,c2y,endX,endY,flatness,helper);AddCurve(curve,0,true);x=endX;y=endY;break;case 3:c2x=path.Points[pointIndex++];c2y=path.Points[pointIndex++];endX=path.Points[pointIndex++];endY=path.Points[pointIndex++];ToolbarContext curve2=new ToolbarContext(x,y,x,y,c2x,c2y,endX,endY,flatness,helper);AddCurve(curve2,0,true);x=endX;y=endY;break;case 4:c1x=path.Points[pointIndex++];c1y=path.Points[pointIndex++];endX=path.Points[pointIndex++];endY=path.Points[pointIndex++];ToolbarContext curve3=new ToolbarContext(x,y,c1x,c1y,endX,endY,endX,endY,flatness,helper);AddCurve(curve3,0,true);x=endX;y=endY;break;case 5:PublishFunction();break;}
// Same walk as BatchBuildFunction, but the coordinates are used as stored, with no matrix
// transform.
operatorIndex++;}
if(closeAtEnd)
{PublishFunction();}}}}

/*
 * Wraps a source TemplateInfo and, one segment at a time, copies its points into a RegistryTable,
 * calls DeployDirectory(0) on it, then returns the table's points one per AllocateAssistant call.
 * FreeQueue must set source and table before any read. OrderOutline repositions the source and
 * goes back to ReadFirst.
 */
namespace SeldaZo{internal class ComponentInfo:TemplateInfo{private TemplateInfo source;private RegistryTable flattener;private ReadState state=ReadState.ReadFirst;private int lastCommand;private double startX;private double startY;private enum ReadState{ReadFirst,ReadSegment,ReadOutput}
internal ComponentInfo()
{}internal void FreeQueue(TemplateInfo source,RegistryTable flattener)
{this.source=source;this.flattener=flattener;}internal override void OrderOutline(int index)
{source.OrderOutline(index);state=ReadState.ReadFirst;}internal override int AllocateAssistant(ref double x,ref double y)
{int command=0;bool done=false;while(!done)
{switch(state){case ReadState.ReadFirst:lastCommand=source.AllocateAssistant(ref startX,ref startY);state=ReadState.ReadSegment;break;case ReadState.ReadSegment:if(ServerInvoker.DisableStore(lastCommand))
{return 0;}
// The segment opens with the saved start point as command 1. Reading stops at a command passing
// InsertServer, which is kept as the next segment's start rather than added.
flattener.ClearPath();flattener.QuoteVector(startX,startY,1);bool segmentEnded=false;while(true)
{command=source.AllocateAssistant(ref x,ref y);if(ServerInvoker.FreeQueue(command))
{lastCommand=command;if(ServerInvoker.InsertServer(command))
{startX=x;startY=y;segmentEnded=true;break;}
flattener.QuoteVector(x,y,command);}
else
{if(ServerInvoker.DisableStore(command))
{lastCommand=0;segmentEnded=true;break;}
if(ServerInvoker.ConnectContext(command))
{break;}}}
// A ConnectContext command leaves the inner loop without being added, so it is appended here as
// the segment's final point.
if(!segmentEnded)
{flattener.QuoteVector(x,y,command);}
flattener.DeployDirectory(0);state=ReadState.ReadOutput;break;case ReadState.ReadOutput:command=flattener.ExtractToolbar(ref x,ref y);if(ServerInvoker.DisableStore(command))
{state=ReadState.ReadSegment;}
else
{done=true;}
break;}}
return command;}}}

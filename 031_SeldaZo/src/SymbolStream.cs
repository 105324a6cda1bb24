/*
 * Hands out reusable DiskDesigner nodes chained through timerCount after a head node. FreeBuilder
 * rewinds, so later calls overwrite nodes already returned. LoadDisk starts a fresh chain.
 */
namespace SeldaZo{internal class SymbolStream{private DiskDesigner head;private DiskDesigner current;internal SymbolStream()
{LoadDisk();}internal DiskDesigner QuoteTeltanex(double x,double y,int command)
{DiskDesigner node=current.timerCount;if(node==null)
{node=new DiskDesigner(x,y,command);current.timerCount=node;}
else
{node.firstCancel=x;node.logLength=y;node.activeColor=command;}
current=current.timerCount;return node;}internal void FreeBuilder()
{current=head;}internal void LoadDisk()
{head=(current=new DiskDesigner(0.0,0.0,0));}}}

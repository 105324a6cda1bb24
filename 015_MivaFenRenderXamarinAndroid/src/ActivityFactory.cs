/*
 * Hands out PluginInvoker nodes from a reusable linked chain. tail is the fixed head, and sentinel
 * is a cursor that EnablePartition advances by one node per call. DetachCondition rewinds the
 * cursor so later calls overwrite earlier nodes instead of allocating.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class ActivityFactory
	{
		PluginInvoker tail;	
		PluginInvoker sentinel;	
		
		internal ActivityFactory()
		{
			BuildCommand();
		}
		internal PluginInvoker EnablePartition(int timerPosition, int parentContainer, int uriCount, int pathToken)
		{
			PluginInvoker parent=sentinel.variableCollection;
			
			if(parent==null)
			{
				parent = new PluginInvoker(timerPosition, parentContainer, uriCount, pathToken);
				sentinel.variableCollection=parent;
			}
			else
			{
				parent.timerPosition=timerPosition;
				parent.parentContainer=parentContainer;
				parent.uriCount=uriCount;
				parent.pathToken=pathToken;
				// A reused node drops its old messagePosition and nodePosition links.
				parent.messagePosition=null;
				parent.nodePosition=null;
			}
			sentinel = sentinel.variableCollection;//appending
			return parent;
		}
		
		internal void DetachCondition()
		{
			sentinel = tail;
			
		}
		internal void BuildCommand()
		{
			tail = sentinel = new PluginInvoker(32767,32767,0,0);
		}		
	}
}

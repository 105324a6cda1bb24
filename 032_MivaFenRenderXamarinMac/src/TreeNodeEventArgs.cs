/*
 * Same reuse scheme as SymbolProvider over ServerLoader nodes, linked through reasonLength with
 * the command in reasonMap: DisconnectDomain reuses or appends the next node, EnablePackage
 * rewinds to the head and SearchProject starts a fresh chain.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	class TreeNodeEventArgs
	{
		ServerLoader firstNode;
		ServerLoader currentNode;
		internal TreeNodeEventArgs()
        {
            SearchProject();
		}
		internal ServerLoader DisconnectDomain(double x, double y, int command)
		{
			ServerLoader node = this.currentNode.reasonLength;
			if (node == null)
			{
				node = new ServerLoader(x, y, command);
				this.currentNode.reasonLength = node;
			}
			else
			{
				node.valuesInitialized = x;
				node.windowEnabled = y;
				node.reasonMap = command;
			}

			this.currentNode = this.currentNode.reasonLength;
			return node;
		}
		internal void EnablePackage()
        {
            currentNode = firstNode;
		}
		internal void SearchProject()
        {
            firstNode = currentNode = new ServerLoader(0, 0, 0);
		}
	}
}

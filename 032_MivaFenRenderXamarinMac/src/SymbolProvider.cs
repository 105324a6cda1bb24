/*
 * Pool of NetworkScope nodes chained through lineSet behind an empty head: DisconnectDomain hands
 * out the node after the current one, creating it only when the chain ends, and EnablePackage
 * rewinds so later calls overwrite earlier nodes instead of allocating.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	class SymbolProvider
	{
        private NetworkScope firstNode;
        private NetworkScope currentNode;

        internal SymbolProvider()
        {
            this.SearchProject();
        }

		internal NetworkScope DisconnectDomain(double x, double y, int command)
		{
			 NetworkScope node;
            node = this.currentNode.lineSet;

            if (node == null)
            {
                node = new NetworkScope(x, y, command);
                this.currentNode.lineSet = node;
            }
            else
            {
                node.valuesInitialized = x;
                node.windowEnabled = y;
                node.keywords = command;
            }

            this.currentNode = this.currentNode.lineSet;
            return node;
		}

		/// <summary>
		/// A node returned before the rewind is the same object a later call overwrites.
		/// </summary>
		internal void EnablePackage()
        {
            this.currentNode = this.firstNode;
        }

		internal void SearchProject()
        {
            this.firstNode = this.currentNode = new NetworkScope(0, 0, 0);
        }
	}
}

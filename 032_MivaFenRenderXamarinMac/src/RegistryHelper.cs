/*
 * Pools NetworkTable vertices in a singly linked chain behind a sentinel node at (0, 0) with
 * command 0. SplitAddin reuses the node after current when there is one, rewriting its fields, or
 * links a new one. DisposeAssistant rewinds so earlier vertices get overwritten, and ToggleServer
 * drops the whole chain.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class RegistryHelper
	{
		private NetworkTable first;
		private NetworkTable current;

		internal RegistryHelper()
		{
			ToggleServer();
		}

		internal NetworkTable SplitAddin(double x, double y, int command)
		{
			NetworkTable vertex = this.current.outputHeader;
			if(vertex == null)
			{
				vertex = new NetworkTable(x, y, command);
				this.current.outputHeader = vertex;
			}
			else
			{
				vertex.reasonPosition = x;
				vertex.messageToken = y;
				vertex.fontHeader = command;
			}
			this.current = this.current.outputHeader;
			return vertex;
		}

		internal void DisposeAssistant()
		{
			this.current = this.first;
		}

		internal void ToggleServer()
		{
			this.first = (this.current = new NetworkTable(0.0, 0.0, 0));
		}
	}

	internal class NetworkTable
	{
		/// <summary>
		/// fontHeader is the command, reasonPosition and messageToken are x and y, and outputHeader
		/// is the next node in the pool.
		/// </summary>
		internal int fontHeader;
		internal double reasonPosition;
		internal double messageToken;
		internal NetworkTable outputHeader;

		internal NetworkTable(double x, double y, int command)
		{
			this.fontHeader = command;
			this.reasonPosition = x;
			this.messageToken = y;
		}
	}
}

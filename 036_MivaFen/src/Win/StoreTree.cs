/*
 * Pairs a TreeNodeInvoker created with the tree and a serializer that is set later.
 * DisconnectComponent stores the serializer, then passes the font to the invoker.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class StoreTree
	{
		private ConnectionSerializer serializer;

		private TreeNodeInvoker nodeInvoker;

		internal StoreTree()
		{
			nodeInvoker = new TreeNodeInvoker();
		}

		/// <summary>
		/// Null until DisconnectComponent has run.
		/// </summary>
		internal ConnectionSerializer AttachFile
		{
			get
			{
				return serializer;
			}
		}

		internal TreeNodeInvoker ReduceNetwork
		{
			get
			{
				return nodeInvoker;
			}
		}

		internal bool DisconnectComponent(OtfFont font, ConnectionSerializer fontSerializer)
		{
			this.serializer = fontSerializer;
			this.nodeInvoker.NavigateActivity(font, null, 0u);
			return true;
		}
	}
}

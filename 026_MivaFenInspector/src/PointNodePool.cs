namespace MivaFen.Inspector
{
	/// <summary>
	/// Same pooling scheme as ActionStream, applied to PointNode nodes; Reset rewinds it
	/// so the same nodes are overwritten.
	/// </summary>
	internal class PointNodePool
	{
		private PointNode head;

		private PointNode current;

		internal PointNodePool()
		{
			Initialize();
		}

		internal PointNode Acquire(double x, double y, int flags)
		{
			PointNode node = current.next;
			if (node == null)
			{
				node = new PointNode(x, y, flags);
				current.next = node;
			}
			else
			{
				node.x1 = x;
				node.y1 = y;
				node.operatorFlag = flags;
			}
			current = current.next;
			return node;
		}

		internal void Reset()
		{
			current = head;
		}

		internal void Initialize()
		{
			head = current = new PointNode(PaneManagerContextEditor.AttachDrive(52973), PaneManagerContextEditor.AttachDrive(52981), PaneManagerContextEditor.SaveLine(52989));
		}
	}
}

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Same reuse scheme as DeploymentResolver, applied to PointNode. The head node from
    /// initialize is never handed out.
    /// </summary>
    internal class PointNodePool
    {
		private PointNode _head;
		private PointNode _tail;

		internal PointNodePool()
		{
			initialize();
		}

		internal PointNode Acquire(double lastx,
										  double lasty,
										  int operatorFlag)
		{
			PointNode result = this._tail.next;
			if (result == null)
			{
				result =
				  new PointNode(lastx,
																  lasty, operatorFlag);
				this._tail.next = result;
			}
			else
			{
				result.x1 = lastx;
				result.y1 = lasty;
				result.operatorFlag = operatorFlag;
			}

			this._tail = this._tail.next;

			return result;
		}

		internal void Reset()
		{
			this._tail = this._head;
		}

		internal void initialize()
		{
			_head =
			  _tail =
				new PointNode(0, 0, 0);
		}
	}
}

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Same reuse scheme as DeploymentResolver, applied to FileStream. The head node from
    /// initialize is never handed out.
    /// </summary>
    internal class PointNodePool
    {
		private FileStream _head;
		private FileStream _tail;

		internal PointNodePool()
		{
			initialize();
		}

		internal FileStream Acquire(double lastx,
										  double lasty,
										  int operatorFlag)
		{
			FileStream result = this._tail.nextPath;
			if (result == null)
			{
				result =
				  new FileStream(lastx,
																  lasty, operatorFlag);
				this._tail.nextPath = result;
			}
			else
			{
				result.x1 = lastx;
				result.y1 = lasty;
				result.operatorFlag = operatorFlag;
			}

			this._tail = this._tail.nextPath;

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
				new FileStream(0, 0, 0);
		}
	}
}

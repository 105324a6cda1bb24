namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Same reuse scheme as DeploymentResolver, applied to QueueHelper. The head node from
    /// initialize is never handed out.
    /// </summary>
    internal class ToolbarInfo
    {
		private QueueHelper _init;
		private QueueHelper _itailn;

		internal ToolbarInfo()
		{
			initialize();
		}

		internal QueueHelper UpdateImage(double lastx,
										  double lasty,
										  int radingHlvSegment)
		{
			QueueHelper result = this._itailn.hlvNext;
			if (result == null)
			{
				result =
				  new QueueHelper(lastx,
																  lasty, radingHlvSegment);
				this._itailn.hlvNext = result;
			}
			else
			{
				result.lastItem = lastx;
				result.sourceWidthItem = lasty;
				result.hlvSegment = radingHlvSegment;
			}

			this._itailn = this._itailn.hlvNext;

			return result;
		}

		internal void gisReplace()
		{
			this._itailn = this._init;
		}

		internal void initialize()
		{
			_init =
			  _itailn =
				new QueueHelper(0, 0, 0);
		}
	}
}

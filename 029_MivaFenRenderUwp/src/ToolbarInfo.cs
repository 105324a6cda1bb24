namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Same reuse scheme as DeploymentResolver, applied to FileStream. The head node from
    /// initialize is never handed out.
    /// </summary>
    internal class ToolbarInfo
    {
		private FileStream _init;
		private FileStream _itailn;

		internal ToolbarInfo()
		{
			initialize();
		}

		internal FileStream UpdateImage(double lastx,
										  double lasty,
										  int radingHlvSegment)
		{
			FileStream result = this._itailn.nextPath;
			if (result == null)
			{
				result =
				  new FileStream(lastx,
																  lasty, radingHlvSegment);
				this._itailn.nextPath = result;
			}
			else
			{
				result.x1 = lastx;
				result.y1 = lasty;
				result.operatorFlag = radingHlvSegment;
			}

			this._itailn = this._itailn.nextPath;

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
				new FileStream(0, 0, 0);
		}
	}
}

/*
 * Hands out RegistryTable nodes from a linked chain behind a sentinel head that is never returned.
 * UpdateImage reuses the node after the tail or links a new one, and gisReplace rewinds the tail
 * so the nodes are overwritten in order.
 */
namespace MivaFen.Render.Uwp
{
    internal class DeploymentResolver
    {
		private RegistryTable _init;
		private RegistryTable _itailn;

		internal DeploymentResolver()
		{
			initialize();
		}

		internal RegistryTable UpdateImage(double lastx,
										  double lasty,
										  int radingHlvSegment)
		{
			RegistryTable result = this._itailn.hlvNext;
			if (result == null)
			{
				result =
				  new RegistryTable(lastx,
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

		/// <summary>
		/// Nodes returned earlier are overwritten by later UpdateImage calls after this rewind.
		/// </summary>
		internal void gisReplace()
		{
			this._itailn = this._init;
		}

		internal void initialize()
		{
			_init =
			  _itailn =
				new RegistryTable(0, 0, 0);
		}
	}
}

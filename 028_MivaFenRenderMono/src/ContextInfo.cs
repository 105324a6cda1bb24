/*
 * Stores a float point with an integer flag that defaults to zero; both constructors are private.
 */
namespace MivaFen.Render.Mono
{
	internal class ContextInfo
	{
		#region fields

		internal float x;
		internal float y;
		internal int flag;

		#endregion fields

		private ContextInfo()
		{

		}

		private ContextInfo(float x, float y, int flag = 0)
		{
			this.x = x;
			this.y = y;
			this.flag = flag;
		}
	}
}

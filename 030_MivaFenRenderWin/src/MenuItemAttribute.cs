/*
 * Base type whose virtual members do nothing: OpenRegistry returns 0 and leaves both ref arguments
 * unchanged.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Win 
{
	internal class MenuItemAttribute
	{
		public MenuItemAttribute()
		{
		}

		internal virtual int OpenRegistry(ref double lastFont, ref double lastPath)
		{
			return 0;
		}

		internal virtual void BatchBuildDatabase(int lastFont)
		{
		}
	}
}

/*
 * Returns false when the OutlineInvoker taken from source.RegisterTreeNode has ToggleServer false;
 * otherwise it runs JoinContext with font and args on the invoker's BatchBuildTreeNode handler, or
 * on one from PackageContext.ExitOptions, returning false if neither exists.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class ToolboxList : ConnectionInfo
	{
		public ToolboxList()
		{
		}

		public bool ViewProject( DatabaseAttribute source, OtfFont font, ComponentEventArgs args )
		{
			var regHandler = ( OutlineInvoker )source.RegisterTreeNode;
			if ( !regHandler.ToggleServer )
			{
				return false;
			}

			bool lookForHandler = true;
			PackageContext messageHandler = null;
			while ( lookForHandler )
			{
				lookForHandler = false;
				messageHandler = regHandler.BatchBuildTreeNode;
				if ( messageHandler == null )
				{
					messageHandler = PackageContext.ExitOptions( source, font );
					if ( messageHandler == null )
					{
						return false;
					}
				}
			}
			messageHandler.JoinContext( font, args );
			return true;
		}
	}
}

/*
 * Decides whether a font step applies to a control: the control's StreamResolver must have
 * DisconnectMemory set, and it supplies settings or a lookup finds them before OrderEditor runs.
 */
namespace MivaFen.Win
{
	internal class ConditionEditor : ConnectionSettings
	{
		public bool RegisterClient(ControlType lastFont, MivaFen.Graphics.Fonts.Otf.OtfFont lastPath, ConfigCollection wrapperCount)
		{
			StreamResolver context = (StreamResolver)lastFont.ListComponent;

			if (!context.DisconnectMemory)
			{
				return false;
			}

			bool flag = true;
			AspectOptions settings = null;

			while (flag)
			{
				flag = false;
				settings = context.GenerateToolbar;

				if (settings == null)
				{
					// With no settings on the resolver, a lookup by control and font is tried, and
					// returns false if that also fails.
					settings = AspectOptions.FindComponent(lastFont, lastPath);

					if (settings == null)
					{
						return false;
					}
				}
			}

			settings.OrderEditor(lastPath, wrapperCount);
			return true;
		}
	}
}

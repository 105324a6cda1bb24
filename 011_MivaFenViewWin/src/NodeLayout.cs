/*
 * Wraps a PdfVisualFieldWidget in ConfigInfo; InitElements returns 0xFF while unlocked and 0 once
 * locked.
 */
namespace MivaFen.View.Win
{
	internal class NodeLayout : ConfigInfo
	{
		internal NodeLayout(Forms.PdfVisualFieldWidget visualFieldWidget, PluginConfigCollection configurations) : base(visualFieldWidget, configurations)
		{
		}

		protected override int InitElements()
		{
			if (!_control.Annotation.Locked)
			{
				return 0xFF;
			}

			return 0;
		}
	}
}

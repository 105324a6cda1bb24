/*
 * Wraps a PdfVisualRubberStampAnnotation in ConfigInfo. InitElements gives 0 when locked, whatever
 * InsertClient says; unlocked, it gives 0xAA if InsertClient is set, else 0xFF.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class GroupOptions : ConfigInfo
	{
		internal GroupOptions(PdfVisualRubberStampAnnotation visualFreeTextAnnotation, PluginConfigCollection configurations) :
			base(visualFreeTextAnnotation, configurations)
		{

		}

		protected override int InitElements()
		{
			int result = 0xFF;

			if (_control.InsertClient)
			{
				result = 0xAA;
			}

			if (!_control.Annotation.Locked)
			{
				return result;
			}

			return 0;
		}
	}
}

/*
 * Read-only bundle of a ToolboxInfo, a font and a FormScope, plus the converter read from the
 * form's CloseDialog when the object is built.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class DatabaseResolver
	{
		private ToolboxInfo activeOptions;
		private OtfFont parentFilter;
		private FormScope messageCount;
		private AssemblyConverter cancelID;

		internal DatabaseResolver( ToolboxInfo updateOptions, OtfFont addOptions, FormScope createOptions )
		{
			this.activeOptions = updateOptions;
			this.parentFilter = addOptions;
			this.messageCount = createOptions;
			// This value is read once here, so a later change to the form's
			// CloseDialog.parentFilter is not seen through CheckVector.
			this.cancelID = createOptions.CloseDialog.parentFilter;
		}

		internal ToolboxInfo CheckNode
		{
			get
			{
				return this.activeOptions;
			}
		}

		internal OtfFont OrderMenuItem
		{
			get
			{
				return this.parentFilter;
			}
		}

		internal FormScope BuildAspect
		{
			get
			{
				return this.messageCount;
			}
		}

		internal AssemblyConverter CheckVector
		{
			get
			{
				return this.cancelID;
			}
		}

	}
}

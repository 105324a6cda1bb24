/*
 * Read-only holder for a font, an int array, two ints and a flag, all fixed at construction and
 * exposed through getters. The array getter hands back the same array instance that was passed in,
 * so callers can change its elements.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class AssemblySettings
	{
		private OtfFont activeOptions;
		private int[] parentFilter;
		private int messageCount;
		private int cancelID;
		private bool versionPosition;

		internal AssemblySettings( OtfFont updateOptions, int[] addOptions, int createOptions, int deleteOptions, bool changeOptions )
		{
			this.activeOptions = updateOptions;
			this.parentFilter = addOptions;
			this.messageCount = createOptions;
			this.cancelID = deleteOptions;
			this.versionPosition = changeOptions;
		}

		internal OtfFont OrderMenuItem
		{
			get
			{
				return this.activeOptions;
			}
		}

		internal int[] BuildAspect
		{
			get
			{
				return this.parentFilter;
			}
		}

		internal int CheckVector
		{
			get
			{
				return this.messageCount;
			}
		}

		internal int NavigateGroup
		{
			get
			{
				return this.cancelID;
			}
		}

		internal bool FindPane
		{
			get
			{
				return this.versionPosition;
			}
		}
	}
}

/*
 * Builds the three-slot form of AssistantHelper. Its factory passes all six arguments to the base
 * constructor, which fills both three-element arrays, and RemoveStream reports 1 for this form.
 */
namespace MivaFen.Xamarin.Android
{
	internal class AspectResolver : AssistantHelper
	{
		#region Constructors and Destructors

		protected internal AspectResolver(MenuEventArgs versionCache, MenuEventArgs rootContainer,
			MenuEventArgs containerCache, StreamStream cancelEnabled, StreamStream outputList, StreamStream activeCancel)
			: base(versionCache, rootContainer, containerCache, cancelEnabled, outputList, activeCancel)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns 1, where ProjectTable returns 0, so the value tells the six-argument form apart
		/// from the single-argument one.
		/// </summary>
		internal override int RemoveStream { get { return 1; } }

		#endregion

		#region Methods

		internal static AssistantHelper SplitTextFile(MenuEventArgs versionCache, MenuEventArgs rootContainer,
			MenuEventArgs containerCache, StreamStream cancelEnabled, StreamStream outputList, StreamStream activeCancel)
		{
			return new AspectResolver(versionCache, rootContainer, containerCache, cancelEnabled, outputList, activeCancel);
		}

		#endregion
	}
}

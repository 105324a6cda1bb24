/*
 * Builds the single-slot form of AssistantHelper, reached only through its static factory. It
 * stores one MenuEventArgs, leaves reasonHeader null, and reports RemoveStream as 0.
 */
namespace MivaFen.Xamarin.Android
{
	internal class ProjectTable : AssistantHelper
	{
		#region Constructors and Destructors

		private ProjectTable(MenuEventArgs versionCache)
			: base(versionCache)
		{
		}

		#endregion

		#region Properties

		internal override int RemoveStream { get { return 0; } }

		#endregion

		#region Methods

		internal static AssistantHelper SplitTextFile(MenuEventArgs versionCache)
		{
			return new ProjectTable(versionCache);
		}

		#endregion
	}
}

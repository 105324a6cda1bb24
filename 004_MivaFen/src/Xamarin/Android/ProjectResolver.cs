/*
 * Gives one part of a partial class a public parameterless constructor that does nothing.
 */
using MivaFen;

namespace MivaFen.Xamarin.Android
{
	internal partial class ProjectResolver
	{
		public ProjectResolver()
		{
		}
	}
}

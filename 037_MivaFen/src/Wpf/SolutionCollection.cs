/*
 * Empty subclass of AddinService that adds only a public parameterless constructor.
 */
namespace MivaFen.Wpf
{
	internal class SolutionCollection : AddinService
	{
		public SolutionCollection()
		{
		}
	}
}

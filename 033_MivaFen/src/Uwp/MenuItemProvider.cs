/*
 * Adds no members to SolutionLoader; DomainInvoker, OptionsLayout and OptionsManager derive from
 * it.
 */
namespace MivaFen.Uwp
{
	class MenuItemProvider : SolutionLoader
	{
		public MenuItemProvider()
		{
		}
	}
}

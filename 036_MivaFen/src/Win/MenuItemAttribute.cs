/*
 * Supplies two shared instances of this AssistantSettings subclass, one built with false and one
 * with true. They are created once at class initialization and exposed through read-only static
 * properties.
 */
namespace MivaFen.Win
{
	internal class MenuItemAttribute: AssistantSettings
	{
		internal MenuItemAttribute(bool flag): base(flag)
		{

		}

		private static MenuItemAttribute deleteMenu=new MenuItemAttribute(false);
		private static MenuItemAttribute generatePackage=new MenuItemAttribute(true);

		internal static MenuItemAttribute DeleteMenu
		{
			get
			{
				return deleteMenu;
			}
		}

		internal static MenuItemAttribute GeneratePackage
		{
			get
			{
				return generatePackage;
			}
		}
	}
}

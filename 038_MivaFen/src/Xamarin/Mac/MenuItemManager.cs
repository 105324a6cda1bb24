/*
 * Tries a class-indexed list of rules at the current glyph. ToggleServer returns false unless
 * subtable.CloseBitmap accepts the glyph. It then builds one BuilderSite from three helper and
 * class-table pairs, classifies the glyph with subtable.DeleteMenu, and fetches that class's rules
 * from DisconnectAddin. A class index at or past that array's length returns false.
 */
using AppKit;

namespace MivaFen.Xamarin.Mac
{
	internal class MenuItemManager : FormToken
	{
		private ServerSerializer subtable;
		internal MenuItemManager(ServerSerializer subtable)
		{
			this.subtable = subtable;
		}
		public override bool ToggleServer(StubSerializer context)
		{
			if (!subtable.CloseBitmap(context.FindVector.ExitDialog().PublishBookmark))
			{
				return false;
			}
			AssistantInfo helper = new AssistantInfo();
			BuilderSite classes = new BuilderSite(helper, subtable.ReplaceDeployment, helper, subtable.DeleteMenu, helper, subtable.DisconnectView);
			int classIndex = subtable.DeleteMenu.ReduceAssembly(context.FindVector.ExitDialog().PublishBookmark);
			if (classIndex >= subtable.DisconnectAddin.Length)
			{
				return false;
			}
			XmlFileHelper[] rules = subtable.DisconnectAddin[classIndex];
			return TestPath(rules, context, classes);
		}
		/// <summary>
		/// Rules are tried in array order, and the first one CleanOptions accepts ends the search;
		/// an empty array returns false.
		/// </summary>
		private bool TestPath(XmlFileHelper[] rules, StubSerializer context, BuilderSite classes)
		{
			for (int index = 0; index < rules.Length; index++)
			{
				if (CleanOptions(context, rules[index].DisposeMenuItem.Length, rules[index].DisposeMenuItem, 0, rules[index].UnregisterDatabase, rules[index].UnregisterDatabase.Length, rules[index].InsertNetwork, rules[index].InsertNetwork.Length, rules[index].ResolveComponent, classes))
				{
					return true;
				}
			}
			return false;
		}
	}
}

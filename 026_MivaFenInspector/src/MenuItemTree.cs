/*
 * Provides the common base for stored items and a factory that rebuilds one from an AddinHelper.
 * The choice of item type depends on integer entries in the helper.
 */
namespace MivaFen.Inspector
{
	public abstract class MenuItemTree
	{
		protected MenuItemTree() { }

		internal virtual AspectStack RebuildAddin { get { return null; } }

		/// <summary>
		/// Reads outputEnabled with a looked-up default. One value builds a DeviceConverter from
		/// the helper cast as WindowType and uses nameLength to pick OptionsSerializer or
		/// EditorLayout. Another value wraps the firstPropStore entry in a PathQueue. Any unmatched
		/// case returns null.
		/// </summary>
		internal static MenuItemTree ReplaceComponent(AddinHelper lineAvailable)
		{
			MenuItemTree disableAssistant = null;

			int itemType = lineAvailable.AttachConnection(SelectionLoader.outputEnabled, PaneManagerContextEditor.SaveLine(1393498));

			if (itemType == PaneManagerContextEditor.SaveLine(1393502))
			{
				DeviceConverter window = new DeviceConverter((lineAvailable) as WindowType);

				int subType = lineAvailable.AttachConnection(SelectionLoader.nameLength, PaneManagerContextEditor.SaveLine(1393510));

				if (subType == PaneManagerContextEditor.SaveLine(1393514))
				{
					// Built with looked-up sizes, then EditConfig swaps in the parsed converter,
					// replacing the constructor's entries.
					OptionsSerializer serializer = new OptionsSerializer(PaneManagerContextEditor.AttachDrive(1393522), PaneManagerContextEditor.AttachDrive(1393530));
					serializer.EditConfig = window;
					disableAssistant = serializer;
				}
				else if (subType == PaneManagerContextEditor.SaveLine(1393518))
				{
					EditorLayout layout = new EditorLayout(PaneManagerContextEditor.AttachDrive(1393538), PaneManagerContextEditor.AttachDrive(1393546));
					layout.EditConfig = window;
					disableAssistant = layout;
				}
			}
			else if (itemType == PaneManagerContextEditor.SaveLine(1393506))
			{
				AddinHelper array = lineAvailable[SelectionLoader.firstPropStore] as AddinHelper;

				if (array != null)
				{
					var trays = AspectCollection.DisableAssistant(array);
					disableAssistant = new PathQueue(trays);
				}
			}

			return disableAssistant;
		}
	}
}

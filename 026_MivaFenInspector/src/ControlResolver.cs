/*
 * Gives typed properties over the entry dictionary inherited from EditorSite. The constructor
 * seeds two entries, one of them holding the ImageProvider's value. Each property reads or writes
 * one SelectionLoader key, converting between ints, strings or StreamSet values and the wrapper
 * objects stored in the dictionary.
 */
namespace MivaFen.Inspector
{
	public class ControlResolver : EditorSite
	{
		ImageProvider iconService;

		public ControlResolver()
			: base()
		{
			this.AttachCommand[SelectionLoader.previousPath] = SelectionLoader.activeVariable;
			iconService = new ImageProvider();
			this.AttachCommand[SelectionLoader.dataHeader] = iconService.NavigateXmlFile;
		}
		
		public int ClearResource
		{
			get { return AttachCommand.AttachConnection(SelectionLoader.nextWrapper, PaneManagerContextEditor.SaveLine(1074939)); }
			// A value that is not above the SaveLine threshold stores null, and the getter then
			// returns the default passed to AttachConnection.
			set { AttachCommand[SelectionLoader.nextWrapper] = value > PaneManagerContextEditor.SaveLine(1074943) ? new Component(value) : null; }
		}

		public int ResolveImage
		{
			get { return AttachCommand.AttachConnection(SelectionLoader.managerEnabled, PaneManagerContextEditor.SaveLine(1074947)); }
			set { AttachCommand[SelectionLoader.managerEnabled] = value > PaneManagerContextEditor.SaveLine(1074951) ? new Component(value) : null; }
		}

		public ImageProvider SelectIcon
		{
			get { return iconService; }
		}

		public StreamSet SaveDevice
		{
			get { return VectorAttribute.ExitAssistant<StreamSet>(AttachCommand.CleanPackage(SelectionLoader.sessionEnabled, ""), (StreamSet)PaneManagerContextEditor.SaveLine(1074955)); }
			// The value is stored as a DriveLoader holding the NavigateXmlFile(1671) prefix plus
			// the value's text, the same prefix StreamService.CopyMethod uses.
			set { AttachCommand[SelectionLoader.sessionEnabled] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString()); }
		}

		public string ExtractStub
		{
			get { return AttachCommand.CleanPackage(SelectionLoader.categorySet, ""); }
			// Only null clears the entry; an empty string is stored.
			set { AttachCommand[SelectionLoader.categorySet] = value == null ? null : new BuilderResolver(value); }
		}
	}
}

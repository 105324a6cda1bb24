/*
 * Carries the data ConsoleMenu.SwitchScene needs to replace a code: a coverage table in
 * AssignmentorStyle, a Format that chooses the rule, a delta in AddPanel for format 1, and a
 * TabGroup array indexed by coverage position for format 2. The constructor sets nothing, so every
 * field starts at its default until a setter assigns it.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts;

namespace MivaFen.Xamarin.Android
{
	class CollectionMenu
	{
		#region Fields

		private OffsetTable assignmentorStyle;
		private DocumentManager attrWrapper;
		private int format;
		private ushort addPanel;
		private ushort[] tabGroup;
		#endregion

		#region Constructors

		internal CollectionMenu()
		{
		}
		#endregion

		#region Properties

		internal OffsetTable AssignmentorStyle
		{
			get
			{
				return this.assignmentorStyle;
			}
			set
			{
				this.assignmentorStyle = value;
			}
		}

		internal DocumentManager Tag
		{
			get
			{
				return this.attrWrapper;
			}
			set
			{
				this.attrWrapper = value;
			}
		}

		internal int Format
		{
			get
			{
				return this.format;
			}
			set
			{
				this.format = value;
			}
		}

		internal ushort AddPanel
		{
			get
			{
				return this.addPanel;
			}
			set
			{
				this.addPanel = value;
			}
		}

		internal ushort[] TabGroup
		{
			get
			{
				return this.tabGroup;
			}
			set
			{
				this.tabGroup = value;
			}
		}
		#endregion
	}
}

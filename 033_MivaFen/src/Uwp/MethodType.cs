/*
 * A plain holder for a TreeNodeLayout, an EditorList, an unsigned integer, a double and an
 * integer, each read and written through a property over its own field with no checks, so unset
 * fields keep their default null or zero.
 */
namespace MivaFen.Uwp
{
	internal class MethodType
	{
		internal TreeNodeLayout ExitAssembly
		{
			get { return this.nodeLayout; }
			set { this.nodeLayout = value; }
		}

		private TreeNodeLayout nodeLayout;

		internal EditorList PublishFile
		{
			get { return this.editorList; }
			set { this.editorList = value; }
		}

		private EditorList editorList;

		internal uint ShowCommand
		{
			get { return this.unsignedValue; }
			set { this.unsignedValue = value; }
		}

		private uint unsignedValue;

		internal double PrintActivity
		{
			get { return this.doubleValue; }
			set { this.doubleValue = value; }
		}

		private double doubleValue;

		internal int ViewSelection
		{
			get { return this.intValue; }
			set { this.intValue = value; }
		}

		private int intValue;
	}
}

/*
 * Mutable record of an int, a BookmarkSet and a flag. StoreDictionary creates these and keeps them
 * on its stack, and the flag stays false unless a caller sets it.
 */
namespace MivaFen.Wpf
{
	internal class ControlList
	{
		public ControlList()
		{
		}

		internal int SortImage
		{
			get
			{
				return this.generator;
			}
			set
			{
				this.generator = value;
			}
		}

		internal BookmarkSet FindVector
		{
			get
			{
				return this.currentManager;
			}
			set
			{
				this.currentManager = value;
			}
		}

		internal bool OpenAssistant
		{
			get
			{
				return this.parentAddress;
			}
			set
			{
				this.parentAddress = value;
			}
		}

		private int generator;

		private BookmarkSet currentManager;

		private bool parentAddress;
	}
}

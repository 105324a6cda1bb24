/*
 * Singly linked list node used by DialogProvider. SortImage is the next link, FindVector is the
 * sort key and first item index, and OpenAssistant is the last item index. The constructor takes
 * the key first.
 */
namespace MivaFen.Wpf
{
	internal class PageType
	{
		internal PageType(int generator, int currentManager)
		{
			this.currentManager = generator;
			this.parentAddress = currentManager;
		}

		internal PageType SortImage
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

		internal int FindVector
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

		internal int OpenAssistant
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

		private PageType generator;

		private int currentManager;

		private int parentAddress;
	}
}

/*
 * Mutable holder for a SelectionCollection array, two ints and two DomainResolver values. With no
 * constructor, each starts as null or 0 until a caller sets it.
 */
namespace MivaFen.Uwp
{
	internal class PathEventArgs
	{
		private SelectionCollection[] nameMap;

		private int currentHandler;

		private int containerInstance;

		private DomainResolver pathMap;

		private DomainResolver handlerList;

		/// <summary>
		/// The array is stored by reference, so a change made through it is seen by every holder.
		/// </summary>
		internal SelectionCollection[] JoinComponent
		{
			get
			{
				return this.nameMap;
			}
			set
			{
				this.nameMap = value;
			}
		}

		internal int RebuildResource
		{
			get
			{
				return this.currentHandler;
			}
			set
			{
				this.currentHandler = value;
			}
		}

		internal int ReplaceAspect
		{
			get
			{
				return this.containerInstance;
			}
			set
			{
				this.containerInstance = value;
			}
		}

		internal DomainResolver LoadRegistry
		{
			get
			{
				return this.pathMap;
			}
			set
			{
				this.pathMap = value;
			}
		}

		internal DomainResolver EditContext
		{
			get
			{
				return this.handlerList;
			}
			set
			{
				this.handlerList = value;
			}
		}
	}
}

/*
 * Keeps a reusable singly linked list of GroupAttribute nodes behind a fixed head sentinel, so
 * nodes are refilled instead of reallocated.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal  class PackageDictionary
	{
		#region Fields

		GroupAttribute head;
		GroupAttribute tail;

		#endregion // Fields


		#region Constructors and Destructor

		internal PackageDictionary ()
		{
			DisableProcess ();
		}

		#endregion // Constructors and Destructor


		#region Methods

		/// <summary>
		/// Reuses the node after tail if one exists, overwriting its fields; otherwise it allocates
		/// and links a new node.
		/// </summary>
		internal GroupAttribute RemoveMethod (double x, double y, int kind)
		{
			GroupAttribute item = tail.variableInitialized;
			if (item == null) {
				item = new GroupAttribute (x, y, kind);
				tail.variableInitialized = item;
			} else {
				item.windowID = x;
				item.messageLength = y;
				item.idInstance = kind;
			}
			tail = tail.variableInitialized;
			return item;
		}

		/// <summary>
		/// Rewinds without freeing, so later appends recycle the existing chain.
		/// </summary>
		internal void ReduceResource ()
		{
			tail = head;
		}

		internal void DisableProcess ()
		{
			head = tail = new GroupAttribute (0d, 0d, 0);
		}

		#endregion // Methods
	}
}

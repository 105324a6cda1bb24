/*
 * Keeps a DialogInfo array, a position into it and a flag that ConnectServer sets. The copy
 * constructor shares the other instance's array and flag and derives its own position.
 */
namespace MivaFen.Xamarin.Android
{
	class PageDictionary
	{
		#region Private Fields
		DialogInfo[] currentHandler;

		int versionCache;

		bool activeTimer;
		#endregion //Private Fields

		#region Constructors and Destructors
		internal PageDictionary(DialogInfo[] versionCache)
		{
			this.versionCache = 0;
			currentHandler = versionCache;
			
			activeTimer = false;
		}
		
		internal PageDictionary(PageDictionary versionCache)
		{
			currentHandler = versionCache.currentHandler;
			activeTimer = versionCache.activeTimer;
			
			// Both values come from the same shared array: the entry at this instance's position,
			// which is 0 here, and the entry at the other's position.
			int ownValue = currentHandler[this.versionCache].JoinImage;
			int otherValue = versionCache.currentHandler[versionCache.versionCache].JoinImage;
			
			// The position moves by the difference, so an own value of 5 and an other value of 9
			// give a position of 4.
			if(ownValue < otherValue)
			{
				this.versionCache += otherValue - ownValue;
			}
			else if(ownValue > otherValue)
			{
				this.versionCache -= ownValue - otherValue;
			}
		}
		#endregion //Constructors and Destructors

		#region Internal Properties
		internal DialogInfo ReduceOutline
		{
			get
			{
				return currentHandler[versionCache + 1];
			}
		}
		#endregion //Internal Properties

		#region Internal Methods
		
		internal void ConnectServer()
		{
			activeTimer = true;
		}
		
		internal PageDictionary ChangePage(int versionCache)
		{
			return null;
		}

		internal PageDictionary EditComponent(int versionCache)
		{
			return null;
		}
		
		internal void PrintDockingPane()
		{
			
		}

		
		internal void UpdateQueue()
		{
			
		}
		#endregion //Internal Methods

		#region Overriden Methods
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion //Overriden Methods
	}
}

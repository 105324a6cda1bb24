/*
 * Holds a Partition, a WindowHelper kind and a string value, and in the constructor translates the
 * kind into a matching CommandCollection value. Callers then read the original kind and its mapped
 * counterpart through the two read-only properties. The mapping is fixed at construction, so only
 * the internal activeLock and firstColor fields can change afterwards.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class BookmarkLayout
	{
		WindowHelper tag;
		internal Partition activeLock;
		/// <summary>
		/// Set only by the switch in the constructor, from the kind passed in.
		/// </summary>
		CommandCollection mappedValue;
		internal string firstColor;

		internal BookmarkLayout(Partition partition, WindowHelper kind, string value)
		{
			this.activeLock = partition;
			this.tag = kind;
			switch (kind)
			{
				case WindowHelper.lastNames:
					this.mappedValue = CommandCollection.messageHandle;
					break;
				case WindowHelper.nextCategory:
					this.mappedValue = CommandCollection.wrapperCollection;
					break;
				case WindowHelper.rootSession:
					this.mappedValue = CommandCollection.previousSyncObject;
					break;
				case WindowHelper.childGenerator:
					this.mappedValue = CommandCollection.idInitialized;
					break;
				case WindowHelper.lastPath:
					this.mappedValue = CommandCollection.namesPosition;
					break;
				case WindowHelper.valuesList:
					this.mappedValue = CommandCollection.rootSession;
					break;
				case WindowHelper.logHeader:
					this.mappedValue = CommandCollection.uriToken;
					break;
				case WindowHelper.syncObjectDisposed:
					this.mappedValue = CommandCollection.managerInstance;
					break;
				case WindowHelper.lastHandler:
					this.mappedValue = CommandCollection.timerAvailable;
					break;
				case WindowHelper.firstColor:
					this.mappedValue = CommandCollection.pathCollection;
					break;
				case WindowHelper.pathCache:
					this.mappedValue = CommandCollection.lastLock;
					break;
				case WindowHelper.uriID:
					this.mappedValue = CommandCollection.wrapperID;
					break;
				case WindowHelper.wrapperCollection:
					this.mappedValue = CommandCollection.namesCount;
					break;
				case WindowHelper.nameAvailable:
					this.mappedValue = CommandCollection.categoryLength;
					break;
				case WindowHelper.currentQuery:
					this.mappedValue = CommandCollection.propStoreCollection;
					break;
				case WindowHelper.nextLock:
					this.mappedValue = CommandCollection.dataCount;
					break;
				// Any kind not listed, including a value outside the enum's named members, falls
				// back to pathLength, so the field is always assigned.
				default:
					this.mappedValue = CommandCollection.pathLength;
					break;
			}
			this.firstColor = value;
		}

		/// <summary>
		/// Returns the kind exactly as passed, not the mapped value.
		/// </summary>
		internal WindowHelper SplitStore
		{
			get
			{
				return tag;
			}
		}

		internal CommandCollection ProcessDockingPane
		{
			get
			{
				return this.mappedValue;
			}
		}
	}
}

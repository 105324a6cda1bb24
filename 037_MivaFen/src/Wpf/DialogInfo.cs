/*
 * Pairs a MenuItemEditor and a name with an AddinSettings category, and at construction derives an
 * AspectLayout from that category. The category and the derived value are read-only afterwards,
 * while the editor and the name stay in writable fields.
 */
namespace MivaFen.Wpf
{
	internal class DialogInfo
	{
		private AddinSettings activeName;
		private AspectLayout filterID;
		internal MenuItemEditor keywordsDisposed;
		internal string cancelCollection;

		internal DialogInfo(MenuItemEditor keyword, AddinSettings category, string name)
		{
			keywordsDisposed = keyword;
			activeName = category;

			// Sixteen categories each map to their own AspectLayout. The value is fixed once here
			// and does not follow later changes, so a new mapping needs its own branch in this
			// chain.
			if (category == AddinSettings.filterID)
			{
				filterID = AspectLayout.fontCollection;
			}
			else if (category == AddinSettings.activeVariable)
			{
				filterID = AspectLayout.queryCollection;
			}
			else if (category == AddinSettings.handlerCollection)
			{
				filterID = AspectLayout.caption;
			}
			else if (category == AddinSettings.lockID)
			{
				filterID = AspectLayout.syncObjectID;
			}
			else if (category == AddinSettings.lockCount)
			{
				filterID = AspectLayout.parentId;
			}
			else if (category == AddinSettings.nameSet)
			{
				filterID = AspectLayout.handlerCollection;
			}
			else if (category == AddinSettings.timerSet)
			{
				filterID = AspectLayout.fontToken;
			}
			else if (category == AddinSettings.cancelCollection)
			{
				filterID = AspectLayout.managerHandle;
			}
			else if (category == AddinSettings.address)
			{
				filterID = AspectLayout.urlEnabled;
			}
			else if (category == AddinSettings.valuesHandle)
			{
				filterID = AspectLayout.firstLine;
			}
			else if (category == AddinSettings.queryCollection)
			{
				filterID = AspectLayout.messageToken;
			}
			else if (category == AddinSettings.lockInitialized)
			{
				filterID = AspectLayout.cancelCount;
			}
			else if (category == AddinSettings.currentCategory)
			{
				filterID = AspectLayout.syncObjectMap;
			}
			else if (category == AddinSettings.userDataID)
			{
				filterID = AspectLayout.nextOutput;
			}
			else if (category == AddinSettings.previousPath)
			{
				filterID = AspectLayout.userDataDisposed;
			}
			else if (category == AddinSettings.firstSession)
			{
				filterID = AspectLayout.sessionCount;
			}
			else
			{
				// Any category not named above, including values outside those sixteen, falls back
				// to optionsList.
				filterID = AspectLayout.optionsList;
			}

			cancelCollection = name;
		}

		internal AddinSettings ResolveNode
		{
			get { return this.activeName; }
		}

		/// <summary>
		/// Returns the value chosen from the category in the constructor.
		/// </summary>
		internal AspectLayout ProcessReference
		{
			get { return this.filterID; }
		}
	}
}

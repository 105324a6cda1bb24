/*
 * Builds a per-lookup filter: setters record a flag mask, a class filter, skip flags and an
 * optional PartitionContext predicate. ReduceAssistant and DisconnectDomain classify a
 * ContextSerializer against these settings. OpenXmlFile checks an ImageCollection's entries
 * against an input array using a predicate. ReduceEditor steps the DiskQueue's HideSymbol helper
 * over a sequence, records matched indices and rejects matches whose UncheckTreeNode/ShowConfig
 * pair conflicts with the start entry.
 */
namespace MivaFen.Mono;

internal class TreeNodeHelper
{
	internal enum ConditionHelper
	{
		activeUserData,
		generatorHandle,
		filterList
	}

	internal class PartitionContext
	{
		public PartitionContext ()
		{
		}

		/// <summary>
		/// The base predicate returns false, so a filter holding a plain PartitionContext rejects
		/// every entry that reaches it.
		/// </summary>
		internal virtual bool ClearPlugin (ContextSerializer activeUserData, int generatorHandle, object filterList)
		{
			return false;
		}
	}

	internal class DeploymentType : PartitionContext
	{
		public DeploymentType ()
		{
		}

		/// <summary>
		/// Accepts an entry when its IncreaseCommand equals the supplied value; filterList is
		/// ignored.
		/// </summary>
		internal override bool ClearPlugin (ContextSerializer activeUserData, int generatorHandle, object filterList)
		{
			return (int)activeUserData.IncreaseCommand == generatorHandle;
		}
	}

	internal enum DriveScope
	{
		activeUserData,
		generatorHandle,
		filterList
	}

	private enum TemplateEditor
	{
		activeUserData,
		generatorHandle,
		filterList
	}

	internal const int activeUserData = 64;

	private int generatorHandle;

	private bool optionsToken;

	private bool uriMap;

	private bool rootVersion;

	private byte syncObjectCount;

	private PartitionContext lineCollection;

	private object lastVariable;

	/// <summary>
	/// A mask tested against each entry's ReduceAssistant value. At -1 every bit is tested, so any
	/// nonzero value passes.
	/// </summary>
	private int filterList = -1;

	internal void UpdateTreeNode (bool activeUserData)
	{
		optionsToken = activeUserData;
	}

	internal void LoadPath (bool activeUserData)
	{
		uriMap = activeUserData;
	}

	internal void ListOutline (int activeUserData)
	{
		generatorHandle = activeUserData;
	}

	internal void RemoveFunction (int activeUserData)
	{
		filterList = activeUserData;
	}

	internal void ExtractTemplate (bool activeUserData)
	{
		rootVersion = activeUserData;
	}

	internal void IncreaseCommand (byte activeUserData)
	{
		// The class filter takes effect only after ExtractTemplate(true). Otherwise it is stored
		// as 0, which ReduceAssistant treats as no filter.
		syncObjectCount = (byte)(((!rootVersion) ? 0 : activeUserData) & 0xFF);
	}

	internal void ToggleAspect (PartitionContext activeUserData, object generatorHandle)
	{
		lineCollection = activeUserData;
		lastVariable = generatorHandle;
	}

	internal ConditionHelper ReduceAssistant (ContextSerializer activeUserData, int generatorHandle)
	{
		// Returns the first ConditionHelper member when the entry shares no bit with the mask, or
		// when a nonzero class filter differs from its OpenIcon. For example, mask 0x6 with entry
		// value 0x8 is rejected.
		if (((int)activeUserData.ReduceAssistant & filterList) == 0 || (syncObjectCount != 0 && (int)syncObjectCount != (int)activeUserData.OpenIcon))
		{
			return ConditionHelper.activeUserData;
		}
		// With a predicate set, it decides between the first and second members; without one, the
		// result is the third member.
		if (lineCollection != null)
		{
			return !lineCollection.ClearPlugin (activeUserData, generatorHandle, lastVariable) ? ConditionHelper.activeUserData : ConditionHelper.generatorHandle;
		}
		return ConditionHelper.filterList;
	}

	internal DriveScope DisconnectDomain (DiskQueue activeUserData, ContextSerializer generatorHandle)
	{
		// Returns the second DriveScope member when ReplaceStream rejects the entry under this
		// mask. Otherwise it returns the third member only if CloneOptions holds and each of
		// UncheckFile and CloneDisk is either bypassed by its flag or returns false. In any other
		// case it returns the first member.
		if (!activeUserData.ReplaceStream (generatorHandle, this.generatorHandle))
		{
			return DriveScope.generatorHandle;
		}
		if (generatorHandle.CloneOptions ())
		{
			if (optionsToken || !generatorHandle.UncheckFile ())
			{
				if (uriMap || !generatorHandle.CloneDisk ())
				{
					return DriveScope.filterList;
				}
			}
		}
		return DriveScope.activeUserData;
	}

	internal static bool OpenXmlFile (ImageCollection activeUserData, int generatorHandle, int[] filterList, int optionsToken, PartitionContext uriMap, object rootVersion)
	{
		// A single reused ContextSerializer carries each entry, and the first predicate failure
		// returns false. With generatorHandle 1, nothing is tested and the result is true.
		if (generatorHandle != activeUserData.EnablePath)
		{
			return false;
		}
		ContextSerializer contextSerializer = new ContextSerializer ();
		for (int i = 1; i < generatorHandle; i++)
		{
			contextSerializer.IncreaseCommand = activeUserData.ClearBitmap[i];
			// The predicate is checked against filterList[i - 1], so the first glyph is not
			// tested and the rest pair with the list from its start.
			if (!uriMap.ClearPlugin (contextSerializer, filterList[i - 1], rootVersion))
			{
				return false;
			}
		}
		return true;
	}

	internal static bool ReduceEditor (DiskQueue activeUserData, int generatorHandle, int[] filterList, int optionsToken, PartitionContext uriMap, object rootVersion, ref int syncObjectCount, int[] lineCollection, int[] lastVariable)
	{
		// Rejects sequences longer than 64. lineCollection[1..n] receives the matched indices and
		// lineCollection[0] the start index.
		if (generatorHandle > 64)
		{
			return false;
		}
		ClientManager openIcon = activeUserData.OpenIcon;
		TeltanexDesigner hideSymbol = activeUserData.HideSymbol;
		hideSymbol.ListOutline (openIcon.ReplaceTextFile);
		hideSymbol.UpdateTreeNode (uriMap, rootVersion);
		hideSymbol.LoadPath (filterList, optionsToken);
		int num = 0;
		// num2 and num3 are the start entry's pair. Matches are checked against them only when
		// both are nonzero.
		int num2 = openIcon.NavigateDomain ().UncheckTreeNode ();
		int num3 = openIcon.NavigateDomain ().ShowConfig ();
		TemplateEditor templateEditor = TemplateEditor.activeUserData;
		int[] array = new int[1];
		for (int i = 0; i < generatorHandle; i++)
		{
			// On a failed step, syncObjectCount receives the index the helper reports.
			if (!hideSymbol.ReduceAssistant (array))
			{
				syncObjectCount = array[0];
				return false;
			}
			lineCollection[i + 1] = hideSymbol.FindContext;
			int num4 = openIcon.ConnectAddin[hideSymbol.FindContext].UncheckTreeNode ();
			int num5 = openIcon.ConnectAddin[hideSymbol.FindContext].ShowConfig ();
			if (num2 != 0 && num3 != 0)
			{
				if (num2 != num4 || num3 != num5)
				{
					// On the first mismatch, the mode is fixed for the rest of the loop. It scans
					// back from DisableStream over entries sharing num2 for one whose ShowConfig
					// is zero. If one is found and the helper classifies it as the second
					// DriveScope member, later mismatches are tolerated; otherwise the match
					// fails.
					if (templateEditor == TemplateEditor.activeUserData)
					{
						bool flag = false;
						ContextSerializer[] formatAssembly = openIcon.FormatAssembly;
						int num6 = openIcon.DisableStream;
						while (num6 != 0 && formatAssembly[num6 - 1].UncheckTreeNode () == num2)
						{
							if (formatAssembly[num6 - 1].ShowConfig () == 0)
							{
								num6--;
								flag = true;
								break;
							}
							num6--;
						}
						if (flag && hideSymbol.IncreaseCommand (formatAssembly[num6]) == DriveScope.generatorHandle)
						{
							templateEditor = TemplateEditor.filterList;
						}
						else
						{
							templateEditor = TemplateEditor.generatorHandle;
						}
					}
					if (templateEditor == TemplateEditor.generatorHandle)
					{
						return false;
					}
				}
			}
			else if (num4 != 0 && num5 != 0 && num4 != num2)
			{
				return false;
			}
			num += openIcon.ConnectAddin[hideSymbol.FindContext].CloseStore ();
		}
		// On success, syncObjectCount is one past the last match, and lastVariable[0], if given,
		// gets the summed CloseStore values including the start entry's.
		syncObjectCount = hideSymbol.FindContext + 1;
		if (lastVariable != null)
		{
			num += openIcon.NavigateDomain ().CloseStore ();
			lastVariable[0] = num;
		}
		lineCollection[0] = openIcon.ReplaceTextFile;
		return true;
	}

}

/*
 * Dispatches a StreamInfo's MenuEventArgs entries against a ClientManager. When the first entry
 * has SelectConfig 0, every entry is visited in order. Entries whose AttachComponent matches the
 * client's current PluginInfo state are handled. The first matching entry with DetachDatabase set
 * primes the client's options once, and the handler is wrapped in a pair of ResolveFile calls when
 * the entry's listing flag disagrees with the expected one.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono;

sealed partial class StoreManager
{
	private readonly DialogProvider activeUserData;

	private readonly OtfFont generatorHandle;

	private readonly ClientManager filterList;

	private int optionsToken;

	public StoreManager(DialogProvider activeUserData, OtfFont generatorHandle, ClientManager filterList)
	{
		this.activeUserData = activeUserData;
		this.generatorHandle = generatorHandle;
		this.filterList = filterList;
		optionsToken = 0;
	}

	internal void FormatActivity(StreamInfo activeUserData)
	{
		if (activeUserData.CleanReference.Length == 0)
		{
			return;
		}
		// Only SelectConfig 0 on the first entry starts a pass; any other value leaves the list
		// untouched.
		switch (activeUserData.CleanReference[0].SelectConfig)
		{
		case 0:
			SearchTemplate(activeUserData);
			break;
		}
	}

	private bool SearchTemplate(StreamInfo activeUserData)
	{
		filterList.FormatView(0, -1);
		bool handled = false;
		bool prepared = false;
		optionsToken = 0;
		MenuEventArgs first = activeUserData.CleanReference[0];
		int count = activeUserData.CleanReference.Length;
		for (int index = 0; index < count; index++)
		{
			first = activeUserData.CleanReference[index];
			if (OptionsTree.LoadPath(filterList.InsertDrive.generatorHandle) == first.AttachComponent)
			{
				bool listed = first.ListMenuItem;
				bool expected;
				// expected is true for PluginInfo.filterList or PluginInfo.uriMap and false
				// otherwise. toggle is set when the entry's ListMenuItem differs from it.
				if (filterList.InsertDrive.generatorHandle != PluginInfo.filterList)
				{
					expected = filterList.InsertDrive.generatorHandle == PluginInfo.uriMap;
				}
				else
				{
					expected = true;
				}
				bool toggle = listed != expected;
				// Options are primed once per pass. Each gets ExtractTemplate 2 and RemoveFunction
				// 1, or -1 when the state is PluginInfo.generatorHandle or
				// PluginInfo.optionsToken.
				if (!prepared && first.DetachDatabase)
				{
					prepared = true;
					OptionsOptions[] options = filterList.ClearAssistant;
					int optionCount = filterList.LoadConnection;
					for (int i = 0; i < optionCount; i++)
					{
						options[i].ExtractTemplate = 2;
						OptionsOptions optionsOptions = options[i];
						int num;
						if (filterList.InsertDrive.generatorHandle != PluginInfo.generatorHandle && filterList.InsertDrive.generatorHandle != PluginInfo.optionsToken)
						{
							num = 1;
						}
						else
						{
							num = -1;
						}
						optionsOptions.RemoveFunction = (short)num;
					}
				}
				// ResolveFile is called before and after the handler only when toggle is set, so
				// the pair surrounds that one entry.
				if (toggle)
				{
					filterList.ResolveFile();
				}
				handled |= SearchTemplate(first);
				if (toggle)
				{
					filterList.ResolveFile();
				}
			}
			// Every visited entry is counted, matching or not, so after the loop optionsToken
			// equals count.
			optionsToken = optionsToken + 1;
		}
		return handled;
	}

	/// <summary>
	/// SelectConfig 0 goes to ClearBitmap and 2 to FindContext; every other value counts as
	/// unhandled.
	/// </summary>
	private bool SearchTemplate(MenuEventArgs activeUserData)
	{
		return activeUserData.SelectConfig switch
		{
			0 => ClearBitmap(activeUserData), 
			2 => FindContext(activeUserData), 
			_ => false, 
		};
	}

	/// <summary>
	/// Returns false without acting when the provider's BatchBuildStub flag is off or the entry is
	/// listed. Otherwise it applies a CommandHelper built with the entry's DetachDatabase flag,
	/// with visible set.
	/// </summary>
	private bool ClearBitmap(MenuEventArgs activeUserData)
	{
		if (!this.activeUserData.BatchBuildStub)
		{
			return false;
		}
		if (activeUserData.ListMenuItem)
		{
			return false;
		}
		CommandHelper commandHelper = new CommandHelper(activeUserData, activeUserData.DetachDatabase);
		commandHelper.ClearPlugin(generatorHandle, filterList, this.activeUserData.InsertDrive, visible: true);
		return true;
	}
}

/*
 * Holds mutable state built from an int array and a FormList, exposed through get/set properties
 * over private fields. ClearPath is the factory. It turns each input value into an EmulatorService
 * through QuoteVector. It then zeroes the counters, sets the total to the array length, nulls the
 * references and sets one field to -1.
 */
namespace MivaFen.Wpf
{
	internal class PageContext
	{
		private ResourceConverter activeColor;
	
		private int firstCancel;
		private long logLength;
		private FormList timerCount;
		private int wrapperInstance;
		private int windowHeader;
		private EmulatorService[] activeName;
		private AssemblyHelper pathToken;
		private AssemblyHelper firstCaption;
		private SelectionEventArgs managerToken;
		private SelectionEventArgs rootFont;
		private int messageToken;
		private string activeCancel;
		private int outputID;
	
		internal ResourceConverter ListTeltanex { get { return activeColor; } set { activeColor = value; } }
	
		internal int DisableStore { get { return firstCancel; } set { firstCancel = value; } }
		internal long InsertServer { get { return logLength; } set { logLength = value; } }
		internal FormList OpenOutline { get { return timerCount; } set { timerCount = value; } }
		internal int UnregisterIcon { get { return wrapperInstance; } set { wrapperInstance = value; } }
		internal int DisableVector { get { return windowHeader; } set { windowHeader = value; } }
	
		internal EmulatorService[] RegisterPlugin { get { return activeName; } set { activeName = value; } }
		internal AssemblyHelper ConnectContext { get { return pathToken; } set { pathToken = value; } }
		internal AssemblyHelper ToggleDrive { get { return firstCaption; } set { firstCaption = value; } }
		internal SelectionEventArgs PublishFunction { get { return managerToken; } set { managerToken = value; } }
		internal SelectionEventArgs BatchBuildFunction { get { return rootFont; } set { rootFont = value; } }
		internal int BuildGroup { get { return messageToken; } set { messageToken = value; } }
		internal string ClearPane { get { return activeCancel; } set { activeCancel = value; } }
		internal int ClearIcon { get { return outputID; } set { outputID = value; } }
	
		/// <summary>
		/// Returns a new context on each call; outputID is never assigned here, so it keeps its
		/// default of 0.
		/// </summary>
		internal static PageContext ClearPath(int[] activeColor, FormList firstCancel)
		{
			PageContext context = new PageContext();
			EmulatorService[] services = QuoteVector(activeColor);
			context.activeColor = ResourceConverter.firstCancel;
			context.logLength = 0L;
			context.firstCancel = 0;
			context.timerCount = firstCancel;
			context.wrapperInstance = 0;
			// windowHeader records how many input values there are, which equals the length of the
			// services array.
			context.windowHeader = activeColor.Length;
			context.activeName = services;
			context.pathToken = null;
			context.firstCaption = null;
			context.managerToken = null;
			context.rootFont = null;
			// messageToken starts at -1, while the other integer fields start at 0.
			context.messageToken = -1;
			context.activeCancel = null;
			return context;
		}
	
		/// <summary>
		/// Builds one EmulatorService per input value, in order, and decodes each value's flags
		/// byte from PageEventArgs.InsertServer into a kind and an optional signed offset.
		/// </summary>
		private static EmulatorService[] QuoteVector(int[] activeColor)
		{
			EmulatorService[] services = new EmulatorService[activeColor.Length];
			for (int index = 0; index < services.Length; index++)
			{
				services[index] = new EmulatorService();
				services[index].AllocateAssistant = activeColor[index];
				byte flags = PageEventArgs.InsertServer(activeColor[index]);
				services[index].FreeQueue = (AddinInfo)(flags & 31);
				// The low five bits give the kind, bits 5 and 6 a magnitude of 0 to 3, and bit 7
				// its sign. For flags 163, the kind is 3, the magnitude 1 and the sign bit 1, so
				// OpenOutline becomes the value minus 1, with direction BookmarkQueue.firstCancel.
				int offset = flags >> 5 & 3;
				// A zero magnitude leaves OpenOutline and UnregisterIcon unassigned, whatever the
				// sign bit.
				if (offset != 0)
				{
					int signBit = flags >> 7 & 1;
					int sign = 1;
					BookmarkQueue direction = BookmarkQueue.activeColor;
					if (signBit == 1)
					{
						sign = -1;
						direction = BookmarkQueue.firstCancel;
					}
					offset = sign * offset;
					services[index].OpenOutline = activeColor[index] + offset;
					services[index].UnregisterIcon = direction;
				}
				services[index].ListTeltanex = services[index].FreeQueue;
				services[index].DisableStore = false;
				services[index].InsertServer = false;
				// Two kinds set DisableStore and three others set InsertServer, so at most one is
				// true, and any other kind leaves both false.
				if (services[index].FreeQueue == AddinInfo.firstCaption || services[index].FreeQueue == AddinInfo.windowHeader)
				{
					services[index].DisableStore = true;
				}
				else if (services[index].FreeQueue == AddinInfo.syncObjectSet || services[index].FreeQueue == AddinInfo.activeOutput || services[index].FreeQueue == AddinInfo.queryList)
				{
					services[index].InsertServer = true;
				}
				services[index].DisableVector = 0;
				services[index].RegisterPlugin = 0;
				// ConnectContext and ToggleDrive both start as the entry's own index.
				services[index].ConnectContext = index;
				services[index].ToggleDrive = index;
			}
			return services;
		}
	}
}

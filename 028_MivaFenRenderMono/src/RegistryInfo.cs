/*
 * Defines integer command codes with bit flags and static tests on them. Every test first clears
 * bit 128 (nextQuery), so a command carrying that bit is judged like the same command without it.
 * The low four bits hold a command value, and bits 16, 32 and 64 are flags that FormatAssembly,
 * ClearAssistant and DisableStream separate out or strip.
 */
namespace MivaFen.Render.Mono
{
    internal class RegistryInfo
    {
		internal const int activeUserData					= 0;
		internal const int generatorHandle						= 1;
		internal const int filterList						= 2;
		internal const int optionsToken						= 3;
		internal const int uriMap						= 4;
		/// <summary>
		/// rootVersion is the exclusive upper bound of the value tests and syncObjectCount the
		/// four-bit mask FreeStore uses; both are 15.
		/// </summary>
		internal const int rootVersion					= 15;
		internal const int syncObjectCount				= 15;
		internal const int lineCollection					= 0;
		internal const int lastVariable						= 1 << 4;
		internal const int syncObjectSet					= 1 << 5;
		internal const int handlerInstance				= 1 << 6;
		internal const int nextQuery					= 1 << 7;
		internal const int handlerSet			= lastVariable | syncObjectSet | handlerInstance | nextQuery;
		public RegistryInfo()
        {
            
        }//Constructor
		
        /// <summary>
        /// True for values 1 through 14; for example 129 becomes 1 and passes, while 0 and 15 fail.
        /// IncreaseCommand is the same test starting at 2.
        /// </summary>
        internal static bool ExtractTemplate(int command)
        {
			command &= ~nextQuery;
			return command >= RegistryInfo.generatorHandle && command < rootVersion;
		}//end method
		
		internal static bool IncreaseCommand(int command)
        {
			command &= ~nextQuery;
			return command >= RegistryInfo.filterList && command < rootVersion;
		}//end method
		
		internal static bool ToggleAspect(int command)
        {
			command &= ~nextQuery;
			return command == activeUserData;
		}//end method
		
		internal static bool ReduceAssistant(int command)
        {
			command &= ~nextQuery;
			return command == generatorHandle;
		}//end method
		
		internal static bool DisconnectDomain(int command)
        {
			command &= ~nextQuery;
			return command == filterList;
		}//end method
		
		internal static bool OpenXmlFile(int command)
        {
			command &= ~nextQuery;
			return command == optionsToken || command == uriMap;
		}//end method
		
		internal static bool ReduceEditor(int command)
        {
			command &= ~nextQuery;
			return command == optionsToken;
		}//end method
		
		internal static bool OpenIcon(int command)
        {
			command &= ~nextQuery;
			return command == uriMap;
		}//end method
		
		/// <summary>
		/// True when all four low bits are set, whatever the flag bits: 15, 31 and 79 all pass.
		/// </summary>
		internal static bool FreeStore(int command)
        {
			command &= ~nextQuery;
			return (command & syncObjectCount) == syncObjectCount;
		}//end method
		
		/// <summary>
		/// Ignoring bits 16 and 32, the command must be exactly 64 | 15, that is 79; so 111 passes
		/// and 15 fails.
		/// </summary>
		internal static bool EditXmlFile(int command)
        {
			command &= ~nextQuery;
			return (command & ~(lastVariable | syncObjectSet)) == (handlerInstance | syncObjectCount);
		}//end method
		
		/// <summary>
		/// True for 0, for 1, or for any command FreeStore accepts.
		/// </summary>
		internal static bool HideSymbol(int command)
        {
			command &= ~nextQuery;
			if (ToggleAspect(command) == false && RegistryInfo.ReduceAssistant(command) == false)
            {
				return FreeStore(command);
			}//end if
			return true;
		}//end method
		
		internal static bool ExitEditor(int command)
        {
			command &= ~nextQuery;
			return (command & syncObjectSet) != 0;
		}//end method
		
		internal static bool SortDomain(int command)
        {
			command &= ~nextQuery;
			return (command & lastVariable) != 0;
		}//end method
		
		internal static bool ConnectAddin(int command)
        {
			command &= ~nextQuery;
			return (command & (syncObjectSet | lastVariable)) != 0;
		}//end method
		
		internal static bool LoadConnection(int command)
        {
			command &= ~nextQuery;
			return (command & (handlerInstance)) != 0;
		}//end method
		
		/// <summary>
		/// Returns 64 when that bit is set and 0 otherwise, which callers store as a closed flag.
		/// </summary>
		internal static int DisableStream(int command)
        {
			command &= ~nextQuery;
			return command & (handlerInstance);
		}//end method
		
		/// <summary>
		/// Strips bits 16 and 32 along with 128, keeping the value and bit 64; ClearAssistant
		/// returns the complementary bits 16 and 32.
		/// </summary>
		internal static int FormatAssembly(int command)
        {
			command &= ~nextQuery;
			return command & ~(syncObjectSet | lastVariable);
		}//end method
		
		internal static int ClearAssistant(int command)
        {
			command &= ~nextQuery;
			return command & (syncObjectSet | lastVariable);
		}//end method
		
		/// <summary>
		/// Replaces bits 16 and 32 with flags: 127 with flags 16 gives 79 | 16 = 95.
		/// </summary>
		internal static int ReplaceTextFile(int command, int flags)
        {
			command &= ~nextQuery;
			return RegistryInfo.FormatAssembly(command) | flags;
		}//end method
    }//Class
}

/*
 * Records two indices into a ResourceDictionary array and exposes the elements at those indices
 * along with the inclusive count between them. Instances can be chained through ShowIcon. They
 * also carry two int counters, two CommandTree values and a second array, all of which callers
 * read and assign freely.
 */
namespace MivaFen.Wpf
{
	internal class PathResolver
	{
		private PathResolver generator;
		private ResourceDictionary[] currentManager;
		private int parentAddress;
		private int syncObjectLength;
		private int childName;
		private int keywordsHandle;
		private int rootGenerator;
		private int nodeInstance;
		private CommandTree syncObjectList;
		private CommandTree wrapperCount;
		private ResourceDictionary[] reasonAvailable;

		/// <summary>
		/// The arguments are not stored by matching name. The first becomes HideWindow, the fifth
		/// becomes ReduceControl, and the sixth goes into the childName field. Only currentManager,
		/// parentAddress and syncObjectLength keep their names.
		/// </summary>
		internal PathResolver(int generator, ResourceDictionary[] currentManager, int parentAddress, int syncObjectLength, int childName, int keywordsHandle)
		{
			this.keywordsHandle = generator;
			this.currentManager = currentManager;
			this.parentAddress = parentAddress;
			this.syncObjectLength = syncObjectLength;
			nodeInstance = childName;
			this.childName = keywordsHandle;
			rootGenerator = 0;
			// ClosePage and SelectOutline both start at the same CommandTree.currentManager value,
			// NavigateBuilder starts at 0, and RebuildActivity and ShowIcon start as null.
			syncObjectList = CommandTree.currentManager;
			wrapperCount = CommandTree.currentManager;
			reasonAvailable = null;
			this.generator = null;
		}

		internal PathResolver ShowIcon
		{
			get
			{
				return generator;
			}
			set
			{
				generator = value;
			}
		}

		internal ResourceDictionary[] ConnectVector
		{
			get
			{
				return currentManager;
			}
			set
			{
				currentManager = value;
			}
		}

		internal int ResolveProject => parentAddress;

		internal ResourceDictionary CleanServer
		{
			get
			{
				if (currentManager == null)
				{
					return null;
				}
				// A null array yields null rather than an exception. An index outside the array
				// still throws IndexOutOfRangeException.
				return currentManager[parentAddress];
			}
		}

		internal int HideSolution => syncObjectLength;

		internal ResourceDictionary OpenStream
		{
			get
			{
				if (currentManager == null)
				{
					return null;
				}
				return currentManager[syncObjectLength];
			}
		}

		/// <summary>
		/// This counts both ends inclusively. For example, parentAddress 3 and syncObjectLength 7
		/// give 7 - 3 + 1 = 5.
		/// </summary>
		internal int ConnectFile => syncObjectLength - parentAddress + 1;

		internal int HideWindow
		{
			get
			{
				return keywordsHandle;
			}
			set
			{
				keywordsHandle = value;
			}
		}

		internal int NavigateBuilder
		{
			get
			{
				return rootGenerator;
			}
			set
			{
				rootGenerator = value;
			}
		}

		internal int ReduceControl
		{
			get
			{
				return nodeInstance;
			}
			set
			{
				nodeInstance = value;
			}
		}

		internal CommandTree ClosePage
		{
			get
			{
				return syncObjectList;
			}
			set
			{
				syncObjectList = value;
			}
		}

		internal CommandTree SelectOutline
		{
			get
			{
				return wrapperCount;
			}
			set
			{
				wrapperCount = value;
			}
		}

		internal ResourceDictionary[] RebuildActivity
		{
			get
			{
				return reasonAvailable;
			}
			set
			{
				reasonAvailable = value;
			}
		}
	}
}

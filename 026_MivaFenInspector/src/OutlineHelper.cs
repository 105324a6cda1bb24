/*
 * Presents a dictionary-backed record through typed properties: a name list mirrored into a
 * SolutionList, a string kept in a nested AddinHelper, and a four-way mode plus a set of switches
 * that all read and rewrite the one integer stored under SelectionLoader.nodeCollection. Each flag
 * setter reads the current number, changes only its own bits and stores the whole value back as a
 * new Component, so properties set one after another keep each other's bits. The default
 * constructor starts a fresh record, while the internal one wraps an existing dictionary and
 * rebuilds the name list from it.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Wraps a dictionary holding a list of field names, a lock mode and on/off permission bits,
	/// all packed into one flags number.
	/// </summary>
	public class OutlineHelper : LineLayout
	{
		/// <summary>
		/// The list behind EditBuilder; the internal constructor fills it from the stored
		/// SolutionList and the default constructor leaves it empty.
		/// </summary>
		protected List<string> lockMap;

		public OutlineHelper() : base(PathToken.currentName)
		{
			ExitAssistant[SelectionLoader.userDataPosition] = SelectionLoader.idInitialized;
			lockMap = new List<string>();
			// BuildBitmap false sets bit 256, then DetachVector managerInitialized clears the
			// three low two-bit fields of the same flags number.
			BuildBitmap = false;
			DetachVector = CommandHelper.managerInitialized;
		}

		internal OutlineHelper(AddinHelper lineAvailable, Dictionary<AddinHelper, LineLayout> managerInitialized) : base(PathToken.currentName, lineAvailable, managerInitialized)
		{
			lockMap = new List<string>();
			// Only BuilderResolver items of the stored SolutionList add names, read through
			// AddMethod; a missing or differently typed entry leaves lockMap empty.
			SolutionList uncheckDirectory = lineAvailable[SelectionLoader.pathInitialized] as SolutionList;
			if (uncheckDirectory != null)
			{
				for (var i = 0; i < uncheckDirectory.OpenQueue; i += 6)
				{
					BuilderResolver builderResolver = uncheckDirectory.PublishPane(i) as BuilderResolver;
					if (builderResolver != null)
					{
						lockMap.Add(builderResolver.AddMethod);
					}
				}
			}
		}

		public string SelectProcess
		{
			get
			{
				// Falls back to the empty string when neither the nested dictionary nor this one
				// supplies the entry.
				var cleanPackageResult = "";
				AddinHelper addinHelper = ExitAssistant[SelectionLoader.uriCache] as AddinHelper;
				if (addinHelper != null)
				{
					cleanPackageResult = addinHelper.CleanPackage(SelectionLoader.uriCache, "");
				}
				else
				{
					cleanPackageResult = ExitAssistant.CleanPackage(SelectionLoader.uriCache, "");
				}

				return cleanPackageResult;
			}
			set
			{
				// A missing nested AddinHelper, or an entry of another type under uriCache, is
				// replaced by a new one tagged previousSyncObject = parentUri before the value is
				// stored under the same uriCache key inside it.
				AddinHelper addinHelper = ExitAssistant[SelectionLoader.uriCache] as AddinHelper;
				if (addinHelper == null)
				{
					addinHelper = new AddinHelper();
					addinHelper[SelectionLoader.previousSyncObject] = SelectionLoader.parentUri;
					ExitAssistant[SelectionLoader.uriCache] = addinHelper;
				}

				addinHelper[SelectionLoader.uriCache] = new BuilderResolver(value);
			}
		}

		public CommandHelper DetachVector
		{
			get
			{
				// Fields are tested in order: bits 0-1 (mask 3) all zero gives managerInitialized,
				// else bits 2-3 equal to 4 gives lineAvailable, else bits 4-5 equal to 16 gives
				// lastPropStore, else activeMessage. For example 5 (binary 101) has bit 0 set and
				// 5 & 12 = 4, so it reads as lineAvailable.
				CommandHelper cursorRequest = 0;
				int attachConnection = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 0);
				if ((attachConnection & 3) == 0)
				{
					cursorRequest = CommandHelper.managerInitialized;
				}
				else if ((attachConnection & 12) == 4)
				{
					cursorRequest = CommandHelper.lineAvailable;
				}
				else if ((attachConnection & 48) == 16)
				{
					cursorRequest = CommandHelper.lastPropStore;
				}
				else
				{
					cursorRequest = CommandHelper.activeMessage;
				}

				return cursorRequest;
			}
			set
			{
				int result = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 0);
				// -4, -13 and -49 are the complements of 3, 12 and 48, so each &= clears one
				// two-bit field and each |= sets bits inside one; bits above 5 are left as read.
				switch (value)
				{
					case CommandHelper.managerInitialized:
						result &= -4;
						result &= -13;
						result &= -49;
						break;
					case CommandHelper.lineAvailable:
						result |= 4;
						result &= -13;
						result &= -49;
						break;
					case CommandHelper.lastPropStore:
						result &= -4;
						result &= -13;
						result |= 16;
						break;
					case CommandHelper.activeMessage:
						result &= -4;
						result |= 12;
						result &= -49;
						break;
				}

				ExitAssistant[SelectionLoader.nodeCollection] = new Component(result);
			}
		}

		public List<string> EditBuilder
		{
			// Returns the list itself, so edits made through it change lockMap but reach the
			// SolutionList only when the setter runs again.
			get { return lockMap; }
			set
			{
				if (value == null)
				{
					// Null only clears the pathInitialized entry; lockMap keeps its previous
					// names.
					ExitAssistant[SelectionLoader.pathInitialized] = null;
				}
				else
				{
					// The list is adopted by reference; when a SolutionList already exists,
					// DeployNode runs before each name is appended as a BuilderResolver, and
					// without one no SolutionList is created.
					lockMap = value;
					SolutionList solutionList = ExitAssistant[SelectionLoader.pathInitialized] as SolutionList;
					if (solutionList != null)
					{
						solutionList.DeployNode();
						for (var i = 0; i < lockMap.Count; i++)
						{
							BuilderResolver item = new BuilderResolver(lockMap[i]);
							solutionList.ExtractOutline(item);
						}
					}
				}
			}
		}

		public bool BuildBitmap
		{
			get
			{
				// True while bit 256 is clear; the setter clears it with -257 (the complement of
				// 256) for true and sets it for false, and both pass 128 to AttachConnection.
				int attachConnection = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 128);
				return ((attachConnection & 256) == 0) == true;
			}
			set
			{
				int result = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 128);
				if (value)
				{
					result &= -257;
				}
				else
				{
					result |= 256;
				}

				ExitAssistant[SelectionLoader.nodeCollection] = new Component(result);
			}
		}

		public bool CloneMenuItem
		{
			get
			{
				// The getter tests bit 8192; the setter ORs it in for true or clears it with -8193
				// (the complement of 8192) for false.
				int attachConnection = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 4096);
				return (attachConnection & 8192) == 0;
			}
			set
			{
				int result = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 4096);
				if (value)
				{
					result |= 8192;
				}
				else
				{
					result &= -8193;
				}

				ExitAssistant[SelectionLoader.nodeCollection] = new Component(result);
			}
		}

		public bool DetachRegistry
		{
			get
			{
				int attachConnection = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 512);
				return (attachConnection & 1024) == 0;
			}
			set
			{
				int result = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 512);
				if (value)
				{
					result |= 1024;
				}
				else
				{
					result &= -1025;
				}

				ExitAssistant[SelectionLoader.nodeCollection] = new Component(result);
			}
		}

		public bool ResolveNetwork
		{
			get
			{
				int attachConnection = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 8192);
				return (attachConnection & 16384) == 0;
			}
			set
			{
				int result = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 8192);
				if (value)
				{
					result |= 16384;
				}
				else
				{
					result &= -16385;
				}

				ExitAssistant[SelectionLoader.nodeCollection] = new Component(result);
			}
		}

		public bool ViewVector
		{
			get
			{
				int attachConnection = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 16384);
				return (attachConnection & 32768) == 0;
			}
			set
			{
				int result = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 16384);
				if (value)
				{
					result |= 32768;
				}
				else
				{
					result &= -32769;
				}

				ExitAssistant[SelectionLoader.nodeCollection] = new Component(result);
			}
		}

		public bool LoadReference
		{
			get
			{
				int attachConnection = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 65536);
				return (attachConnection & 131072) == 0;
			}
			set
			{
				int result = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 65536);
				if (value)
				{
					result |= 131072;
				}
				else
				{
					result &= -131073;
				}

				ExitAssistant[SelectionLoader.nodeCollection] = new Component(result);
			}
		}

		public bool QuoteComponent
		{
			get
			{
				int attachConnection = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 524288);
				return (attachConnection & 1048576) == 0;
			}
			set
			{
				int result = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 524288);
				if (value)
				{
					result |= 1048576;
				}
				else
				{
					result &= -1048577;
				}

				ExitAssistant[SelectionLoader.nodeCollection] = new Component(result);
			}
		}

		public bool ChangeDomain
		{
			get
			{
				int attachConnection = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 4194304);
				return (attachConnection & 8388608) == 0;
			}
			set
			{
				int result = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 4194304);
				if (value)
				{
					result |= 8388608;
				}
				else
				{
					result &= -8388609;
				}

				ExitAssistant[SelectionLoader.nodeCollection] = new Component(result);
			}
		}

		public bool CleanComponent
		{
			get
			{
				// Uses bit 67108864 (2 to the 26th), with 33554432 passed to AttachConnection;
				// -67108865 in the setter is its complement.
				int attachConnection = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 33554432);
				return (attachConnection & 67108864) == 0;
			}
			set
			{
				int result = ExitAssistant.AttachConnection(SelectionLoader.nodeCollection, 33554432);
				if (value)
				{
					result |= 67108864;
				}
				else
				{
					result &= -67108865;
				}

				ExitAssistant[SelectionLoader.nodeCollection] = new Component(result);
			}
		}
	}
}

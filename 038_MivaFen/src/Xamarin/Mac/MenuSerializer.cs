/*
 * Keeps one item's state as plain fields, most of which are packed bit sets. MenuSerializer's bit
 * helpers read and write these fields, and its nested predicate and comparer classes test items
 * through those helpers. MemoryEventArgs copies a run of items into parallel arrays of action,
 * editor value and flag byte, plus a PaneDesigner per entry. ClearBookmark then splits those
 * arrays into pieces: each run of zero-flag entries forms one piece, and each non-zero entry forms
 * its own piece. GroupHelper turns an array of code points into text and splits it into words.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
	internal class MenuSerializer
	{
		/// <summary>
		/// Used as bit 4 (value 16) in commandStart by UnregisterDevice and FormatGroup, in
		/// selectElapsed by RegisterMenuItem and PublishDirectory, and in range.uriCount by
		/// RemoveView.
		/// </summary>
		internal const int queryToken = 16;

		internal MenuSerializer() { }

		/// <summary>
		/// Starts with every field at zero, then SearchDatabase overwrites all of them from the
		/// source.
		/// </summary>
		internal MenuSerializer(MenuSerializer menuSerializer)
		{
			this.SearchDatabase(menuSerializer);
		}

		internal byte PrintXmlFile { get { return this.actionOptions; } set { this.actionOptions = value; } }

		internal int ClearBookmark { get { return this.activeEditor; } set { this.activeEditor = value; } }

		internal int OrderProcess { get { return this.action; } set { this.action = value; } }

		internal int CheckDomain { get { return this.commandPosition; } set { this.commandPosition = value; } }

		internal int ClearMenu { get { return this.columnProperty; } set { this.columnProperty = value; } }

		internal short AddStub { get { return this.commandStart; } set { this.commandStart = value; } }

		internal byte UncheckEmulator { get { return this.selectElapsed; } set { this.selectElapsed = value; } }

		internal byte DetachQueue { get { return this.conditionIndex; } set { this.conditionIndex = value; } }

		internal byte ExtractFile { get { return this.pageLabel; } set { this.pageLabel = value; } }

		internal byte ReduceSymbol { get { return this.conditionEditorAttributes; } set { this.conditionEditorAttributes = value; } }

		/// <summary>
		/// ExtractFile, UnregisterAddin, DeleteQueue, OpenTreeNode and SavePane all read and write
		/// pageLabel, so setting any one of them changes what the others return.
		/// </summary>
		internal byte UnregisterAddin { get { return this.pageLabel; } set { this.pageLabel = value; } }

		internal byte DeleteQueue { get { return this.pageLabel; } set { this.pageLabel = value; } }

		/// <summary>
		/// UnregisterOptions, ReduceSymbol, ReplaceBitmap and PublishCommand all share
		/// conditionEditorAttributes in the same way.
		/// </summary>
		internal byte UnregisterOptions { get { return this.conditionEditorAttributes; } set { this.conditionEditorAttributes = value; } }

		internal byte OpenTreeNode { get { return this.pageLabel; } set { this.pageLabel = value; } }

		internal byte ReplaceBitmap { get { return this.conditionEditorAttributes; } set { this.conditionEditorAttributes = value; } }

		internal byte SavePane { get { return this.pageLabel; } set { this.pageLabel = value; } }

		internal byte PublishCommand { get { return this.conditionEditorAttributes; } set { this.conditionEditorAttributes = value; } }

		internal int OpenPane { get { return this.editorSortKey; } set { this.editorSortKey = value; } }

		public override string ToString()
		{
            // Returns only the activeEditor value as decimal text, for example "847", and ignores
            // every other field.
            return this.activeEditor.ToString();
		}

        /// <summary>
        /// Copies all twelve fields, including commandSet, which has no property of its own. Some
        /// values are read through property getters, but those getters return the same backing
        /// fields.
        /// </summary>
        internal void SearchDatabase(MenuSerializer menuSerializer)
		{
            this.activeEditor = menuSerializer.activeEditor;
			this.actionOptions = menuSerializer.PrintXmlFile;
			this.action = menuSerializer.OrderProcess;
			this.commandPosition = menuSerializer.commandPosition;
			this.columnProperty = menuSerializer.columnProperty;
			this.commandSet = menuSerializer.commandSet;
			this.commandStart = menuSerializer.commandStart;
			this.selectElapsed = menuSerializer.selectElapsed;
			this.conditionIndex = menuSerializer.conditionIndex;
			this.pageLabel = menuSerializer.pageLabel;
			this.conditionEditorAttributes = menuSerializer.conditionEditorAttributes;
            this.editorSortKey = menuSerializer.editorSortKey;
		}

        /// <summary>
        /// Derives the packed commandSet from activeEditor. It starts as the
        /// ProjectConverter.FindPane code, which CloseDialog reads back through the 0x1F mask.
        /// Codes below 0x80 get no flags and leave range untouched. Higher codes set bit 1 on
        /// range.uriCount, and when RebuildSolution matches, also bit 2 and flag 32; a few specific
        /// values add 256, 512 or 64. The InsertXmlFile value lands at bit 8 and up, and the short cast
        /// keeps only 16 bits.
        /// </summary>
        internal void RemoveView(FormScope range)
		{
			var code = ProjectConverter.FindPane(this.activeEditor);
			// code stays unflagged so the ActivitySet.OpenPane test below sees only the base
			// value, while temp collects the flags.
			var temp = code;
            if (this.activeEditor >= 0x80)
			{
				range.uriCount |= 1;
                if (ProjectConverter.RebuildSolution(this.activeEditor))
				{
					range.uriCount |= 2;
					temp = temp | 32;
                    if (this.activeEditor == 8204)
					{
						temp = temp | 512;
                    }
                    else if (this.activeEditor == 8205)
					{
						temp = temp | 256;
					}
                    else if (ConfigResolver.IncreaseDevice(this.activeEditor, 6155, 6157, 6159, 6159))
					{
						temp = temp | 64;
                    }
                    else if (ConfigResolver.IncreaseDevice(this.activeEditor, 917536, 917631))
					{
						temp = temp | 64;
                    }
                    else if (this.activeEditor == 847)
					{
						range.uriCount |= queryToken;
						temp = temp | 64;
					}
				}
                // This test uses code rather than temp, so the 32, 64, 256 and 512 flags added
                // above cannot change its result.
                if (ActivitySet.OpenPane(code))
				{
					temp = temp | 128;
                    temp = temp | (ProjectConverter.InsertXmlFile(this.activeEditor) << 8);
				}
			}
            this.commandSet = (short)temp;
		}

        /// <summary>
        /// Yields the low five bits, a value from 0 to 31, which RemoveView set from
        /// ProjectConverter.FindPane.
        /// </summary>
        internal int CloseDialog()
		{
            return this.commandSet & 0x1F;
		}

		internal void Exit(int searchRangeValue)
		{
            // Keeps bits 5 to 7 (0xE0) and replaces the low bits with the argument, but bits 8 and
            // up are dropped. For example, 0x1A3 with Exit(5) becomes 0xA5.
            this.commandSet = (short)(searchRangeValue | (this.commandSet & 0xE0));
		}

		/// <summary>
		/// Reads the value that RemoveView or AllocateClient stored at bit 8 and up. It returns 0
		/// whenever IncreaseStore fails, so callers cannot tell that case apart from a stored 0.
		/// </summary>
		internal int DisconnectClient()
		{
            if (!IncreaseStore())
			{
				return 0;
			}
            // commandSet is a short, so the shift keeps the sign. For example, 0x0503 gives 5.
            return this.commandSet >> 8;
		}

		/// <summary>
		/// Does nothing unless IncreaseStore holds. Otherwise it replaces bits 8 and up and keeps
		/// the low byte, for example 0x0083 with AllocateClient(4) becomes 0x0483.
		/// </summary>
		internal void AllocateClient(int rangeShiftValue)
		{
            if (!IncreaseStore())
			{
				return;
            }
            this.commandSet = (short)((rangeShiftValue << 8) | (this.commandSet & 0xFF));
		}

        /// <summary>
        /// This is the same check RemoveView uses to decide whether to write the InsertXmlFile
        /// value into bits 8 and up.
        /// </summary>
        internal bool IncreaseStore()
		{
            return ActivitySet.OpenPane(this.commandSet & 0x1F);
		}

        internal bool PublishStore()
		{
            return (this.commandStart & 8) != 0;
		}

        /// <summary>
        /// A low code of 29 means bits 8 and up hold a StreamStream value, which JoinFile and
        /// FindRegistry read and write.
        /// </summary>
        internal bool ViewMemory()
		{
            return CloseDialog() == 29;
		}

        internal StreamStream JoinFile()
		{
            if (!ViewMemory())
			{
				// Without code 29, the high bits are not read, and StreamStream.activeOptions is
				// returned instead.
				return StreamStream.activeOptions;
			}
            return (StreamStream)(this.commandSet >> 8);
		}

        internal void FindRegistry(StreamStream streamValue)
		{
            if (!ViewMemory())
			{
				return;
			}
            this.commandSet = (short)(((int)streamValue << 8) | (this.commandSet & 0xFF));
		}

        /// <summary>
        /// Bit 7 is the flag RemoveView sets when ActivitySet.OpenPane accepts the code.
        /// ConnectDomain sets it, UnregisterDatabase clears it (-129 is ~128), and UncheckStore
        /// tests it.
        /// </summary>
        internal void ConnectDomain()
		{
            this.commandSet |= 128;
		}

        internal void UnregisterDatabase()
		{
            this.commandSet &= -129;
		}

        internal bool UncheckStore()
		{
            return (this.commandSet & 128) != 0;
		}

        /// <summary>
        /// Code 1 is the only code under which ShowPage, SearchDevice and HideNode look at bits 8
        /// and 9.
        /// </summary>
        internal bool UnregisterReference()
		{
            return CloseDialog() == 1;
		}

        internal bool ShowPage()
		{
            return UnregisterReference() && (this.commandSet & 256) != 0;
		}

        internal bool SearchDevice()
		{
            return UnregisterReference() && (this.commandSet & 512) != 0;
		}

        internal bool HideNode()
		{
            // 768 is 512 | 256, so this holds whenever SearchDevice or ShowPage would.
            return UnregisterReference() && (this.commandSet & 768) != 0;
		}

        /// <summary>
        /// AddMemory, FreeAddin and CloseToolbox test bits 2, 5 and 6 of commandStart, and
        /// SearchMemory clears bits 5 and 6 together (-97 is ~96).
        /// </summary>
        internal bool AddMemory()
		{
            return (commandStart & 4) != 0;
		}

        internal bool FreeAddin()
		{
            return (this.commandStart & 32) != 0;
		}

        internal bool CloseToolbox()
		{
            return (this.commandStart & 64) != 0;
		}

		internal void SearchMemory()
		{
            this.commandStart &= -97;
        }

        /// <summary>
        /// True only when commandStart has bit 5 set and bit 6 clear. Calling SearchMemory
        /// therefore makes it false.
        /// </summary>
        internal bool LoadSelection()
		{
            if (FreeAddin())
			{
				return !CloseToolbox();
			}
			return false;
		}

        /// <summary>
        /// Bit 5 of commandSet is set by RemoveView when RebuildSolution matches. The result is
        /// true only while commandStart bit 4 is clear, and FormatGroup clears that bit (-17 is
        /// ~16).
        /// </summary>
        internal bool GenerateRegistry()
		{
            if ((commandSet & 32) != 0)
			{
                return !UnregisterDevice();
			}
			return false;
		}

        internal bool UnregisterDevice()
        {
            return (this.commandStart & queryToken) != 0;
        }

        internal void FormatGroup()
        {
            this.commandStart &= -17;
        }

        internal bool RemoveOutline()
		{
            return (this.commandStart & 2) != 0;
		}

        internal bool ViewPackage()
		{
            // Requires bit 5 set and bit 6 clear. After PublishEditor clears bit 6, this gives the
            // same answer as GenerateRegistry.
            if ((this.commandSet & 96) == 32)
			{
				return !UnregisterDevice();
			}
			return false;
		}

        internal void TogglePage(int table)
        {
            // Passing 0 means that a change of table resets the low three bits of commandPosition.
            TogglePage(table, 0);
        }

		internal void TogglePage(int table, int code)
		{
            // Only a change of table touches commandPosition. Because & binds tighter than |, the
            // low three bits become code & 7, for example 0x2D with code 0 becomes 0x28.
            if (this.columnProperty != table)
			{
				commandPosition = this.commandPosition & ~7 | code & 7;
			}
            this.columnProperty = table;
		}

        internal void PublishEditor()
		{
            this.commandSet &= -65;
		}

        /// <summary>
        /// Returns the top three bits of selectElapsed, a value from 0 to 7.
        /// </summary>
        internal int PublishBitmap()
		{
            return selectElapsed >> 5;
		}

        internal int CopyImage()
		{
            // commandStart is widened to int before the shift, so this test holds exactly when
            // commandStart is non-zero.
            if (commandStart << 2 != 0)
			{
                if (PublishDirectory())
				{
                    return (selectElapsed & 0xF);
				}
			}
            // Returns the low nibble only when commandStart is non-zero and selectElapsed bit 4 is
            // set; otherwise it returns 1.
            return 1;
		}

        internal int DisconnectAssistant()
		{
            // This is the mirror of CopyImage on bit 4. It returns 0 when the bit is set and the
            // low nibble when it is clear.
            if (PublishDirectory())
			{
				return 0;
			}
            return (selectElapsed & 0xF);
		}

		internal void RegisterMenuItem(int columnProperty, int attributes)
		{
            // The parameter hides the field of the same name, so only selectElapsed changes. For
            // example, (3, 9) packs to 96 | 16 | 9 = 121, and the byte cast drops bits beyond the
            // eighth.
            selectElapsed = (byte)((columnProperty << 5) | queryToken | (attributes & 0xF));
		}

        internal void ListTreeNode(int pageLabel)
		{
            // Stores its argument in the low nibble and leaves the top bits at 0, so
            // ListTreeNode(5) gives selectElapsed 5.
            this.HideDeployment(0, pageLabel);
		}

        internal void HideDeployment(int pageLabel, int columnProperty)
		{
            // Packs like RegisterMenuItem but leaves bit 4 clear, so PublishDirectory becomes
            // false afterwards.
            this.selectElapsed = (byte)((pageLabel << 5) | (columnProperty & 0xF));
		}

        private bool PublishDirectory()
		{
            return (selectElapsed & queryToken) != 0;
		}

        internal class BitmapDesigner
        {
            /// <summary>
            /// The base predicate rejects every pair. OutlineDesigner tests only the second item's
            /// bit 7, and SymbolSerializer tests whether the two items have equal ClearMenu values.
            /// </summary>
            internal virtual bool OrderNetwork(MenuSerializer employee, MenuSerializer person)
            {
                return false;
            }
        }

        internal class OutlineDesigner : MenuSerializer.BitmapDesigner
        {
            internal override bool OrderNetwork(MenuSerializer employee, MenuSerializer person)
            {
                return person.UncheckStore();
            }
        }

        internal class SymbolSerializer : MenuSerializer.BitmapDesigner
        {
            internal override bool OrderNetwork(MenuSerializer employee, MenuSerializer person)
            {
                return employee.ClearMenu == person.ClearMenu;
            }
        }

        internal class ConditionTable : IComparer<MenuSerializer>
        {
            /// <summary>
            /// Orders items by DisconnectClient. Every item that fails IncreaseStore counts as 0,
            /// so all of those items tie with each other and with items whose stored value is 0.
            /// </summary>
            public int Compare(MenuSerializer x, MenuSerializer y)
            {
                var value1 = x.DisconnectClient();
                var value2 = y.DisconnectClient();

                if (value1 < value2)
                {
                    return -1;
                }

                if (value1 > value2)
                {
                    return 1;
                }

                return 0;
            }
        }

        internal class ReferenceOptions
        {
            /// <summary>
            /// This is the single-item form of the predicate. The base rejects every item, and
            /// DatabaseTree accepts an item when GenerateRegistry is true.
            /// </summary>
            internal virtual bool OrderNetwork(MenuSerializer groupOptions)
            {
                return false;
            }
        }

        internal class DatabaseTree : MenuSerializer.ReferenceOptions
        {
            internal override bool OrderNetwork(MenuSerializer groupOptions)
            {
                return groupOptions.GenerateRegistry();
            }
        }

		#region Private Members

        private byte actionOptions = 0;

		private int activeEditor = 0;

        private int editorSortKey = 0;

		private int commandPosition = 0;
		
        private int action = 0;
		
        private int columnProperty = 0;
		
        private short commandSet = 0;
		
        private short commandStart = 0;
		
        private byte selectElapsed = 0;
		
        private byte conditionIndex = 0;

		private byte conditionEditorAttributes = 0;

		private byte pageLabel = 0;
		#endregion
	}

	internal class MemoryEventArgs
	{
        /// <summary>
        /// Reads the first tableCount entries of both arrays. A shorter item array throws
        /// IndexOutOfRangeException, and a shorter Coverage makes Array.Copy throw.
        /// </summary>
        internal MemoryEventArgs(MenuSerializer[] menuMenuSerializer, PaneDesigner[] Coverage, int tableCount)
		{
			this.BuildAspect = AssemblyConverter.parentFilter;
			this.selectMemory = new int[tableCount];
			this.actions = new int[tableCount];
			this.commandProperties = new byte[tableCount];
			
            for (int i = 0; i < this.selectMemory.Length; i++)
			{
				this.actions[i] = menuMenuSerializer[i].OrderProcess;
				this.selectMemory[i] = menuMenuSerializer[i].ClearBookmark;
				this.commandProperties[i] = menuMenuSerializer[i].PrintXmlFile;
			}
			
            this.columnElapsed = new PaneDesigner[tableCount];
            Array.Copy(Coverage, 0, this.columnElapsed, 0, tableCount);
		}

		/// <summary>
		/// Takes a slice of conditionStatus entries starting at searchOffset from each source
		/// array. The copies are new arrays, but the PaneDesigner entries are the same objects.
		/// </summary>
		internal MemoryEventArgs(int[] actions, int[] selectMemory, byte[] commandProperties,
                                                 PaneDesigner[] columnElapsed, int searchOffset, int conditionStatus)
		{
			this.BuildAspect = AssemblyConverter.parentFilter;
			
            this.actions = new int[conditionStatus];
            this.selectMemory = new int[conditionStatus];
            this.commandProperties = new byte[conditionStatus];
			
            Array.Copy(actions, searchOffset, this.actions, 0, conditionStatus);
            Array.Copy(selectMemory, searchOffset, this.selectMemory, 0, conditionStatus);
            Array.Copy(commandProperties, searchOffset, this.commandProperties, 0, conditionStatus);
			
            this.columnElapsed = new PaneDesigner[conditionStatus];
            Array.Copy(columnElapsed, searchOffset, this.columnElapsed, 0, conditionStatus);
		}

		#region Properties

        internal AssemblyConverter BuildAspect { get; set; }

        internal byte[] CheckVector
		{
            get { return this.commandProperties; }
		}

        internal int[] NavigateGroup
		{
			get { return this.actions; }
		}

		internal int[] FindPane
		{
			get { return this.selectMemory; }
		}

		internal PaneDesigner[] RebuildSolution
		{
            get { return this.columnElapsed; }
		}

		internal double DisableComponent
		{
			get
			{
				// Sums NavigateGroup over all PaneDesigner entries, and an empty slice gives 0.
				double depth = 0; 
				for (int i = 0; i < this.columnElapsed.Length; i++)
				{
					depth += this.columnElapsed[i].NavigateGroup;
				}
				return depth;
			}
		}

		internal bool InsertXmlFile
		{
			get
			{
                // True only for the one-entry pieces that ClearBookmark builds for non-zero flag
                // bytes.
                return this.commandProperties.Length == 1 && this.commandProperties[0] != 0;
			}
		}

        /// <summary>
        /// ClearBookmark copies this only onto zero-flag runs, so single-entry pieces keep false.
        /// </summary>
        internal bool PrintXmlFile { get; set; }

        /// <summary>
        /// For flags [0,0,3,0,5], the pieces are entries 0 to 1, then 2, then 3, then 4. An empty
        /// array gives an empty list.
        /// </summary>
        internal List<MemoryEventArgs> ClearBookmark()
		{
			List<MemoryEventArgs> searchSubstitutionList = new List<MemoryEventArgs>();

            MemoryEventArgs substitutionUIInfo; 

			int searchFirstControlIndex = 0;
			int searchLastControlIndex = 0;

            for (int i = 0; i < selectMemory.Length; i++)
			{
				if (this.commandProperties[i] == 0)
				{
					// A zero count means a new run starts here, so its first index is recorded.
					if (searchLastControlIndex == 0)
					{
						searchFirstControlIndex = i;
					}
					searchLastControlIndex++;

					continue;
				}

				// Before the non-zero entry is added, any open zero run is closed, which keeps the
				// pieces in index order.
				if (searchLastControlIndex > 0)
				{
					substitutionUIInfo = new MemoryEventArgs(actions, selectMemory, commandProperties, columnElapsed, searchFirstControlIndex, searchLastControlIndex);
                    substitutionUIInfo.PrintXmlFile = PrintXmlFile;
					substitutionUIInfo.BuildAspect = BuildAspect;
					searchSubstitutionList.Add(substitutionUIInfo);

					searchLastControlIndex = 0;
				}

                substitutionUIInfo = new MemoryEventArgs(actions, selectMemory, commandProperties, columnElapsed, i, 1);
                substitutionUIInfo.BuildAspect = BuildAspect;
				searchSubstitutionList.Add(substitutionUIInfo);
			}

			// Emits a zero run that reaches the end of the arrays, since the loop closes runs only
			// when it meets a non-zero entry.
			if (searchLastControlIndex > 0)
			{
                substitutionUIInfo = new MemoryEventArgs(actions, selectMemory, commandProperties, columnElapsed, searchFirstControlIndex, searchLastControlIndex);
                substitutionUIInfo.PrintXmlFile = this.PrintXmlFile;
				substitutionUIInfo.BuildAspect = BuildAspect;
				searchSubstitutionList.Add(substitutionUIInfo);
			}

			return searchSubstitutionList;
		}

		#endregion

		#region Private Members

		private byte[] commandProperties;

		private int[] actions;

		private int[] selectMemory;

		private PaneDesigner[] columnElapsed;

		#endregion
    }

    /// <summary>
    /// Holds an array of code points and a ConditionOptions value that is set once in the
    /// constructor.
    /// </summary>
    internal class GroupHelper 
    {
        internal GroupHelper(int[] publishSelection,
                                            ConditionOptions convertOptions)
        {
            this.UpdateSelection = publishSelection;
            this.IncreaseDevice = convertOptions;
        }

        internal int[] UpdateSelection { get; private set; }

        internal ConditionOptions IncreaseDevice { get; private set; }

        internal string[] CheckNode()
        {
            StringBuilder searchTextSb = new StringBuilder();
            for (int i = 0; i < UpdateSelection.Length; i++)
            {
                // char.ConvertFromUtf32 throws ArgumentOutOfRangeException for a surrogate or
                // out-of-range code point, and code points above 0xFFFF become two chars.
                searchTextSb.Append(char.ConvertFromUtf32(UpdateSelection[i]));
            }

            // Spaces and newlines separate words, and empty entries are dropped. For example,
            // [72,105,32,32,79,75] gives "Hi" and "OK", while tabs and carriage returns stay
            // inside words.
            return searchTextSb.ToString().Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}

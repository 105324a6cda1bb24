/*
 * Maps 16-bit character codes to group numbers using a sorted list of ranges, an optional shared
 * group table and a fallback to a parent Deployment. Instances are built in three ways: from one
 * full range (CreateFromRange), by parsing a token stream (CreateFromXml), or by picking a
 * built-in factory by name (SortBuilder). Ranges go in through AddRange or AddRangeInternal, and
 * Normalize must run before Lookup or LookupAll, because both do a binary search on the sorted
 * list. Separately, ReverseHackLookup reads a multi-byte code from raw bytes and checks it against
 * RangeArray.
 */
namespace MivaFen.Mono
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	internal partial class Deployment
	{
		private string _name;
		/// <summary>
		/// When no local entry covers a code, Lookup and LookupAll pass the query to this node,
		/// following the chain until a parent is null.
		/// </summary>
		private Deployment parentNode;
		private bool _invert;
		/// <summary>
		/// ReverseHackLookup reads these entries, matching each by its DeployDatabase byte count;
		/// CreateFromRange and the run-map section of CreateFromXml fill them.
		/// </summary>
		private List<DialogTable> range;
		/// <summary>
		/// Entries are kept in the order set by Normalize (WindowQueue.UncheckNode), which the
		/// binary searches in Lookup and LookupAll depend on.
		/// </summary>
		private List<WindowQueue> wordList;
		/// <summary>
		/// Flat table read in two ways: nodeInstance entries index it directly, and handlerID
		/// entries point at a count followed by that many values.
		/// </summary>
		private List<ushort> group;

		internal Deployment()
		{
			this.range = new List<DialogTable>();
			this.wordList = new List<WindowQueue>();
			this.group = new List<ushort>();
		}

		internal string Name
		{
			get{ return this._name; }
			set{ this._name = value; }
		}
		internal Deployment Parent
		{
			get{ return this.parentNode; }
			set{ this.parentNode = value; }
		}
		internal bool Invert
		{
			get{ return this._invert; }
			set{ this._invert = value; }
		}
		internal List<DialogTable> RangeArray
		{
			get{ return this.range; }
		}
		internal List<WindowQueue> WordList
		{
			get{ return this.wordList; }
		}
		internal List<ushort> GroupList
		{
			get{ return this.group; }
		}

		/// <summary>
		/// Stops at 65536 entries so every index fits in a ushort; when full it adds nothing and
		/// returns false.
		/// </summary>
		private bool AddGroup(ushort groupNameL)
		{
			if (this.group.Count >= 65536)
				return false;

			this.group.Add(groupNameL);
			return true;
		}

		/// <summary>
		/// Input with low greater than high is ignored. A span wider than 16383 is split in two,
		/// and the second half's name is moved on by 16383 so names keep counting up along the
		/// codes: low 0, high 40000 gives (0..16383, name) and (16383..40000, name+16383), and the
		/// second part splits again at 32766.
		/// </summary>
		internal void AddRangeInternal(ushort low, ushort high,
			AddinToken isOutOfRange, ushort isOutOfRangeName)
		{
			if (low > high)
				return;

			if (high - low > 16383)
			{
				AddRangeInternal(low, (ushort)(low + 16383),
					isOutOfRange, isOutOfRangeName);
				AddRangeInternal((ushort)(low + 16383), high,
					isOutOfRange, (ushort)(isOutOfRangeName + 16383));
				return;
			}

			WindowQueue rangeElement = new WindowQueue();
			rangeElement.AddOutline = low;
			// ListPage stores the width (high minus low), not the end code, so 16383 is the
			// largest value a single entry holds.
			rangeElement.ListPage = (ushort)(high - low);
			rangeElement.DisposeMethod = isOutOfRange;
			rangeElement.SelectTreeNode = isOutOfRangeName;
			this.wordList.Add(rangeElement);
		}

		internal void AddRange(ushort low, ushort high, ushort rangeGroup)
		{
			// A single code (low equal to high) is tagged syncObjectHandle and a wider span
			// firstNode, so Normalize can treat them differently later.
			AddRangeInternal(low, high, high - low != 0 ? AddinToken.firstNode : AddinToken.syncObjectHandle, rangeGroup);
		}

		/// <summary>
		/// Sorts, then compacts in place: i is the last kept entry and j reads ahead. Entry j is
		/// folded into entry i when possible, and otherwise copied to slot i+1.
		/// </summary>
		internal void Normalize()
		{
			// An empty or one-entry list is already in final form.
			if (this.wordList.Count <= 1)
				return;

			this.wordList.Sort(WindowQueue.UncheckNode);
			int i = 0;
			WindowQueue temp = this.wordList[1];
			for (int j = 1; j < this.wordList.Count; j++)
			{
				temp = this.wordList[j];
				// handlerID entries are never merged; they are always copied forward as they are.
				if (temp.DisposeMethod == AddinToken.handlerID)
				{
					this.wordList[++i] = this.wordList[j];
				}
				else
				{
					// Only a range that starts right after the kept entry's end can be merged; any
					// gap means a plain copy.
					if (this.wordList[i].DisconnectFile + 1 == this.wordList[j].AddOutline)
					{
						// Checks that names continue across the join: if entry i covers 10..12
						// with SelectTreeNode 5, then entry j must start at 13 with SelectTreeNode
						// 8.
						if (this.wordList[i].DisconnectFile - this.wordList[i].AddOutline + this.wordList[i].SelectTreeNode + 1 == this.wordList[j].SelectTreeNode)
						{
							if (this.wordList[i].DisposeMethod == AddinToken.syncObjectHandle ||
								this.wordList[i].DisposeMethod == AddinToken.firstNode)
							{
								// The merged width must stay within the same 16383 limit that
								// AddRangeInternal enforces.
								if (this.wordList[j].DisconnectFile - this.wordList[i].AddOutline <= 16383)
								{
									this.wordList[i].DisposeMethod = AddinToken.firstNode;
									this.wordList[i].ListPage = (ushort)(this.wordList[j].DisconnectFile - this.wordList[i].AddOutline);
									continue;
								}
							}
							else if (this.wordList[i].DisposeMethod == AddinToken.nodeInstance)
							{
								if (this.wordList[j].DisposeMethod == AddinToken.syncObjectHandle)
								{
									if (this.wordList[j].DisconnectFile - this.wordList[i].AddOutline <= 16383)
									{
										if (AddGroup(this.wordList[j].SelectTreeNode))
										{
											this.wordList[i].ListPage = (ushort)(this.wordList[j].DisconnectFile - this.wordList[i].AddOutline);
											continue;
										}

										this.wordList[++i] = this.wordList[j];
										continue;
									}
								}
							}
							
							if (this.wordList[i].DisposeMethod == AddinToken.nodeInstance &&
								this.wordList[j].DisposeMethod == AddinToken.firstNode)
							{
								this.wordList[++i] = this.wordList[j];
								continue;
							}

							this.wordList[++i] = this.wordList[j];
						}
						else
						{
							if (this.wordList[i].DisposeMethod == AddinToken.syncObjectHandle)
							{
								if (this.wordList[j].DisposeMethod == AddinToken.syncObjectHandle)
								{
									// The single bar evaluates both AddGroup calls, so each of
									// them runs.
									if (!(AddGroup(this.wordList[i].SelectTreeNode) | AddGroup(this.wordList[j].SelectTreeNode)))
									{
										this.wordList[i].DisposeMethod = AddinToken.nodeInstance;
										this.wordList[i].ListPage = (ushort)(this.wordList[j].DisconnectFile - this.wordList[i].AddOutline);
										this.wordList[i].SelectTreeNode = (ushort)(this.group.Count - 2);
										continue;
									}

									this.wordList[++i] = this.wordList[j];
									continue;
								}
							}
							else if (this.wordList[i].DisposeMethod == AddinToken.nodeInstance)
							{
								if (this.wordList[j].DisposeMethod == AddinToken.syncObjectHandle)
								{
									if (this.wordList[j].DisconnectFile - this.wordList[i].AddOutline <= 16383)
									{
										if (!AddGroup(this.wordList[j].SelectTreeNode))
										{
											this.wordList[i].ListPage = (ushort)(this.wordList[j].DisconnectFile - this.wordList[i].AddOutline);
											continue;
										}

										this.wordList[++i] = this.wordList[j];
										continue;
									}
								}
							}

							this.wordList[++i] = this.wordList[j];
						}
					}
					else
					{
						this.wordList[++i] = this.wordList[j];
					}
				}
			}
			// Drops the slots after the write index, since they hold entries already copied
			// forward or merged.
			this.wordList.RemoveRange(i + 1, this.wordList.Count - i - 1);
		}

		/// <summary>
		/// Builds a big-endian value one byte at a time, starting at offset nameLength and using at
		/// most four bytes. After k bytes it checks RangeArray entries whose DeployDatabase equals
		/// k and whose AddOutline..ListPage range holds the value. Bytes 0x81 0x40 are tested first
		/// as 0x81 with k=1, then as 0x8140 with k=2. If nothing matches, or no bytes remain,
		/// groupName is set to 1 and 0 is returned.
		/// </summary>
		internal int ReverseHackLookup(byte[] name, int nameLength, out int groupName)
		{
			int retVal = 0;
			int numLookup = Math.Min(name.Length - nameLength, 4);
			for (int i = 0; i < numLookup; i++)
			{
				retVal = (retVal << 8) | name[i + nameLength];
				for (int j = 0; j < this.range.Count; j++)
				{
					if (this.range[j].DeployDatabase == i + 1)
					{
						if (retVal >= this.range[j].AddOutline)
						{
							if (retVal <= this.range[j].ListPage)
							{
								groupName = i + 1;
								return retVal;
							}
						}
					}
				}
			}

			groupName = 1;
			return 0;
		}

		/// <summary>
		/// Binary search for the entry whose AddOutline..DisconnectFile range, both ends included,
		/// holds the code. The result is the offset into that entry plus SelectTreeNode: AddOutline
		/// 0x20, SelectTreeNode 1 and code 0x41 give 0x22. A nodeInstance entry turns that result
		/// into an index into group, and a handlerID entry always yields -1. A miss goes to the
		/// parent, or returns -1 when there is none.
		/// </summary>
		internal int Lookup(int character)
		{
			int low = 0, high = this.wordList.Count - 1;
			while (low <= high)
			{
				int mid = (low + high) >> 1;

				if (character < this.wordList[mid].AddOutline)
					high = mid - 1;
				else if (character > this.wordList[mid].DisconnectFile)
					low = mid + 1;
				else
				{
					int index = character - this.wordList[mid].AddOutline + this.wordList[mid].SelectTreeNode;

					if (this.wordList[mid].DisposeMethod == AddinToken.nodeInstance)
					{
						if (index < 0 || index >= this.group.Count)
							return -1;
						return this.group[index];
					}
					else if (this.wordList[mid].DisposeMethod == AddinToken.handlerID)
						return -1;
					else
						return index;
				}
			}

			if (this.parentNode != null)
				return this.parentNode.Lookup(character);

			return -1;
		}

		/// <summary>
		/// Uses the same search as Lookup, but writes results into groupList and returns how many
		/// it wrote; 0 means no result. Single-result cases need groupList to hold at least one
		/// element.
		/// </summary>
		internal int LookupAll(int character, int[] groupList)
		{
			int groupStart, i;
			int low = 0, high = this.wordList.Count - 1;
			while (low <= high)
			{
				int mid = (low + high) >> 1;

				if (character < this.wordList[mid].AddOutline)
					high = mid - 1;
				else if (character > this.wordList[mid].DisconnectFile)
					low = mid + 1;
				else
				{
					int index = character - this.wordList[mid].AddOutline + this.wordList[mid].SelectTreeNode;

					if (this.wordList[mid].DisposeMethod == AddinToken.nodeInstance)
					{
						if (index < 0 || index >= this.group.Count || groupList.Length < 1)
							return 0;
						groupList[0] = this.group[index];
						return 1;
					}
					else if (this.wordList[mid].DisposeMethod == AddinToken.handlerID)
					{
						// group[groupStart] holds a count, and the values follow it. The block
						// must end before the table does, and the count is cut down to
						// groupList.Length, so a two-slot array receives at most two values.
						groupStart = this.wordList[mid].SelectTreeNode;
						if (groupStart >= this.group.Count)
							return 0;
						int groupCount = this.group[groupStart];
						if (groupStart + groupCount >= this.group.Count)
							return 0;
						if (groupCount > groupList.Length)
							groupCount = groupList.Length;
						for (i = 0; i < groupCount; i++)
						{
							groupList[i] = this.group[groupStart + i + 1];
						}

						return groupCount;
					}
					else
					{
						if (groupList.Length < 1)
							return 0;
						groupList[0] = index;
						return 1;
					}
				}
			}

			if (this.parentNode != null)
				return this.parentNode.LookupAll(character, groupList);

			return 0;
		}

		/// <summary>
		/// Builds a mapping with one RangeArray entry made from first, and one wordList range
		/// covering every code from 0 to 65535 with names equal to the codes. AddRangeInternal
		/// splits that range into several chunks, and Normalize then sorts them and tries to merge
		/// them.
		/// </summary>
		internal static Deployment CreateFromRange(bool invert, int first)
		{
			Deployment retVal = new Deployment();
			retVal.Name = MivaFen.ClientSettings.CloneDirectory(618353) + (invert ? MivaFen.ClientSettings.CloneDirectory(80723) : MivaFen.ClientSettings.CloneDirectory(127527));
			retVal.Invert = invert;
			retVal.RangeArray.Add(new DialogTable((ushort)first, 0, ushort.MaxValue));
			retVal.AddRange(0, ushort.MaxValue, 0);
			retVal.Normalize();

			return retVal;
		}

		/// <summary>
		/// Reads tokens into a 16384-byte buffer until a negative length or a childWrapper token.
		/// Each token is decoded as UTF-8, trimmed and compared with fixed marker strings. Markers
		/// switch the runMap, ranges and negative modes and reset PdfDataObject; any other token
		/// adds a (value, byte length) pair to int16Queue. The result is always inverted and is
		/// normalized before it is returned.
		/// </summary>
		internal static Deployment CreateFromXml(MivaFen.Core.Cos.PdfCosStream rangeStream)
		{
			Deployment retVal = new Deployment();
			retVal.Invert = true;

			byte[] buffer = new byte[16384];
			bool ranges = false;
			bool negative = false;
			bool runMap = false;
			MivaFen.Core.PdfBlockStream decodedStream = rangeStream.DecodedStream as MivaFen.Core.PdfBlockStream;
			
			bool endOfObject = false;
			int stringDataType = 0, PdfDataObject = 0;
			ushort[] int16Queue = new ushort[128];
			XmlFileTable binaryReader = new XmlFileTable(decodedStream);

			NodeInfo tokenType = NodeInfo.childWrapper;
			while (!endOfObject)
			{
				stringDataType = binaryReader.DeleteNode(buffer, out tokenType);

				if (stringDataType < 0 || tokenType == NodeInfo.childWrapper)
				{
					endOfObject = true;
					break;
				}

				string asString = System.Text.Encoding.UTF8.GetString(buffer, 0, stringDataType).Trim();
                    
				if (asString == MivaFen.ClientSettings.CloneDirectory(618372))
				{
					runMap = true;
					PdfDataObject = 0;
					continue;
				}
				if (asString == MivaFen.ClientSettings.CloneDirectory(618411))
				{
					runMap = false;
					continue;
				}
				if (asString == MivaFen.ClientSettings.CloneDirectory(618446))
				{
					ranges = true;
					PdfDataObject = 0;
					continue;
				}
				if (asString == MivaFen.ClientSettings.CloneDirectory(618471))
				{
					negative = true;
					PdfDataObject = 0;
					continue;
				}
				else if (asString == MivaFen.ClientSettings.CloneDirectory(618498))
				{
					ranges = false;
					continue;
				}
				else if (asString == MivaFen.ClientSettings.CloneDirectory(618519))
				{
					negative = false;
					continue;
				}
				else if (runMap)
				{
					// In runMap mode two tokens fill four slots, which become a DialogTable of the
					// second token's byte length, the first value and the second value.
					int16Queue[PdfDataObject++] = NavigatePage(buffer, stringDataType);
					int16Queue[PdfDataObject++] = (ushort)stringDataType;

					if (PdfDataObject == 4)
					{
						retVal.RangeArray.Add(new DialogTable(int16Queue[1],
							int16Queue[0], int16Queue[2]));
						PdfDataObject = 0;
					}
				}
				else if (ranges | negative)
				{
					// Tokens of type nextGenerator are read as one or two raw big-endian bytes;
					// all other tokens are read as decimal text.
					if (tokenType == NodeInfo.nextGenerator)
					{
						int16Queue[PdfDataObject++] = NavigatePage(buffer, stringDataType);
					}
					else
					{
						int16Queue[PdfDataObject++] = (ushort)CleanSolution(buffer, stringDataType);
					}
						
					int16Queue[PdfDataObject++] = (ushort)stringDataType;

					// In ranges mode a pair of tokens maps one code (slot 0) to the name in slot 2
					// as a single-code entry.
					if (PdfDataObject == 4)
					{
						if (ranges)
						{
							retVal.AddRangeInternal(int16Queue[0], int16Queue[0], AddinToken.syncObjectHandle, int16Queue[2]);
							PdfDataObject = 0;
							continue;
						}
						else if (!negative)
						{
							PdfDataObject = 0;
						}
					}

					// In negative mode three tokens give low, high and a starting name, stored as
					// a firstNode range.
					if (PdfDataObject == 6)
					{
						if (negative)
						{
							retVal.AddRangeInternal(int16Queue[0], int16Queue[2], AddinToken.firstNode, int16Queue[4]);
						}

						PdfDataObject = 0;
						continue;
					}
				}
			}

			retVal.Normalize();

			return retVal;
		}

		/// <summary>
		/// Copies the next whitespace-separated word from the stream. Leading spaces, tabs, CR and
		/// LF are skipped, and copying stops at the first whitespace after content, at end of
		/// stream or when the buffer is full. The stopping whitespace byte is consumed, and the
		/// return value is the number of bytes written.
		/// </summary>
		private static int ListBuilder(Stream stream, byte[] contentBuffer)
		{
			int position = 0;
			int currentByte;
			bool boxingPending = false;

			while (position < contentBuffer.Length)
			{
				currentByte = stream.ReadByte();
				if (currentByte == -1)
					break;
				if (currentByte == 32 || currentByte == 10 || currentByte == 13 || currentByte == 9)
				{
					if (boxingPending)
						break;
					else
						continue;
				}

				contentBuffer[position++] = (byte)currentByte;
				boxingPending = true;
			}

			return position;
		}
		/// <summary>
		/// Reads one or two bytes as a big-endian number, so {0x12, 0x34} gives 0x1234; any other
		/// count gives 0.
		/// </summary>
		private static ushort NavigatePage(byte[] bytes, int count)
		{
			ushort low = 0;

			if (count == 1)
			{
				low = bytes[0];
			}
			else if (count == 2)
			{
				low = (ushort)(256 * bytes[0] + bytes[1]);
			}

			return low;
		}
		/// <summary>
		/// Adds up the digits from the last one backwards, with rising powers of ten: "123" gives 3
		/// + 20 + 100 = 123, and a length of zero gives 0.
		/// </summary>
		private static int CleanSolution(byte[] numericString, int numericStringLength)
		{
			int retVal = 0;
			int powerOfTen = 1;
			for (int i = numericStringLength - 1; i >= 0; i--)
			{
				retVal += (numericString[i] - (int)'0') * powerOfTen;
				powerOfTen *= 10;
			}

			return retVal;
		}

		/// <summary>
		/// Compares the name with fixed strings and calls the matching built-in factory; some
		/// factories answer to more than one name. An unmatched name throws NotSupportedException,
		/// with the name in the message.
		/// </summary>
		internal static Deployment SortBuilder(string Name)
		{
			Deployment retVal = null;

			if (Name == MivaFen.ClientSettings.CloneDirectory(618542))
				retVal = ClearServer();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618285))
				retVal = AttachConfig();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(67992))
				retVal = OpenMenuItem();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618606) ||
				Name == MivaFen.ClientSettings.CloneDirectory(618316))
				retVal = ReduceResource();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618643))
				retVal = Enable();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618680))
				retVal = ResolveAspect();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618730) ||
				Name == MivaFen.ClientSettings.CloneDirectory(618705))
				retVal = CloseDockingPane();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618805))
				retVal = HideTeltanex();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(68050))
				retVal = AllocateMethod();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618575))
				retVal = EnableAssembly();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(68079))
				retVal = GenerateImage();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618832))
				retVal = AllocateCondition();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618859))
				retVal = CleanDockingPane();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618946) ||
				Name == MivaFen.ClientSettings.CloneDirectory(619030))
				retVal = ResolveEmulator();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(619053) ||
				Name == MivaFen.ClientSettings.CloneDirectory(619070))
				retVal = SortTemplate();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618967))
				retVal = ConnectSymbol();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618988))
				retVal = ConnectIcon();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(67963))
				retVal = OpenMenuItem();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618888))
				retVal = HideGroup();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(619087))
				retVal = ResolveDisk();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(68023))
				retVal = IncreasePackage();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618917))
				retVal = SaveMenu();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(619009))
				retVal = CopyTreeNode();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618755))
				retVal = FreeServer();
			else if (Name == MivaFen.ClientSettings.CloneDirectory(618780))
				retVal = EnableToolbox();
			else
				throw new System.NotSupportedException(MivaFen.ClientSettings.CloneDirectory(619122) + Name + MivaFen.ClientSettings.CloneDirectory(619141));

			return retVal;
		}
	}
}

/*
 * Holds a character-code map in the style of PDF CMaps. Codespace entries say how many bytes make
 * one code, and a list of range entries turns a code into one or more numbers, with an optional
 * parent map consulted on a miss. Maps are built from a CMap stream by ConnectTemplate, as an
 * identity map by CloneCommand, or by name through ShowStub. Builders add ranges with
 * OrderFunction or DisconnectProcess and must then call FreeImage, which sorts and merges them so
 * the binary searches in IncreaseWindow and ExitActivator work. Callers split input bytes into
 * codes with ListActivity and then look each code up.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	internal partial class ToolboxOptions
	{
		/// <summary>
		/// Parent map. IncreaseWindow and ExitActivator fall back to it when no local range holds
		/// the code, and null ends the chain.
		/// </summary>
		private ToolboxOptions nodeInitialized;
		/// <summary>
		/// Range entries. EnableBuilder is the first code, AddFunction the span (last minus first),
		/// and OrderConnection is read as the last code. ReducePackage is either the first result
		/// or an index into outputDisposed, depending on FindGroup.
		/// </summary>
		private List<PluginDictionary> rootUri;
		/// <summary>
		/// Result values shared by list-backed ranges. QuoteTreeNode caps the list at 65536
		/// entries, so every index fits the ushort ReducePackage.
		/// </summary>
		private List<ushort> outputDisposed;
		private bool cancelMap;
		/// <summary>
		/// Codespace entries that ListActivity uses to decide how many bytes form one code.
		/// </summary>
		private List<DriveEventArgs> cancelDisposed;
		private string dataList;

		internal ToolboxOptions() 
		{
			this.cancelDisposed = new List<DriveEventArgs>();
			this.rootUri = new List<PluginDictionary>();
			this.outputDisposed = new List<ushort>();
		}

		/// <summary>
		/// Appends one value to outputDisposed. When the list already has 65536 entries it adds
		/// nothing and returns false, and callers then keep the entry separate instead of merging
		/// it.
		/// </summary>
		private bool QuoteTreeNode(ushort dataList) 
		{
			if (this.outputDisposed.Count >= 65536)
			{
				return false;
			}

			this.outputDisposed.Add(dataList);
			return true;
		}

		internal string OrderConnection
		{
			get { return this.dataList; }
			set { this.dataList = value; }
		}

		internal ToolboxOptions FindGroup
		{
			get { return this.nodeInitialized; }
			set { this.nodeInitialized = value; }
		}

		internal bool ReducePackage
		{
			get { return this.cancelMap; }
			set { this.cancelMap = value; }
		}

		internal List<DriveEventArgs> ExitToolbox
		{
			get { return this.cancelDisposed; }
		}

		internal List<PluginDictionary> ToggleToolbar
		{
			get { return this.rootUri; }
		}

		internal List<ushort> CloneOptions
		{
			get { return this.outputDisposed; }
		}

		/// <summary>
		/// Adds one range that maps codes dataList..nodeInitialized to results starting at
		/// cancelDisposed. An inverted range is ignored.
		/// </summary>
		internal void OrderFunction(ushort dataList, ushort nodeInitialized, ServerInfo cancelMap, ushort cancelDisposed) 
		{
			if (dataList > nodeInitialized)
			{
				return;
			}

			// Spans over 0x3FFF are split recursively, and the second half's result start advances
			// by the same 0x3FFF. Example: 0..40000 gives a piece at 0 with span 16383, and the
			// rest, starting at 16383 with span 23617, is split again.
			if ((nodeInitialized - dataList) > 0x3FFF)
			{
				this.OrderFunction(dataList, (ushort)(dataList + 0x3FFF), cancelMap, cancelDisposed);
				this.OrderFunction((ushort)(dataList + 0x3FFF), nodeInitialized, cancelMap, (ushort)(cancelDisposed + 0x3FFF));
				return;
			}
			else
			{
				var rootUri = new PluginDictionary();
				rootUri.FindGroup = cancelMap;
				rootUri.ReducePackage = cancelDisposed;
				rootUri.EnableBuilder = dataList;
				// AddFunction holds the span, not the count, so a single code gets 0.
				rootUri.AddFunction = (ushort)(nodeInitialized - dataList);

				this.rootUri.Add(rootUri);
			}
		}

		/// <summary>
		/// The kind comes from the span: equal bounds give ServerInfo.dataList (a single code), and
		/// anything else gives ServerInfo.nodeInitialized.
		/// </summary>
		internal void DisconnectProcess(ushort dataList, ushort nodeInitialized, ushort cancelMap)
		{
			ushort num1 = dataList;
			ushort num3 = nodeInitialized;

			ServerInfo num2;
			if ((nodeInitialized - dataList) != 0)
			{
				num2 = ServerInfo.nodeInitialized;
			}
			else
			{
				num2 = ServerInfo.dataList;
			}

			this.OrderFunction(num1, num3, num2, cancelMap);
		}

		/// <summary>
		/// Must run after all ranges are added. After sorting, it compacts the list in place:
		/// largerScope is the last kept entry and index1 the one being examined. Each entry is
		/// either merged into the kept one or copied to the next kept slot, and the tail is cut at
		/// the end.
		/// </summary>
		internal void FreeImage() 
		{
			// Zero or one entry needs no sorting or merging.
			if (this.rootUri.Count <= 1)
			{
				return;
			}

			this.rootUri.Sort(new Comparison<PluginDictionary>(PluginDictionary.ExitToolbox));
			int largerScope = 0;
			int index1 = 1;
			PluginDictionary rootUri2 = this.rootUri[index1];
			while (index1 < this.rootUri.Count)
			{
				// Entries of kind cancelDisposed are never merged.
				if (this.rootUri[index1].FindGroup == ServerInfo.cancelDisposed)
				{
					this.rootUri[++largerScope] = this.rootUri[index1];
				}
				else if (this.rootUri[largerScope].OrderConnection + 1 == this.rootUri[index1].EnableBuilder)
				{
					// The two entries touch in code space (the last end plus one is the new
					// start). This branch also needs their results to continue, e.g. 0x20→5
					// followed by 0x21→6, since 5 + 0 + 1 = 6.
					if (this.rootUri[largerScope].OrderConnection - this.rootUri[largerScope].EnableBuilder + (int) this.rootUri[largerScope].ReducePackage + 1 == (int) this.rootUri[index1].ReducePackage)
					{
						// Singles or plain ranges merge into one plain range while the combined
						// span stays at most 16383. The merged entry keeps its own start and
						// result start.
						if ((this.rootUri[largerScope].FindGroup == ServerInfo.dataList || this.rootUri[largerScope].FindGroup == ServerInfo.nodeInitialized) && this.rootUri[index1].OrderConnection - this.rootUri[largerScope].EnableBuilder <= 16383)
						{
							this.rootUri[largerScope].FindGroup = ServerInfo.nodeInitialized;
							this.rootUri[largerScope].AddFunction = (ushort) (this.rootUri[index1].OrderConnection - this.rootUri[largerScope].EnableBuilder);
						}
						else if (this.rootUri[largerScope].FindGroup == ServerInfo.cancelMap && this.rootUri[index1].FindGroup == ServerInfo.dataList && this.rootUri[index1].OrderConnection - this.rootUri[largerScope].EnableBuilder <= 16383)
						{
							// A list-backed entry grows by appending the single's result to
							// outputDisposed. If the list is full, the single is kept as its own
							// entry.
							if (this.QuoteTreeNode(this.rootUri[index1].ReducePackage))
							{
								this.rootUri[largerScope].AddFunction = (ushort) (this.rootUri[index1].OrderConnection - this.rootUri[largerScope].EnableBuilder);
							}
							else
							{
								this.rootUri[++largerScope] = this.rootUri[index1];
							}
						}
						else if (this.rootUri[largerScope].FindGroup == ServerInfo.cancelMap && this.rootUri[index1].FindGroup == ServerInfo.nodeInitialized)
						{
							this.rootUri[++largerScope] = this.rootUri[index1];
						}
						else
						{
							this.rootUri[++largerScope] = this.rootUri[index1];
						}
					}
					else if (this.rootUri[largerScope].FindGroup == ServerInfo.dataList && this.rootUri[index1].FindGroup == ServerInfo.dataList)
					{
						// Adjacent singles whose results do not continue, e.g. 0x20→5 and 0x21→9,
						// become one list-backed entry. Both 5 and 9 are appended, and
						// ReducePackage points at the 5 (Count - 2).
						if (this.QuoteTreeNode(this.rootUri[largerScope].ReducePackage) && this.QuoteTreeNode(this.rootUri[index1].ReducePackage))
						{
							this.rootUri[largerScope].FindGroup = ServerInfo.cancelMap;
							this.rootUri[largerScope].AddFunction = (ushort) (this.rootUri[index1].OrderConnection - this.rootUri[largerScope].EnableBuilder);
							this.rootUri[largerScope].ReducePackage = (ushort) (this.outputDisposed.Count - 2);
						}
						else
						{
							this.rootUri[++largerScope] = this.rootUri[index1];
						}
					}
					else if (this.rootUri[largerScope].FindGroup == ServerInfo.cancelMap && this.rootUri[index1].FindGroup == ServerInfo.dataList && this.rootUri[index1].OrderConnection - this.rootUri[largerScope].EnableBuilder <= 16383)
					{
						// Results that do not continue can still extend a list-backed entry one
						// single at a time, within the same 16383 span limit.
						if (this.QuoteTreeNode(this.rootUri[index1].ReducePackage))
						{
							this.rootUri[largerScope].AddFunction = (ushort) (this.rootUri[index1].OrderConnection - this.rootUri[largerScope].EnableBuilder);
						}
						else
						{
							this.rootUri[++largerScope] = this.rootUri[index1];
						}
					}
					else
					{
						this.rootUri[++largerScope] = this.rootUri[index1];
					}
				}
				else
				{
					this.rootUri[++largerScope] = this.rootUri[index1];
				}
				++index1;
			}
			// Drops the slots left behind by merged entries. Everything up to largerScope is the
			// compacted list.
			this.rootUri.RemoveRange(largerScope + 1, this.rootUri.Count - largerScope - 1);
		}

		/// <summary>
		/// Builds a code from offset nodeInitialized one byte at a time (big-endian, up to 4
		/// bytes). It stops at the first codespace entry with that byte count whose inclusive
		/// bounds hold the value, and cancelMap gets the byte count. Example: with a two-byte entry
		/// 0x8100..0x9FFF and no one-byte entry, bytes 81 40 give length 2 and code 0x8140. With no
		/// match it returns 0 and length 1.
		/// </summary>
		internal int ListActivity(byte[] dataList, int nodeInitialized, out int cancelMap)
		{
			int num1 = 0;
			int num2 = Math.Min(((int) dataList.Length) - nodeInitialized, 4);
			for (int index2 = 0; index2 < num2; ++index2)
			{
				num1 = (num1 << 8) | (int) dataList[index2 + nodeInitialized];
				for (int index1 = 0; index1 < this.cancelDisposed.Count; ++index1)
				{
					if (this.cancelDisposed[index1].PrintDirectory == index2 + 1 && num1 >= this.cancelDisposed[index1].EnableBuilder && num1 <= this.cancelDisposed[index1].AddFunction)
					{
						cancelMap = index2 + 1;
						return num1;
					}
				}
			}

			cancelMap = 1;
			return 0;
		}

		/// <summary>
		/// Binary search that assumes FreeImage left the ranges ordered and non-overlapping. On a
		/// hit, index4 is the offset from the range start plus ReducePackage. For a plain range
		/// 0x20..0x7E starting at result 1, code 0x41 gives 0x21 + 1 = 34.
		/// </summary>
		internal int IncreaseWindow(int dataList)
		{
			int index1, index3 = 0, index2 = this.rootUri.Count - 1;
			while (index3 <= index2)
			{
				index1 = (index3 + index2) >> 1;
				if (dataList < this.rootUri[index1].EnableBuilder)
				{
					index2 = index1 - 1;
				}
				else if (dataList > this.rootUri[index1].OrderConnection)
				{
					index3 = index1 + 1;
				}
				else
				{
					int index4 = dataList - this.rootUri[index1].EnableBuilder + this.rootUri[index1].ReducePackage;
					// For list-backed entries the same sum is an index into outputDisposed.
					if (this.rootUri[index1].FindGroup == ServerInfo.cancelMap)
					{
						return this.outputDisposed[index4];
					}
					// Entries of kind cancelDisposed give -1 here; ExitActivator reads their
					// values.
					if (this.rootUri[index1].FindGroup == ServerInfo.cancelDisposed)
					{
						return -1;
					}

					return index4;
				}
			}

			// With no local hit, the lookup defers to the parent map, or returns -1 if there is
			// none.
			if (this.nodeInitialized != null)
			{
				return this.nodeInitialized.IncreaseWindow(dataList);
			}

			return -1;
		}

		/// <summary>
		/// Runs the same search as IncreaseWindow, but writes the results into nodeInitialized and
		/// returns how many were written. A return of 0 means the code was found neither here nor
		/// in any parent.
		/// </summary>
		internal int ExitActivator(int dataList, int[] nodeInitialized)
		{
			int index1, index5 = 0, index4 = this.rootUri.Count - 1;
			while (index5 <= index4)
			{
				int index2 = (index5 + index4) >> 1;
				if (dataList < this.rootUri[index2].EnableBuilder)
				{
					index4 = index2 - 1;
					continue;
				}
				if (dataList > this.rootUri[index2].OrderConnection)
				{
					index5 = index2 + 1;
					continue;
				}
				
				int index3 = dataList - this.rootUri[index2].EnableBuilder + this.rootUri[index2].ReducePackage;
				if (this.rootUri[index2].FindGroup == ServerInfo.cancelMap)
				{
					nodeInitialized[0] = this.outputDisposed[index3];
					return 1;
				}
				if (this.rootUri[index2].FindGroup == ServerInfo.cancelDisposed)
				{
					// For these entries ReducePackage points at a count n in outputDisposed
					// followed by n values. All n are copied out whatever the code's offset, so
					// the caller's array must hold n entries.
					index3 = this.rootUri[index2].ReducePackage;
					for (index1 = 0; index1 < this.outputDisposed[index3]; ++index1)
					{
						nodeInitialized[index1] = this.outputDisposed[index3 + index1 + 1];
					}

					return this.outputDisposed[index3];
				}
				
				nodeInitialized[0] = index3;
				return 1;
			}

			if (this.nodeInitialized != null)
			{
				return this.nodeInitialized.ExitActivator(dataList, nodeInitialized);
			}

			return 0;
		}

		/// <summary>
		/// Builds an identity map named Identity-H or Identity-V. It has one codespace entry of
		/// nodeInitialized bytes covering 0..65535 and one range mapping every code to itself,
		/// which OrderFunction splits into pieces of span 0x3FFF at most.
		/// </summary>
		internal static ToolboxOptions CloneCommand(bool dataList, int nodeInitialized)
		{
			var toolboxOptions = new ToolboxOptions();
			toolboxOptions.OrderConnection = "Identity-" + (dataList ? "H" : "V");
			toolboxOptions.ReducePackage = dataList;
			toolboxOptions.ExitToolbox.Add(new DriveEventArgs((ushort)nodeInitialized, 0, ushort.MaxValue));
			toolboxOptions.DisconnectProcess(0, ushort.MaxValue, 0);
			toolboxOptions.FreeImage();
			return toolboxOptions;
		}

		/// <summary>
		/// Parses a CMap stream token by token. Keywords switch between the codespace, cidchar and
		/// cidrange sections. Inside a section each token puts its value and its byte length into
		/// nums, so nums holds value/length pairs and index1 counts the filled slots.
		/// </summary>
		internal static ToolboxOptions ConnectTemplate(MivaFen.Core.Cos.PdfCosStream dataList) 
		{
			var toolboxOptions = new ToolboxOptions();
			toolboxOptions.ReducePackage = true;
			var buffer = new byte[16384];
			bool flag1 = false;
			bool flag2 = false;
			bool flag3 = false;
			var dataStream = dataList.DecodedStream as MivaFen.Core.PdfBlockStream;
			bool flag4 = false;
			int num1;
			int index1 = 0;
			var nums = new ushort[128];
			var cmapStream = new CommandSettings(dataStream);
			AddinQueue requiredType = AddinQueue.propStoreList;
			while (!flag4)
			{
				// Parsing stops on a negative length or when the token type is
				// AddinQueue.propStoreList.
				num1 = cmapStream.ToggleToolbar(buffer, out requiredType);
				if (num1 < 0 || requiredType == AddinQueue.propStoreList)
				{
					flag4 = true;
					break;
				}

				string str = System.Text.Encoding.UTF8.GetString(buffer, 0, num1).Trim();
				if (str == "begincodespacerange")
				{
					flag3 = true;
					index1 = 0;
				}
				else if (str == "endcodespacerange")
				{
					flag3 = false;
				}
				else if (str == "begincidchar")
				{
					flag1 = true;
					index1 = 0;
				}
				else if (str == "begincidrange")
				{
					flag2 = true;
					index1 = 0;
				}
				else if (str == "endcidchar")
				{
					flag1 = false;
				}
				else if (str == "endcidrange")
				{
					flag2 = false;
				}
				else if (flag3)
				{
					// Two tokens (low, high) make one codespace entry. The byte length of the low
					// token sets how many bytes a code has.
					nums[index1++] = InsertDisk(buffer, num1);
					nums[index1++] = (ushort) num1;
					if (index1 == 4)
					{
						toolboxOptions.ExitToolbox.Add(new DriveEventArgs(nums[1], nums[0], nums[2]));
						index1 = 0;
					}
				}
				else if (flag1 || flag2)
				{
					// Tokens of type activeVariable are decoded as raw bytes and all others as
					// decimal digits, so one line can mix a byte code and a decimal result.
					if (requiredType == AddinQueue.activeVariable)
					{
						nums[index1++] = InsertDisk(buffer, num1);
					}
					else
					{
						nums[index1++] = (ushort) DisableBuilder(buffer, num1);
					}

					nums[index1++] = (ushort)num1;
					// A cidchar line is a code then a result, complete after two tokens (4 slots).
					// A cidrange line is low, high, result, and completes at 6 slots.
					if (index1 == 4)
					{
						if (flag1)
						{
							toolboxOptions.OrderFunction(nums[0], nums[0], ServerInfo.dataList, nums[2]);
							index1 = 0;
						}
						else if (!flag2)
						{
							index1 = 0;
						}
					}
					if (index1 == 6)
					{
						if (flag2)
						{
							toolboxOptions.OrderFunction(nums[0], nums[2], ServerInfo.nodeInitialized, nums[4]);
						}
						index1 = 0;
					}
				}
			}
			// Sorts and merges the ranges so the lookups can binary search.
			toolboxOptions.FreeImage();
			return toolboxOptions;
		}

		/// <summary>
		/// Reads one token from the stream into nodeInitialized. Leading spaces, tabs, CR and LF
		/// are skipped, and the token ends at the first such byte after it, at end of stream, or
		/// when the buffer is full. Returns the token length, which is 0 if only whitespace
		/// remained.
		/// </summary>
		private static int PublishDockingPane(System.IO.Stream dataList, byte[] nodeInitialized)
		{
			int index1 = 0;
			int num2 = 0;
			bool flag = false;
			while (index1 < nodeInitialized.Length)
			{
				num2 = dataList.ReadByte();
				if (num2 == -1)
				{
					break;
				}
				if (num2 == 32 || num2 == 10 || num2 == 13 || num2 == 9)
				{
					if (flag)
					{
						break;
					}
					continue;
				}
				nodeInitialized[index1++] = (byte)num2;
				flag = true;
			}

			return index1;
		}

		/// <summary>
		/// Returns the big-endian value of a 1- or 2-byte token, e.g. bytes 12 34 give 0x1234. Any
		/// other length gives 0.
		/// </summary>
		private static ushort InsertDisk(byte[] dataList, int nodeInitialized)
		{
			ushort num1 = 0;
			if (nodeInitialized == 1)
			{
				num1 = (ushort) dataList[0];
			}
			else if (nodeInitialized == 2)
			{
				num1 = (ushort) ((int) dataList[0] << 8 | (int) dataList[1]);
			}
			return num1;
		}

		/// <summary>
		/// Returns the decimal value of ASCII digits, with the last digit weighted 1: "123" gives
		/// 1*100 + 2*10 + 3. Non-digit bytes are not rejected.
		/// </summary>
		private static int DisableBuilder(byte[] dataList, int nodeInitialized)
		{
			int num1 = 0;
			int num2 = 1;
			for (int index = nodeInitialized - 1; index >= 0; --index)
			{
				num1 += ((int) dataList[index] - 48) * num2;
				num2 *= 10;
			}

			return num1;
		}

		/// <summary>
		/// Returns the map for a predefined CMap name given with its leading slash. Names that
		/// share a case share one builder, and any other name throws NotSupportedException.
		/// </summary>
		internal static ToolboxOptions ShowStub(string dataList)
		{
			ToolboxOptions mappingService;
			switch (dataList)
			{
				case "/GBK2K-H":
				case "/GBK2K-V":
					mappingService = DeployQueue();
					break;
				case "/GBK-EUC-H":
				case "/GBKp-EUC-H":
					mappingService = HideIcon();
					break;
				case "/KSC-EUC-H":
					mappingService = ReduceAssembly();
					break;
				case "/KSCms-UHC-H":
					mappingService = DeployNetwork();
					break;
				case "/KSCpc-EUC-H":
					mappingService = ReplaceView();
					break;
				case "/90ms-RKSJ-H":
				case "/90ms-RKSJ-V":
					mappingService = AllocateMenuItem();
					break;
				case "/83pv-RKSJ-H":
					mappingService = GenerateNetwork();
					break;
				case "/UniGB-UCS2-H":
					mappingService = ToggleDevice();
					break;
				case "/UniGB-UCS2-V":
					mappingService = FreeTeltanex();
					break;
				case "/UniKS-UCS2-H":
					mappingService = SelectXmlFile();
					break;
				case "/90msp-RKSJ-H":
					mappingService = ToggleDrive();
					break;
				case "/UniCNS-UCS2-H":
					mappingService = UnregisterDevice();
					break;
				case "/UniGB-UTF16-H":
					mappingService = PublishConnection();
					break;
				case "/UniJIS-UCS2-H":
				case "/UniJIS-UTF16-H":
					mappingService = ExitProcess();
					break;
				case "/UniJIS-UCS2-V":
					mappingService = QuoteDockingPane();
					break;
				case "/UniKS-UTF16-H":
					mappingService = AttachControl();
					break;
				case "/UniCNS-UTF16-H":
					mappingService = AllocateProject();
					break;
				case "/Adobe-GB1-UCS2":
					mappingService = RegisterAspect();
					break;
				case "/Adobe-CNS1-UCS2":
					mappingService = FormatImage();
					break;
				case "/UniJIS-UCS2-HW-H":
					mappingService = PublishDeployment();
					break;
				case "/Adobe-Japan1-UCS2":
				case "/Adobe-Japan2-UCS2":
					mappingService = UncheckIcon();
					break;
				case "/Adobe-Korea1-UCS2":
					mappingService = NavigateAssistant();
					break;
				default:
					throw new NotSupportedException();
			}

			return mappingService;
		}
	}
}

/*
 * Builds and queries a PDF CMap, which maps byte sequences in a content string to CIDs. A map
 * comes from parsing a CMap stream's codespace and CID sections (DisconnectBuilder), from an
 * identity generator (IncreaseStub), or from a named predefined map (DetachToolbox). Each entry is
 * recorded through CopyRegistry, and SearchActivator must then sort and merge the entries before
 * any lookup, because the lookups binary-search them. At lookup time, DisconnectStream cuts one
 * code from the bytes using the codespace ranges. DetachForm or BatchBuildOutline then turns that
 * code into CIDs and falls back to the parent map when the code is not found here.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
	internal partial class ProcessFactory
	{
		private string uriDisposed;
		/// <summary>
		/// Parent map that DetachForm and BatchBuildOutline consult when a code falls outside every
		/// local range.
		/// </summary>
		private ProcessFactory childFilter;
		private bool addressDisposed;
		/// <summary>
		/// Codespace ranges, each holding a byte count and the low and high code values;
		/// DisconnectStream tests only the ranges whose byte count equals the number of bytes read
		/// so far.
		/// </summary>
		private List<MenuItemContext> wrapperLength;
		/// <summary>
		/// Mapping entries, which must be kept sorted by start code and merged by SearchActivator
		/// before any binary-search lookup.
		/// </summary>
		private List<ActivityManager> outputCount;
		/// <summary>
		/// Shared value table, holding explicit CIDs for table-kind entries or a count followed by
		/// values for multi-value entries; entries refer to it by offset.
		/// </summary>
		private List<ushort> nextVariable;

		internal ProcessFactory()
		{
			this.wrapperLength = new List<MenuItemContext>();
			this.outputCount = new List<ActivityManager>();
			this.nextVariable = new List<ushort>();
		}

		internal string FormatSolution
		{
			get
			{
				return uriDisposed;
			}
			set
			{
				uriDisposed = value;
			}
		}

		internal ProcessFactory ClearConfig
		{
			get
			{
				return childFilter;
			}
			set
			{
				childFilter = value;
			}
		}

		internal bool SplitDeployment
		{
			get
			{
				return addressDisposed;
			}
			set
			{
				addressDisposed = value;
			}
		}

		internal List<MenuItemContext> OrderConnection
		{
			get
			{
				return wrapperLength;
			}
		}

		internal List<ActivityManager> RegisterWindow
		{
			get
			{
				return outputCount;
			}
		}

		internal List<ushort> DisposePage
		{
			get
			{
				return nextVariable;
			}
		}

		private bool LoadContext(ushort uriDisposed)
		{
			// The cap keeps every table index within ushort range, because entries store their
			// table offsets as ushort; returns false so callers keep the entry unmerged instead.
			if (nextVariable.Count >= 65536)
				return false;
			nextVariable.Add(uriDisposed);
			return true;
		}

		/// <summary>
		/// Records the inclusive range from uriDisposed to childFilter with the given kind and
		/// starting value, splitting any span over 16383 into chunks that share their boundary
		/// code. Example: 0..65535 becomes 0-16383, 16383-32766, 32766-49149, 49149-65532 and
		/// 65532-65535, with each chunk's value advanced by 16383.
		/// </summary>
		internal void CopyRegistry(ushort uriDisposed, ushort childFilter, ConnectionCollection addressDisposed, ushort wrapperLength)
		{
			if (uriDisposed > childFilter)
				return;
			else if (childFilter - uriDisposed > 16383)
			{
				// The split branch runs only when uriDisposed is below 49152, so uriDisposed +
				// 16383 cannot wrap.
				CopyRegistry(uriDisposed, (ushort)(uriDisposed + 16383), addressDisposed, wrapperLength);
				CopyRegistry((ushort)(uriDisposed + 16383), childFilter, addressDisposed, (ushort)(wrapperLength + 16383));
				return;
			}

			ActivityManager SaveBuilder = new ActivityManager();
			SaveBuilder.ChangeMenuItem = uriDisposed;
			// Stores the length, meaning end minus start, rather than the end code, so a single
			// code has length 0.
			SaveBuilder.NavigateAction = (ushort)(childFilter - uriDisposed);
			SaveBuilder.ClearConfig = addressDisposed;
			SaveBuilder.SplitDeployment = wrapperLength;
			outputCount.Add(SaveBuilder);
		}

		internal void FreeIcon(ushort uriDisposed, ushort childFilter, ushort addressDisposed)
		{
			// A zero-length span is stored as a single-code entry, and anything longer as a linear
			// range.
			CopyRegistry(uriDisposed, childFilter, (childFilter - uriDisposed) == 0 ? ConnectionCollection.uriDisposed : ConnectionCollection.childFilter, addressDisposed);
		}

		/// <summary>
		/// Sorts the entries, then compacts them in place. idx marks the last kept entry, and each
		/// later entry is either folded into it or copied to idx+1. Merging extends a range only
		/// while its span stays within 16383. Example: 0x20→1, 0x21→5, 0x22→2 are three single
		/// entries that become one table entry over 0x20-0x22 with table values [1,5,2].
		/// </summary>
		internal void SearchActivator()
		{
			if (outputCount.Count <= 1)
				return;

			outputCount.Sort(ActivityManager.OrderConnection);

			int idx = 0;
			ActivityManager RedoActivity = outputCount[1];

			//Merge ranges whenever possible.
			for (int i = 1; i < outputCount.Count; i++)
			{
				// Multi-value entries, and entries that do not start right after the kept entry's
				// end, are never merged.
				if ((outputCount[i].ClearConfig == ConnectionCollection.wrapperLength) || (outputCount[idx].FormatSolution + 1 != outputCount[i].ChangeMenuItem))
				{
					outputCount[++idx] = outputCount[i];
					continue;
				}

				// Holds when the kept entry's last value plus one equals the next entry's starting
				// value, so the values continue without a gap.
				if ((outputCount[idx].FormatSolution - outputCount[idx].ChangeMenuItem + outputCount[idx].SplitDeployment + 1) == outputCount[i].SplitDeployment)
				{
					// A single or linear entry followed by a continuing one becomes a single
					// linear range.
					if (((outputCount[idx].ClearConfig == ConnectionCollection.uriDisposed) || (outputCount[idx].ClearConfig == ConnectionCollection.childFilter)) && ((outputCount[i].FormatSolution - outputCount[idx].ChangeMenuItem) <= 16383))
					{
						outputCount[idx].ClearConfig = ConnectionCollection.childFilter;
						outputCount[idx].NavigateAction = (ushort)(outputCount[i].FormatSolution - outputCount[idx].ChangeMenuItem);
						continue;
					}
					// A table entry absorbs a following single code by appending its value to the
					// table.
					if ((outputCount[idx].ClearConfig == ConnectionCollection.addressDisposed) && ((outputCount[i].ClearConfig == ConnectionCollection.uriDisposed)))
					{
						if (outputCount[i].FormatSolution - outputCount[idx].ChangeMenuItem <= 16383)
						{
							if (LoadContext(outputCount[i].SplitDeployment))
								outputCount[idx].NavigateAction = (ushort)(outputCount[i].FormatSolution - outputCount[idx].ChangeMenuItem);
							else
								outputCount[++idx] = outputCount[i];
						}
						else
						{
							outputCount[++idx] = outputCount[i];
						}
						continue;
					}
					if ((outputCount[idx].ClearConfig == ConnectionCollection.addressDisposed) && (outputCount[i].ClearConfig == ConnectionCollection.childFilter))
					{
						outputCount[++idx] = outputCount[i];
						continue;
					}
					outputCount[++idx] = outputCount[i];
					continue;
				}

				// Two adjacent single codes whose values do not continue are both pushed to the
				// table, and the kept entry becomes a table entry pointing at the first of them.
				if ((outputCount[idx].ClearConfig == ConnectionCollection.uriDisposed) && (outputCount[i].ClearConfig == ConnectionCollection.uriDisposed))
				{
					if (LoadContext(outputCount[idx].SplitDeployment) && LoadContext(outputCount[i].SplitDeployment))
					{
						outputCount[idx].ClearConfig = ConnectionCollection.addressDisposed;
						outputCount[idx].NavigateAction = (ushort)(outputCount[i].FormatSolution - outputCount[idx].ChangeMenuItem);
						outputCount[idx].SplitDeployment = (ushort)(nextVariable.Count - 2);
					}
					else
					{
						outputCount[++idx] = outputCount[i];
					}

					continue;
				}
				// Extends an existing table entry with a following single code even when its value
				// does not continue.
				if (outputCount[idx].ClearConfig == ConnectionCollection.addressDisposed)
				{
					if ((outputCount[i].ClearConfig == ConnectionCollection.uriDisposed) && (((outputCount[i].FormatSolution - outputCount[idx].ChangeMenuItem)) <= 16383))
					{
						if (LoadContext(outputCount[i].SplitDeployment))
							outputCount[idx].NavigateAction = (ushort)(outputCount[i].FormatSolution - outputCount[idx].ChangeMenuItem);
						else
							outputCount[++idx] = outputCount[i];
					}
					else
					{
						outputCount[++idx] = outputCount[i];
					}
					continue;
				}

				outputCount[++idx] = outputCount[i];
			}
			// Drops the slots left behind after compaction.
			outputCount.RemoveRange(idx + 1, outputCount.Count - idx - 1);
		}

		/// <summary>
		/// Reads up to 4 bytes big-endian from offset childFilter, and after each byte checks the
		/// codespace ranges for that byte length. Example: bytes 81 40 with a two-byte range
		/// 8140-9FFC return 0x8140 and set the length to 2, provided no one-byte range holds 0x81.
		/// </summary>
		internal int DisconnectStream(byte[] uriDisposed, int childFilter, out int addressDisposed)
		{
			int Page = 0;

			int CheckSolution = Math.Min(uriDisposed.Length - childFilter, 4);
			for (int i = 0; i < CheckSolution; i++)
			{
				Page = (Page << 8) | uriDisposed[i + childFilter];

				int SolutionToolbox = 0;
				while (SolutionToolbox < wrapperLength.Count)
				{
					if ((wrapperLength[SolutionToolbox].SaveBuilder == (i + 1)) && (Page >= wrapperLength[SolutionToolbox].ChangeMenuItem) && (Page <= wrapperLength[SolutionToolbox].NavigateAction))
					{
						addressDisposed = i + 1;
						return Page;
					}

					SolutionToolbox++;
				}
			}

			// When nothing matches, or the offset is at or past the end, this returns code 0 and
			// consumes one byte, so callers always advance.
			addressDisposed = 1;
			return 0;
		}

		/// <summary>
		/// Binary-searches the sorted entries for the code and returns a single CID: table entries
		/// read the table at the code's offset, linear entries return the code's offset plus the
		/// base, and multi-value entries give -1. The method defers to the parent map only when no
		/// range holds the code.
		/// </summary>
		internal int DetachForm(int uriDisposed)
		{
			int EditIdentity = 0;
			int ChangeFilter = outputCount.Count - 1;
			while (EditIdentity <= ChangeFilter)
			{
				int ConfigureStyle = (EditIdentity + ChangeFilter) >> 1;
				if (uriDisposed < outputCount[ConfigureStyle].ChangeMenuItem)
				{
					ChangeFilter = ConfigureStyle - 1;
				}
				else if (uriDisposed > outputCount[ConfigureStyle].FormatSolution)
				{
					EditIdentity = ConfigureStyle + 1;
				}
				else
				{
					// The code's position within the range plus the stored value; this is the CID
					// for linear entries and the table index for table entries.
					int UpdateStub = ((uriDisposed - outputCount[ConfigureStyle].ChangeMenuItem) + outputCount[ConfigureStyle].SplitDeployment);
					if (outputCount[ConfigureStyle].ClearConfig == ConnectionCollection.addressDisposed)
						return nextVariable[UpdateStub];
					else if (outputCount[ConfigureStyle].ClearConfig == ConnectionCollection.wrapperLength)
						return -1;
					return UpdateStub;
				}
			}

			if (childFilter != null)
				return childFilter.DetachForm(uriDisposed);

			return -1;
		}

		/// <summary>
		/// Same search as DetachForm, but writes the CIDs into childFilter and returns how many it
		/// wrote: 0 when unmapped, 1 for most entries. The array must be large enough for the
		/// longest multi-value list.
		/// </summary>
		internal int BatchBuildOutline(int uriDisposed, int[] childFilter)
		{
			int ConnectionStyle = 0;
			int MergeContext = outputCount.Count - 1;
			while (ConnectionStyle <= MergeContext)
			{
				int BasicPane = (ConnectionStyle + MergeContext) >> 1;
				if (uriDisposed < outputCount[BasicPane].ChangeMenuItem)
				{
					MergeContext = BasicPane - 1;
				}
				else if (uriDisposed > outputCount[BasicPane].FormatSolution)
				{
					ConnectionStyle = BasicPane + 1;
				}
				else
				{
					int HideInput = ((uriDisposed - outputCount[BasicPane].ChangeMenuItem) + outputCount[BasicPane].SplitDeployment);
					if (outputCount[BasicPane].ClearConfig == ConnectionCollection.addressDisposed)
					{
						childFilter[0] = nextVariable[HideInput];
						return 1;
					}
					else if (outputCount[BasicPane].ClearConfig == ConnectionCollection.wrapperLength)
					{
						// For multi-value entries, the table at the stored offset holds a count
						// followed by that many values.
						int DeleteSolution = outputCount[BasicPane].SplitDeployment;
						for (int k = 0; k < nextVariable[DeleteSolution]; k++)
							childFilter[k] = nextVariable[DeleteSolution + k + 1];
						return nextVariable[DeleteSolution];
					}
					childFilter[0] = HideInput;
					return 1;
				}
			}

			if (this.childFilter != null)
				return this.childFilter.BatchBuildOutline(uriDisposed, childFilter);

			return 0;
		}

		/// <summary>
		/// Builds an identity map named Identity-H or Identity-V. It has one codespace of
		/// childFilter bytes covering 0-65535 and a linear map where each code is its own CID,
		/// which CopyRegistry splits into chunks.
		/// </summary>
		internal static ProcessFactory IncreaseStub(bool uriDisposed, int childFilter)
		{
			ProcessFactory DeletePage = new ProcessFactory();
			DeletePage.FormatSolution = "Identity-" + ((uriDisposed) ? "H" : "V");
			DeletePage.SplitDeployment = uriDisposed;
			DeletePage.OrderConnection.Add(new MenuItemContext((ushort)childFilter, (ushort)0, (ushort)65535));
			DeletePage.FreeIcon(0, 65535, 0);
			DeletePage.SearchActivator();
			return DeletePage;
		}

		/// <summary>
		/// Parses a CMap stream token by token. Section keywords toggle codespace, cidchar and
		/// cidrange modes, and the tokens inside a section are collected in pairs of (value, byte
		/// length) in BeginDevice. The merge pass runs once parsing stops.
		/// </summary>
		internal static ProcessFactory DisconnectBuilder(PdfCosStream uriDisposed)
		{
			ProcessFactory EditContext = new ProcessFactory();
			EditContext.SplitDeployment = true;
			// Token buffer; ProcessHelper.RegisterWindow fills it and returns the token length.
			byte[] AddContext = new byte[16 * 1024];

			bool UpdateSelection = false;
			bool NextHandler = false;
			bool EditHandler = false;

			PdfBlockStream DuplicateVariable = uriDisposed.DecodedStream as PdfBlockStream;

			bool CloseStyle = false;

			int OpenPane = 0;
			int FilterStyle = 0;

			ushort[] BeginDevice = new ushort[128];

			ProcessHelper CheckMenu = new ProcessHelper(DuplicateVariable);
			ReferenceManager SortCommand = ReferenceManager.nextCancel;

			while (CloseStyle == false)
			{
				OpenPane = CheckMenu.RegisterWindow(AddContext, out SortCommand);

				// A negative length or the nextCancel token kind ends parsing.
				if ((OpenPane < 0) || (SortCommand == ReferenceManager.nextCancel))
				{
					CloseStyle = true;
					break;
				}

				string FindSelection = Encoding.UTF8.GetString(AddContext, 0, OpenPane).Trim();

				if (FindSelection == "begincodespacerange")
				{
					EditHandler = true;
					FilterStyle = 0;
				}
				else if (FindSelection == "endcodespacerange")
				{
					EditHandler = false;
				}
				else if (FindSelection == "begincidchar")
				{
					UpdateSelection = true;
					FilterStyle = 0;
				}
				else if (FindSelection == "begincidrange")
				{
					NextHandler = true;
					FilterStyle = 0;
				}
				else if (FindSelection == "endcidchar")
				{
					UpdateSelection = false;
				}
				else if (FindSelection == "endcidrange")
				{
					NextHandler = false;
				}
				else if (EditHandler)
				{
					// Codespace bounds are read as big-endian bytes. After two tokens (four slots)
					// a range is added using the low bound's byte length as its code width.
					BeginDevice[FilterStyle++] = AddPane(AddContext, OpenPane);
					BeginDevice[FilterStyle++] = (ushort)OpenPane;

					if (FilterStyle == 4)
					{
						EditContext.OrderConnection.Add(new MenuItemContext(BeginDevice[1], BeginDevice[0], BeginDevice[2]));
						FilterStyle = 0;
					}
				}
				else if (UpdateSelection || NextHandler)
				{
					// activeVersion tokens are taken as byte strings, and all others as decimal
					// numbers, so a CID written as 1234 is parsed by CloseCommand.
					if (SortCommand == ReferenceManager.activeVersion)
					{
						BeginDevice[FilterStyle++] = AddPane(AddContext, OpenPane);
					}
					else
					{
						BeginDevice[FilterStyle++] = (ushort)CloseCommand(AddContext, OpenPane);
					}

					BeginDevice[FilterStyle++] = (ushort)OpenPane;

					if (FilterStyle == 4)
					{
						// A cidchar entry is complete after two tokens, a code and its CID.
						if (UpdateSelection)
						{
							EditContext.CopyRegistry(BeginDevice[0], BeginDevice[0], ConnectionCollection.uriDisposed, BeginDevice[2]);
							FilterStyle = 0;
						}
						else if (NextHandler == false)
						{
							FilterStyle = 0;
						}
					}

					// A cidrange entry is complete after three tokens: the low code, the high code
					// and the starting CID.
					if (FilterStyle == 6)
					{
						if (NextHandler)
							EditContext.CopyRegistry(BeginDevice[0], BeginDevice[2], ConnectionCollection.childFilter, BeginDevice[4]);
						FilterStyle = 0;
					}
				}
			}

			EditContext.SearchActivator();

			return EditContext;
		}

		/// <summary>
		/// Reads one whitespace-delimited token from the stream into childFilter, skipping leading
		/// spaces, tabs and line breaks. It stops at the next whitespace, at end of stream, or when
		/// the buffer is full, and returns the byte count.
		/// </summary>
		private static int AllocateDialog(Stream uriDisposed, byte[] childFilter)
		{
			int CopyBookmark = 0;
			int MergeOutline = 0;
			bool PerformDeployment = false;
			
			while (CopyBookmark < childFilter.Length)
			{
				MergeOutline = uriDisposed.ReadByte();
				if (MergeOutline == -1)
					break;

				if ((MergeOutline == ' ') || (MergeOutline == '\n') || (MergeOutline == '\r') || (MergeOutline == '\t'))
				{
					if (PerformDeployment == false)
						continue;
					break;
				}

				childFilter[CopyBookmark++] = unchecked((byte)MergeOutline);
				PerformDeployment = true;
			}
			return CopyBookmark;
		}

		/// <summary>
		/// Reads a token as a big-endian number when it is one or two bytes long; any other length
		/// yields 0.
		/// </summary>
		private static ushort AddPane(byte[] uriDisposed, int childFilter)
		{
			ushort GetScenario = 0;

			if (childFilter == 1)
				GetScenario = uriDisposed[0];
			else if (childFilter == 2)
				GetScenario = (ushort)(uriDisposed[0] * 256 + uriDisposed[1]);

			return GetScenario;
		}

		/// <summary>
		/// Reads the token as ASCII decimal digits without checking them. Example: "123" gives 3*1
		/// + 2*10 + 1*100 = 123.
		/// </summary>
		private static int CloseCommand(byte[] uriDisposed, int childFilter)
		{
			int HandleContext = 0;
			int ConvertLine = 1;

			for (int i = childFilter - 1; i >= 0; i--)
			{
				HandleContext += ((uriDisposed[i] - 48) * ConvertLine);
				ConvertLine = ConvertLine * 10;
			}

			return HandleContext;
		}

		/// <summary>
		/// Maps a predefined CMap name, given with its leading slash, to the method that builds
		/// that map; several names share one builder.
		/// </summary>
		internal static ProcessFactory DetachToolbox(string uriDisposed)
		{
			ProcessFactory PrintSolution = null;

			switch (uriDisposed)
			{
				case "/UniCNS-UTF16-H": PrintSolution = Disconnect(); break;
				case "/Adobe-CNS1-UCS2": PrintSolution = CheckPane(); break;
				case "/Adobe-Japan1-UCS2": PrintSolution = SortGroup(); break;
				case "/Adobe-Japan2-UCS2": PrintSolution = SortGroup(); break;
				case "/83pv-RKSJ-H": PrintSolution = EditOutline(); break;
				case "/90ms-RKSJ-V": PrintSolution = DetachCommand(); break;
				case "/90ms-RKSJ-H": PrintSolution = DetachCommand(); break;
				case "/KSCpc-EUC-H": PrintSolution = QuoteDevice(); break;
				case "/KSCms-UHC-H": PrintSolution = NavigateLine(); break;
				case "/90msp-RKSJ-H": PrintSolution = HideIcon(); break;
				case "/UniCNS-UCS2-H": PrintSolution = SortIcon(); break;
				case "/UniGB-UCS2-V": PrintSolution = DisposeCommand(); break;
				case "/UniGB-UCS2-H": PrintSolution = FindProcess(); break;
				case "/UniGB-UTF16-H": PrintSolution = UpdateToolbox(); break;
				case "/UniJIS-UCS2-HW-H": PrintSolution = ChangeEmulator(); break;
				case "/UniJIS-UTF16-H": PrintSolution = SelectStub(); break;
				case "/GBK-EUC-H": PrintSolution = HideActivator(); break;
				case "/GBKp-EUC-H": PrintSolution = HideActivator(); break;
				case "/GBK2K-H": PrintSolution = DeleteComponent(); break;
				case "/GBK2K-V": PrintSolution = DeleteComponent(); break;
				case "/UniJIS-UCS2-H": PrintSolution = SelectStub(); break;
				case "/UniKS-UCS2-H": PrintSolution = ShowAction(); break;
				case "/Adobe-Korea1-UCS2": PrintSolution = CopyContext(); break;
				case "/KSC-EUC-H": PrintSolution = ConnectSelection(); break;
				case "/UniKS-UTF16-H": PrintSolution = ProcessMenu(); break;
				case "/Adobe-GB1-UCS2": PrintSolution = CopySolution(); break;
				// Names without a builder are rejected here rather than returning null.
				default:
					throw new NotSupportedException();
			}
			return PrintSolution;
		}				
	}
}

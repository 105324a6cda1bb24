/*
 * Builds and queries a table that maps byte-sequence codes to numeric values. Code-space entries
 * in DisconnectControl tell DisableEditor how many bytes (1 to 4) form one code. Mapping entries
 * in TestProcess each cover a run of codes and say how to turn a code into a value: add an offset,
 * read from the shared ExitStub pool, or read a counted list from that pool. Builders fill both
 * lists, either from parsed stream tokens or as an identity table, then must call PrintOutline so
 * that entries are sorted and merged. Only after that do PrintToolbar and DisposeAddin work, using
 * binary search; when they miss, they fall back to the ExtractOutline chain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
	internal partial class BuilderService
	{
		private string activeMessage;

		/// <summary>
		/// Fallback table that PrintToolbar and DisposeAddin ask when no entry here covers a code;
		/// it can chain further.
		/// </summary>
		private BuilderService nextReason;

		private bool activeLock;

		/// <summary>
		/// Code-space entries. DisableEditor reads CheckPath as a byte count and
		/// GeneratePane/RemoveFunction as the inclusive bounds of the code.
		/// </summary>
		private List<ProcessType> caption;

		/// <summary>
		/// Mapping entries: start code, span, kind and target. They must be sorted by PrintOutline
		/// before any lookup.
		/// </summary>
		private List<ConfigFactory> colorAvailable;

		/// <summary>
		/// Shared pool of ushort values. Table-kind entries and caption-kind entries index into it
		/// through ConnectToolbox.
		/// </summary>
		private List<ushort> @lock;

		internal BuilderService()
		{
			this.caption = new List<ProcessType>();
			this.colorAvailable = new List<ConfigFactory>();
			this.@lock = new List<ushort>();
		}

		internal string FindFunction
		{
			get
			{
				return this.activeMessage;
			}
			set
			{
				this.activeMessage = value;
			}
		}

		internal BuilderService ExtractOutline
		{
			get
			{
				return this.nextReason;
			}
			set
			{
				this.nextReason = value;
			}
		}

		internal bool ConnectToolbox
		{
			get
			{
				return this.activeLock;
			}
			set
			{
				this.activeLock = value;
			}
		}

		/// <summary>
		/// Only a getter is exposed; builders add entries to the returned list in place.
		/// </summary>
		internal List<ProcessType> DisconnectControl
		{
			get
			{
				return this.caption;
			}
		}

		internal List<ConfigFactory> TestProcess
		{
			get
			{
				return this.colorAvailable;
			}
		}

		internal List<ushort> ExitStub
		{
			get
			{
				return this.@lock;
			}
		}

		/// <summary>
		/// Appends to the pool and returns false once it holds 65536 values, because pool indices
		/// are kept in ushort fields.
		/// </summary>
		private bool ViewFunction(ushort activeMessage)
		{
			if (this.@lock.Count >= 65536)
			{
				return false;
			}
			this.@lock.Add(activeMessage);
			return true;
		}

		/// <summary>
		/// Adds a mapping from codes activeMessage..nextReason to a target that starts at caption.
		/// Input with start greater than end is ignored.
		/// </summary>
		internal void ProcessTeltanex(ushort activeMessage, ushort nextReason, ContextSerializer activeLock, ushort caption)
		{
			if (activeMessage > nextReason)
			{
				return;
			}
			// Spans above 16383 are split recursively, with the target moved forward by the same
			// amount. For example, 0..40000 gives 0..16383, then 16383..32766 (target +16383),
			// then 32766..40000 (target +32766).
			if (nextReason - activeMessage > 16383)
			{
				this.ProcessTeltanex(activeMessage, (ushort)((int)activeMessage + 16383), activeLock, caption);
				this.ProcessTeltanex((ushort)((int)activeMessage + 16383), nextReason, activeLock, (ushort)((int)caption + 16383));
				return;
			}
			this.colorAvailable.Add(new ConfigFactory
			{
				GeneratePane = activeMessage,
				RemoveFunction = (ushort)((int)nextReason - (int)activeMessage),
				ExtractOutline = activeLock,
				ConnectToolbox = caption
			});
		}

		/// <summary>
		/// A zero-width range is stored as a single-code entry; anything wider is stored as a
		/// contiguous range.
		/// </summary>
		internal void UpdateBitmap(ushort activeMessage, ushort nextReason, ushort activeLock)
		{
			this.ProcessTeltanex(activeMessage, nextReason, (nextReason - activeMessage == 0) ? ContextSerializer.activeMessage : ContextSerializer.nextReason, activeLock);
		}

		/// <summary>
		/// Sorts the entries, then compacts them in place. last marks the entry being built, index
		/// scans ahead, and the tail is trimmed at the end.
		/// </summary>
		internal void PrintOutline()
		{
			if (this.colorAvailable.Count <= 1)
			{
				return;
			}
			this.colorAvailable.Sort(new Comparison<ConfigFactory>(ConfigFactory.DisconnectControl));
			int last = 0;
			int index = 1;
			while (index < this.colorAvailable.Count)
			{
				// Caption-kind entries are never merged with their neighbours; they are only kept.
				if (this.colorAvailable[index].ExtractOutline == ContextSerializer.caption)
				{
					this.colorAvailable[++last] = this.colorAvailable[index];
				}
				else if (this.colorAvailable[last].FindFunction + 1 == this.colorAvailable[index].GeneratePane)
				{
					// Targets are contiguous when the next target follows the last one's end.
					// Example: last covers 10..12 with target 100, so 12-10+100+1 = 103, and index
					// must have target 103.
					if ((int)(this.colorAvailable[last].FindFunction - this.colorAvailable[last].GeneratePane + this.colorAvailable[last].ConnectToolbox + 1) == (int)this.colorAvailable[index].ConnectToolbox)
					{
						// A single or range entry followed by a contiguous one becomes a range, as
						// long as the total span stays within 16383.
						if ((this.colorAvailable[last].ExtractOutline == ContextSerializer.activeMessage || this.colorAvailable[last].ExtractOutline == ContextSerializer.nextReason) && (int)(this.colorAvailable[index].FindFunction - this.colorAvailable[last].GeneratePane) <= 16383)
						{
							this.colorAvailable[last].ExtractOutline = ContextSerializer.nextReason;
							this.colorAvailable[last].RemoveFunction = (ushort)((int)this.colorAvailable[index].FindFunction - (int)this.colorAvailable[last].GeneratePane);
						}
						else if (this.colorAvailable[last].ExtractOutline == ContextSerializer.activeLock && this.colorAvailable[index].ExtractOutline == ContextSerializer.activeMessage && (int)(this.colorAvailable[index].FindFunction - this.colorAvailable[last].GeneratePane) <= 16383)
						{
							// A table entry absorbs a following single code only if that code's
							// target can still be added to the pool.
							if (this.ViewFunction(this.colorAvailable[index].ConnectToolbox))
							{
								this.colorAvailable[last].RemoveFunction = (ushort)((int)this.colorAvailable[index].FindFunction - (int)this.colorAvailable[last].GeneratePane);
							}
							else
							{
								this.colorAvailable[++last] = this.colorAvailable[index];
							}
						}
						else
						{
							this.colorAvailable[++last] = this.colorAvailable[index];
						}
					}
					else if (this.colorAvailable[last].ExtractOutline == ContextSerializer.activeMessage && this.colorAvailable[index].ExtractOutline == ContextSerializer.activeMessage)
					{
						// Two adjacent single codes with unrelated targets become a table: both
						// targets are pushed to the pool, and ConnectToolbox points to the first
						// of the two.
						if (this.ViewFunction(this.colorAvailable[last].ConnectToolbox) && this.ViewFunction(this.colorAvailable[index].ConnectToolbox))
						{
							this.colorAvailable[last].ExtractOutline = ContextSerializer.activeLock;
							this.colorAvailable[last].RemoveFunction = (ushort)((int)this.colorAvailable[index].FindFunction - (int)this.colorAvailable[last].GeneratePane);
							this.colorAvailable[last].ConnectToolbox = (ushort)(this.@lock.Count - 2);
						}
						else
						{
							this.colorAvailable[++last] = this.colorAvailable[index];
						}
					}
					else if (this.colorAvailable[last].ExtractOutline == ContextSerializer.activeLock && this.colorAvailable[index].ExtractOutline == ContextSerializer.activeMessage && (int)(this.colorAvailable[index].FindFunction - this.colorAvailable[last].GeneratePane) <= 16383)
					{
						if (!this.ViewFunction(this.colorAvailable[index].ConnectToolbox))
						{
							this.colorAvailable[last].RemoveFunction = (ushort)((int)this.colorAvailable[index].FindFunction - (int)this.colorAvailable[last].GeneratePane);
						}
						else
						{
							this.colorAvailable[++last] = this.colorAvailable[index];
						}
					}
					else
					{
						this.colorAvailable[++last] = this.colorAvailable[index];
					}
				}
				else
				{
					this.colorAvailable[++last] = this.colorAvailable[index];
				}
				index++;
			}
			// Drops the slots left behind once merged entries were folded into earlier ones.
			this.colorAvailable.RemoveRange(last + 1, this.colorAvailable.Count - last - 1);
		}

		/// <summary>
		/// Reads up to 4 bytes big-endian starting at offset nextReason, and stops at the first
		/// prefix that fits a code-space entry of that byte length. Example: bytes 0x81 0x40 with
		/// an entry of length 2 and bounds 0x8140..0x9FFC give no 1-byte match, then match 0x8140
		/// with activeLock = 2. If nothing matches, or the offset is at the end, it returns 0 with
		/// length 1.
		/// </summary>
		internal int DisableEditor(byte[] activeMessage, int nextReason, out int activeLock)
		{
			int code = 0;
			int limit = Math.Min(activeMessage.Length - nextReason, 4);
			int i = 0;
			while (i < limit)
			{
				code = (code << 8 | (int)activeMessage[i + nextReason]);
				int j = 0;
				while (j < this.caption.Count)
				{
					if (this.caption[j].CheckPath == i + 1 && code >= (int)this.caption[j].GeneratePane && code <= (int)this.caption[j].RemoveFunction)
					{
						activeLock = i + 1;
						return code;
					}
					j++;
				}
				i++;
			}
			activeLock = 1;
			return 0;
		}

		/// <summary>
		/// Returns one value for a code, or -1 when the code is not mapped or maps to a
		/// caption-kind list.
		/// </summary>
		internal int PrintToolbar(int activeMessage)
		{
			int low = 0;
			int high = this.colorAvailable.Count - 1;
			while (low <= high)
			{
				// Binary search by start code; an entry matches when the code lies between
				// GeneratePane and FindFunction.
				int mid = low + high >> 1;
				if (activeMessage < (int)this.colorAvailable[mid].GeneratePane)
				{
					high = mid - 1;
				}
				else
				{
					if (activeMessage <= (int)this.colorAvailable[mid].FindFunction)
					{
						// Position within the entry plus its target. Example: an entry starting at
						// 0x20 with target 1 maps code 0x41 to 0x41-0x20+1 = 34.
						int offset = activeMessage - (int)this.colorAvailable[mid].GeneratePane + (int)this.colorAvailable[mid].ConnectToolbox;
						if (this.colorAvailable[mid].ExtractOutline == ContextSerializer.activeLock)
						{
							// For table entries, that sum is an index into the pool rather than
							// the value itself.
							return (int)this.@lock[offset];
						}
						if (this.colorAvailable[mid].ExtractOutline == ContextSerializer.caption)
						{
							return -1;
						}
						return offset;
					}
					low = mid + 1;
				}
			}
			if (this.nextReason != null)
			{
				return this.nextReason.PrintToolbar(activeMessage);
			}
			return -1;
		}

		/// <summary>
		/// Writes every value for a code into nextReason and returns how many it wrote, or 0 when
		/// unmapped. The caller's array must be large enough for the longest caption list.
		/// </summary>
		internal int DisposeAddin(int activeMessage, int[] nextReason)
		{
			int low = 0;
			int high = this.colorAvailable.Count - 1;
			while (low <= high)
			{
				int mid = low + high >> 1;
				if (activeMessage < (int)this.colorAvailable[mid].GeneratePane)
				{
					high = mid - 1;
				}
				else
				{
					if (activeMessage <= (int)this.colorAvailable[mid].FindFunction)
					{
						int offset = activeMessage - (int)this.colorAvailable[mid].GeneratePane + (int)this.colorAvailable[mid].ConnectToolbox;
						if (this.colorAvailable[mid].ExtractOutline == ContextSerializer.activeLock)
						{
							nextReason[0] = (int)this.@lock[offset];
							return 1;
						}
						if (this.colorAvailable[mid].ExtractOutline == ContextSerializer.caption)
						{
							// Caption entries point to a pool slot that holds a count, followed by
							// that many values.
							int start = (int)this.colorAvailable[mid].ConnectToolbox;
							for (int i = 0; i < (int)this.@lock[start]; i++)
							{
								nextReason[i] = (int)this.@lock[start + i + 1];
							}
							return (int)this.@lock[start];
						}
						nextReason[0] = offset;
						return 1;
					}
					else
					{
						low = mid + 1;
					}
				}
			}
			if (this.nextReason != null)
			{
				return this.nextReason.DisposeAddin(activeMessage, nextReason);
			}
			return 0;
		}

		/// <summary>
		/// Builds an identity table: a single code space of width nextReason covering 0..65535, and
		/// codes 0..65535 mapped to themselves. UpdateBitmap splits that span into pieces of at
		/// most 16383 codes, and PrintOutline cannot merge them back because of the same limit.
		/// </summary>
		internal static BuilderService ResolveSelection(bool activeMessage, int nextReason)
		{
			BuilderService builderService = new BuilderService();
			builderService.FindFunction = ProjectOptions.HideConnection(44724) + ((!activeMessage) ? ProjectOptions.HideConnection(30553) : ProjectOptions.HideConnection(30511));
			builderService.ConnectToolbox = activeMessage;
			builderService.DisconnectControl.Add(new ProcessType((ushort)nextReason, 0, ushort.MaxValue));
			builderService.UpdateBitmap(0, ushort.MaxValue, 0);
			builderService.PrintOutline();
			return builderService;
		}

		/// <summary>
		/// Parses the decoded stream token by token. Fixed marker tokens open and close three
		/// sections. Code-space tokens come in pairs of low and high. The other two sections give
		/// either (code, value) pairs or (low, high, value) triples. Values are collected in values
		/// as (value, token length) pairs, so count advances by two per token.
		/// </summary>
		internal static BuilderService DisconnectIcon(PdfCosStream activeMessage)
		{
			BuilderService builderService = new BuilderService();
			builderService.ConnectToolbox = true;
			byte[] buffer = new byte[16384];
			bool inChars = false;
			bool inRanges = false;
			bool inCodeSpace = false;
			PdfBlockStream pdfBlockStream = activeMessage.DecodedStream as PdfBlockStream;
			bool done = false;
			int length = 0;
			int count = 0;
			ushort[] values = new ushort[128];
			NodeHelper nodeHelper = new NodeHelper(pdfBlockStream);
			DiskSite diskSite = DiskSite.pathMap;
			while (!done)
			{
				// A negative length or the pathMap token kind ends parsing.
				length = nodeHelper.TestProcess(buffer, out diskSite);
				if (length < 0 || diskSite == DiskSite.pathMap)
				{
					done = true;
					break;
				}
				string text = Encoding.UTF8.GetString(buffer, 0, length).Trim();
				if (text == ProjectOptions.HideConnection(44743))
				{
					inCodeSpace = true;
					count = 0;
				}
				else if (text == ProjectOptions.HideConnection(44782))
				{
					inCodeSpace = false;
				}
				else if (text == ProjectOptions.HideConnection(44817))
				{
					inChars = true;
					count = 0;
				}
				else if (text == ProjectOptions.HideConnection(44842))
				{
					inRanges = true;
					count = 0;
				}
				else if (text == ProjectOptions.HideConnection(44869))
				{
					inChars = false;
				}
				else if (text == ProjectOptions.HideConnection(44890))
				{
					inRanges = false;
				}
				else if (inCodeSpace)
				{
					// After two tokens, adds a code space whose byte width is the first token's
					// length, with the two token values as its bounds.
					values[count++] = BuilderService.AttachForm(buffer, length);
					values[count++] = (ushort)length;
					if (count == 4)
					{
						builderService.DisconnectControl.Add(new ProcessType(values[1], values[0], values[2]));
						count = 0;
					}
				}
				else if (inChars || inRanges)
				{
					// Tokens of kind previousColor are read as raw bytes; any other token is read
					// as a decimal number.
					if (diskSite == DiskSite.previousColor)
					{
						values[count++] = BuilderService.AttachForm(buffer, length);
					}
					else
					{
						values[count++] = (ushort)BuilderService.SaveSolution(buffer, length);
					}
					values[count++] = (ushort)length;
					if (count == 4)
					{
						if (inChars)
						{
							// Two tokens complete a single-code mapping: the value of the first
							// token maps to the value of the second.
							builderService.ProcessTeltanex(values[0], values[0], ContextSerializer.activeMessage, values[2]);
							count = 0;
						}
						else if (!inRanges)
						{
							count = 0;
						}
					}
					if (count == 6)
					{
						if (inRanges)
						{
							// Three tokens complete a range: first..second maps to a target
							// starting at the third.
							builderService.ProcessTeltanex(values[0], values[2], ContextSerializer.nextReason, values[4]);
						}
						count = 0;
					}
				}
			}
			builderService.PrintOutline();
			return builderService;
		}

		/// <summary>
		/// Reads one whitespace-delimited token into nextReason. Leading space, LF, CR and tab are
		/// skipped, and the delimiter that ends the token is consumed. The read stops at end of
		/// stream or when the buffer is full, and the method returns the token length.
		/// </summary>
		private static int ListMethod(Stream activeMessage, byte[] nextReason)
		{
			int count = 0;
			int value = 0;
			bool started = false;
			while (count < nextReason.Length)
			{
				value = activeMessage.ReadByte();
				if (value == -1)
				{
					break;
				}
				if (value == 32 || value == 10 || value == 13 || value == 9)
				{
					if (!started)
					{
						continue;
					}
					break;
				}
				else
				{
					nextReason[count++] = (byte)value;
					started = true;
				}
			}
			return count;
		}

		/// <summary>
		/// Reads a 1- or 2-byte big-endian value; for example, bytes 0x12 0x34 give 4660. Any other
		/// length gives 0.
		/// </summary>
		private static ushort AttachForm(byte[] activeMessage, int nextReason)
		{
			ushort result = 0;
			if (nextReason == 1)
			{
				result = (ushort)activeMessage[0];
			}
			else if (nextReason == 2)
			{
				result = (ushort)(256 * (int)activeMessage[0] + (int)activeMessage[1]);
			}
			return result;
		}

		/// <summary>
		/// Parses the first nextReason bytes as decimal digits, from right to left; "123" gives 3*1
		/// + 2*10 + 1*100. Every byte is taken as a digit by subtracting '0'.
		/// </summary>
		private static int SaveSolution(byte[] activeMessage, int nextReason)
		{
			int value = 0;
			int factor = 1;
			for (int i = nextReason - 1; i >= 0; i--)
			{
				value += (int)(activeMessage[i] - 48) * factor;
				factor *= 10;
			}
			return value;
		}

		/// <summary>
		/// Selects a prebuilt table by comparing the name against fixed strings; some tables accept
		/// two names. An unknown name throws NotSupportedException, and its message includes the
		/// name.
		/// </summary>
		internal static BuilderService InsertTemplate(string activeMessage)
		{
			BuilderService result;
			if (activeMessage == ProjectOptions.HideConnection(41509))
			{
				result = BuilderService.AttachSolution();
			}
			else if (activeMessage == ProjectOptions.HideConnection(41542))
			{
				result = BuilderService.OrderConnection();
			}
			else if (activeMessage == ProjectOptions.HideConnection(41573) || activeMessage == ProjectOptions.HideConnection(41610))
			{
				result = BuilderService.ChangeAddin();
			}
			else if (activeMessage == ProjectOptions.HideConnection(41647))
			{
				result = BuilderService.BatchBuildAction();
			}
			else if (activeMessage == ProjectOptions.HideConnection(44975))
			{
				result = BuilderService.DeleteDeployment();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45000) || activeMessage == ProjectOptions.HideConnection(45025))
			{
				result = BuilderService.LoadImage();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45100))
			{
				result = BuilderService.OpenPackage();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45208))
			{
				result = BuilderService.IncreaseReference();
			}
			else if (activeMessage == ProjectOptions.HideConnection(44913))
			{
				result = BuilderService.UpdateAddin();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45127))
			{
				result = BuilderService.QuoteAssembly();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45154))
			{
				result = BuilderService.ReplaceServer();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45237))
			{
				result = BuilderService.ListActivity();
			}
			else if (activeMessage == ProjectOptions.HideConnection(41352) || activeMessage == ProjectOptions.HideConnection(45416))
			{
				result = BuilderService.PublishMenu();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45439) || activeMessage == ProjectOptions.HideConnection(45456))
			{
				result = BuilderService.AllocateResource();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45353))
			{
				result = BuilderService.ChangeToolbox();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45374))
			{
				result = BuilderService.CloneDeployment();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45266) || activeMessage == ProjectOptions.HideConnection(44944))
			{
				result = BuilderService.SaveXmlFile();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45295))
			{
				result = BuilderService.EnableMenu();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45473))
			{
				result = BuilderService.ReplaceResource();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45050))
			{
				result = BuilderService.SearchBuilder();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45395))
			{
				result = BuilderService.SearchRegistry();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45075))
			{
				result = BuilderService.UnregisterGroup();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45324))
			{
				result = BuilderService.DeleteTemplate();
			}
			else if (activeMessage == ProjectOptions.HideConnection(45181))
			{
				result = BuilderService.UpdateProject();
			}
			else
			{
				throw new NotSupportedException(ProjectOptions.HideConnection(45508) + activeMessage + ProjectOptions.HideConnection(45527));
			}
			return result;
		}
	}
}

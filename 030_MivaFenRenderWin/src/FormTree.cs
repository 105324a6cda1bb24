/*
 * Builds and queries a table that maps input byte codes to glyph or character values for
 * rendering. Ranges collects the accepted code widths that LookupGid uses to cut codes out of a
 * byte buffer, and UnicodeRanges holds mapping ranges that LookupUnicode and AmpleUnicode
 * binary-search, falling back to the Parent table. GlyphStates is a shared value pool that some
 * ranges index into. Builders (Execute, RetrieveFromToUnicode) fill ranges through ListItem and
 * must call JoinList last, because lookups rely on the sorted, merged order it leaves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
	internal partial class FormTree
	{
		private string _name;
		private FormTree _parent;
		private bool _inverse;
		/// <summary>
		/// Code-width ranges: each entry pairs a byte count (IncreaseXmlFile) with an inclusive low
		/// and high code; LookupGid only checks them.
		/// </summary>
		private List<RegistryEventArgs> _yourselves;
		/// <summary>
		/// Mapping ranges: start code, span length, kind and offset; kept sorted by JoinList so the
		/// lookups can binary-search them.
		/// </summary>
		private List<DiskManager> _subtrees;
		/// <summary>
		/// Value pool that parentCaption ranges index into, and that handlerEnabled ranges read as
		/// a count followed by that many values.
		/// </summary>
		private List<ushort> _causes;


		internal FormTree()
		{
			_yourselves = new List<RegistryEventArgs>();
			_subtrees = new List<DiskManager>();
			_causes = new List<ushort>();
		}



		internal string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		internal FormTree Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		internal bool Inverse
		{
			get { return _inverse; }
			set { _inverse = value; }
		}

		internal List<RegistryEventArgs> Ranges
		{
			get { return _yourselves; }
		}

		internal List<DiskManager> UnicodeRanges
		{
			get { return _subtrees; }
		}

		internal List<ushort> GlyphStates
		{
			get { return _causes; }
		}


		/// <summary>
		/// Appends a value to the pool and refuses once it holds 0x10000 entries, so every pool
		/// index still fits in a ushort offset.
		/// </summary>
		private bool ImplementGlyph(ushort gi)
		{
			if (_causes.Count >= 0x10000)
			{
				return false;
			}
			
			_causes.Add(gi);
			return true;
		}

		/// <summary>
		/// Adds one mapping range from gi0 to gi1 inclusive; reversed bounds are ignored, and the
		/// stored length is gi1 - gi0, so a single code has length 0.
		/// </summary>
		internal void ListItem(ushort gi0, ushort gi1, ProcessDictionary kind, ushort offset)
		{
			if (gi0 > gi1)
			{
				return;
			}

			// Spans wider than 0x3fff are split recursively, e.g. 0..0x5000 becomes 0..0x3fff plus
			// a call starting at 0x3fff with the offset advanced by 0x3fff.
			if (gi1 - gi0 > 0x3fff)
			{
				ListItem(gi0, (ushort)(gi0 + 0x3fff), kind, offset);
				ListItem((ushort)(gi0 + 0x3fff), gi1, kind, (ushort)(offset + 0x3fff));
				return;
			}

			DiskManager range = new DiskManager();
			range.NavigateSelection = gi0;
			range.GenerateTreeNode = (ushort)(gi1 - gi0);
			range.HideBuilder = kind;
			range.ListProject = offset;

			_subtrees.Add(range);
		}

		internal void ListItemIGD(ushort gi0, ushort gi1, ushort delta)
		{
			// A single code gets kind 0 and a wider span gets generator; either way delta is
			// stored as the offset added to (code - start).
			ListItem(gi0, gi1, (gi1 - gi0 == 0 ? 0 : ProcessDictionary.generator), delta);
		}


		/// <summary>
		/// Sorts the ranges and then compacts them in place: j is the index of the last kept range
		/// and i reads the next one, so only neighbours are ever compared.
		/// </summary>
		internal void JoinList()
		{
			if (_subtrees.Count <= 1)
			{
				return;
			}

			// Sorting must come first, because merging checks only adjacent entries and the
			// lookups need the sorted order.
			_subtrees.Sort(new Comparison<DiskManager>(DiskManager.FormatBookmark));

			int j = 0;

			int i = 1;
			DiskManager range1 = _subtrees[i];

			while (i < _subtrees.Count)
			{
				DiskManager range0 = _subtrees[j];
				DiskManager next = _subtrees[i];

				// handlerEnabled ranges are always kept as they are and never merged.
				if (next.HideBuilder == ProcessDictionary.handlerEnabled)
				{
					_subtrees[++j] = next;
				}
				else if (range0.OrderStub + 1 == next.NavigateSelection)
				{
					// Offsets continue when range0's offset plus its length plus one equals next's
					// offset, e.g. 10..12 at offset 100 followed by 13..15 at 103 becomes one
					// generator range 10..15 of length 5.
					if (range0.OrderStub - range0.NavigateSelection + range0.ListProject + 1 == next.ListProject)
					{
						if ((range0.HideBuilder == 0 || range0.HideBuilder == ProcessDictionary.generator)
							&& next.OrderStub - range0.NavigateSelection <= 0x3fff)
						{
							range0.HideBuilder = ProcessDictionary.generator;
							range0.GenerateTreeNode = (ushort)(next.OrderStub - range0.NavigateSelection);
						}
						else if (range0.HideBuilder == ProcessDictionary.parentCaption && next.HideBuilder == 0
							&& next.OrderStub - range0.NavigateSelection <= 0x3fff)
						{
							if (ImplementGlyph(next.ListProject))
							{
								range0.GenerateTreeNode = (ushort)(next.OrderStub - range0.NavigateSelection);
							}
							else
							{
								_subtrees[++j] = next;
							}
						}
						else
						{
							_subtrees[++j] = next;
						}
					}
					else
					{
						if (range0.HideBuilder == 0 && next.HideBuilder == 0)
						{
							if (!(ImplementGlyph(range0.ListProject) | ImplementGlyph(next.ListProject)))
							{
								// The merged pair becomes a pool-indexed range whose offset points
								// at the two values just appended, Count - 2.
								range0.HideBuilder = ProcessDictionary.parentCaption;
								range0.GenerateTreeNode = (ushort)(next.OrderStub - range0.NavigateSelection);
								range0.ListProject = (ushort)(_causes.Count - 2);
							}
							else
							{
								_subtrees[++j] = next;
							}
						}
						else if (range0.HideBuilder == ProcessDictionary.parentCaption && next.HideBuilder == 0
							&& next.OrderStub - range0.NavigateSelection <= 0x3fff)
						{
							if (!ImplementGlyph(next.ListProject))
							{
								range0.GenerateTreeNode = (ushort)(next.OrderStub - range0.NavigateSelection);
							}
							else
							{
								_subtrees[++j] = next;
							}
						}
						else
						{
							_subtrees[++j] = next;
						}
					}
				}
				else
				{
					_subtrees[++j] = next;
				}

				++i;
			}
		}

		/// <summary>
		/// Reads up to four bytes big-endian and, after each byte, checks the code-width ranges
		/// with exactly that many bytes, returning the first code inside one. E.g. bytes 01 23 with
		/// a two-byte range 0000-ffff: after one byte the value 1 has no one-byte range, then
		/// 0x0123 matches and consumed is 2.
		/// </summary>
		internal int LookupGid(byte[] buf, int offset, out int consumed)
		{
			int gi = 0;

			for (int k = 0, loop = Math.Min(buf.Length - offset, 4); k < loop; ++k)
			{
				gi = (gi << 8) | buf[k + offset];

				for (int j = 0; j < _yourselves.Count; ++j)
				{
					if (_yourselves[j].IncreaseXmlFile == k + 1)
					{
						if (gi >= _yourselves[j].NavigateSelection)
						{
							if (gi <= _yourselves[j].GenerateTreeNode)
							{
								consumed = k + 1;
								return gi;
							}
						}
					}
				}
			}

			// When no width matches, 0 is returned with one byte consumed, so the caller still
			// moves forward.
			consumed = 1;
			return 0;
		}

		/// <summary>
		/// Binary-searches the sorted ranges for the one holding gi and computes gi - start +
		/// offset, e.g. a generator range 0x20..0x7e at offset 0x20 maps 0x41 to 0x41.
		/// </summary>
		internal int LookupUnicode(int gi)
		{
			int a = 0;
			int b = _subtrees.Count - 1;

			while (a <= b)
			{
				int index = (a + b) >> 1;

				if (gi < _subtrees[index].NavigateSelection)
				{
					b = index - 1;
				}
				else if (gi > _subtrees[index].OrderStub)
				{
					a = index + 1;
				}
				else
				{
					int i = 0;

					i = gi - _subtrees[index].NavigateSelection + _subtrees[index].ListProject;

					// For pool-indexed ranges the computed value is an index into GlyphStates
					// rather than the result.
					if (_subtrees[index].HideBuilder == ProcessDictionary.parentCaption)
					{

						return _causes[i];
					}

					if (_subtrees[index].HideBuilder == ProcessDictionary.handlerEnabled)
					{
						return -1;

					}

					return i;
				}
			}

			// Codes not found here are looked up in the Parent chain, and -1 is returned once that
			// chain ends.
			if (Parent != null)
			{
				return Parent.LookupUnicode(gi);
			}

			return -1;
		}

		/// <summary>
		/// Like LookupUnicode but writes the results into unicodes and returns how many it wrote, 0
		/// when nothing maps; for a single result the array needs at least one slot.
		/// </summary>
		internal int AmpleUnicode(int gi, int[] unicodes)
		{
			int a = 0;
			int b = _subtrees.Count - 1;

			int u = 0;

			while (a <= b)
			{
				int index = (a + b) >> 1;

				if (gi < _subtrees[index].NavigateSelection)
				{
					b = index - 1;
				}
				else if (gi > _subtrees[index].OrderStub)
				{
					a = index + 1;
				}
				else
				{
					u = gi - _subtrees[index].NavigateSelection + _subtrees[index].ListProject;

					if (_subtrees[index].HideBuilder == ProcessDictionary.parentCaption)
					{
						unicodes[0] = _causes[u];
						return 1;
					}

					if (_subtrees[index].HideBuilder == ProcessDictionary.handlerEnabled)
					{
						// Here the offset points at a count stored in the pool, followed by the
						// values themselves.
						int count = _subtrees[index].ListProject;

						if (count >= _causes.Count)
						{
							return 0;
						}

						// The copy is limited by the stored count, the array length and the values
						// left in the pool.
						int n = Math.Min(Math.Min((int)_causes[count], unicodes.Length), _causes.Count - count - 1);

						for (int i = 0; i < n; ++i)
						{
							unicodes[i] = _causes[count + i + 1];
						}

						return n;
					}

					unicodes[0] = u;
					return 1;
				}
			}

			if (Parent != null)
			{
				return Parent.AmpleUnicode(gi, unicodes);
			}

			return 0;
		}

		/// <summary>
		/// Builds an identity table: one code width of codeBytes over 0..0xffff, and an offset-0
		/// generator span that ListItem splits into chunks before JoinList merges them.
		/// </summary>
		internal static FormTree Execute(bool inverse, int codeBytes)
		{
			FormTree cmap = new FormTree();
			cmap.Name = ProjectList.DeployAspect(44724) + (inverse ? ProjectList.DeployAspect(30511) : ProjectList.DeployAspect(30553));
			cmap.Inverse = inverse;


			cmap.Ranges.Add(new RegistryEventArgs((ushort)codeBytes, 0, 0xffff));
			cmap.ListItemIGD(0, 0xffff, 0);


			cmap.JoinList();
			return cmap;
		}

		/// <summary>
		/// Parses a CMap stream token by token: marker tokens switch between three modes, and the
		/// operand tokens between them are collected in buf until a full entry is ready.
		/// </summary>
		internal static FormTree RetrieveFromToUnicode(PdfCosStream cmapStream)
		{
			FormTree cmap = new FormTree();

			cmap.Inverse = true;

			byte[] arr = new byte[16384];

			bool inCidRange = false;
			bool inCodeSpaceRange = false;
			bool inNotDefRange = false;

			PdfBlockStream stream = cmapStream.DecodedStream as PdfBlockStream;
			bool eof = false;
			int c = 0;
			int i = 0;
			ushort[] buf = new ushort[128];

			StoreList parser = new StoreList(stream);
			TeltanexLoader type = TeltanexLoader.nameHandle;

			while (!eof)
			{
				c = parser.SaveNode(arr, out type);

				// A negative length or a nameHandle token ends parsing.
				if (c < 0 || type == TeltanexLoader.nameHandle)
				{
					eof = true;
					break;
				}

				string token = System.Text.Encoding.UTF8.GetString(arr, 0, c).Trim();

				if (token == ProjectList.DeployAspect(44743))
				{
					inCidRange = true;
					i = 0;
				}
				else if (token == ProjectList.DeployAspect(44782))
				{
					inCidRange = false;
				}
				else if (token == ProjectList.DeployAspect(44817))
				{
					inCodeSpaceRange = true;
					i = 0;

				}
				else if (token == ProjectList.DeployAspect(44842))
				{
					inNotDefRange = true;
					i = 0;
				}
				else if (token == ProjectList.DeployAspect(44869))
				{
					inCodeSpaceRange = false;
				}
				else if (token == ProjectList.DeployAspect(44890))
				{
					inNotDefRange = false;
				}
				else if (inCidRange)
				{
					// Each operand takes two slots, its value and its byte length, so i == 4 means
					// two operands have been read; the first operand's length becomes the width of
					// the range.
					buf[i++] = CapitalizeString(arr, c);
					buf[i++] = (ushort)c;

					if (i == 4)
					{
						cmap.Ranges.Add(new RegistryEventArgs(buf[1], buf[0], buf[2]));
						i = 0;
					}
				}
				else if (inCodeSpaceRange | inNotDefRange)
				{
					// firstWindow tokens are decoded as 1-2 raw bytes and other tokens as decimal
					// digits.
					if (type == TeltanexLoader.firstWindow)
					{
						buf[i++] = CapitalizeString(arr, c);
					}
					else
					{
						buf[i++] = (ushort)FuzzCode(arr, c);
					}

					buf[i++] = (ushort)c;

					if (i == 4)
					{
						if (inCodeSpaceRange)
						{
							cmap.ListItem(buf[0], buf[0], ProcessDictionary.versionAvailable, buf[2]);
							i = 0;
						}
						else
						{
							if (!inNotDefRange)
							{
								i = 0;
							}
						}

					}

					// The other mode needs three operands (six slots): low, high and the offset
					// for a generator range.
					if (i == 6)
					{
						if (inNotDefRange)
						{
							cmap.ListItem(buf[0], buf[2], ProcessDictionary.generator, buf[4]);
						}
						i = 0;
					}
				}
			}

			// Lookups need the sorted, merged ranges that JoinList leaves.
			cmap.JoinList();
			return cmap;
		}


		// Reads the next whitespace-delimited token into buf and returns its length.
		private static int SkipWhitespace(Stream stream, byte[] buf)
		{
			int n = 0;
			int b = 0;
			bool eat = false;

			while (n < buf.Length)
			{
				b = stream.ReadByte();
				if (b == -1)
				{
					break;
				}
				if (b == 32 || b == 10 || b == 13 || b == 9)
				{
					if (!eat)
					{
						continue;
					}
					break;
				}

				buf[n++] = (byte)b;
				eat = true;
			}

			return n;
		}


		/// <summary>
		/// Returns a one-byte token as its value and a two-byte token big-endian (bytes 12 34 give
		/// 0x1234); any other length gives 0.
		/// </summary>
		private static ushort CapitalizeString(byte[] buf, int complete)
		{
			ushort x = 0;

			if (complete == 1)
			{
				x = buf[0];
			}
			else if (complete == 2)
			{
				x = (ushort)((buf[0] << 8) | buf[1]);
			}
			return x;
		}

		/// <summary>
		/// Reads the bytes as ASCII decimal digits, taking each byte minus 48 times its place
		/// value, so "123" gives 1*100 + 2*10 + 3 = 123.
		/// </summary>
		private static int FuzzCode(byte[] d, int n)
		{
			int x = 0;
			int j = 1;

			for (int i = n - 1; i >= 0; --i)
			{
				x += (d[i] - 48) * j;
				j *= 10;
			}
			return x;
		}

		/// <summary>
		/// Maps a CMap name to the factory method that builds that table; some names share a
		/// factory, and an unknown name throws NotSupportedException with the name in its message.
		/// </summary>
		internal static FormTree GetCMapFromString(string s)
		{
			FormTree cmap;

			if (s == ProjectList.DeployAspect(41509))
			{
				cmap = CheckTeltanex();
			}
			else if (s == ProjectList.DeployAspect(41542))
			{
				cmap = TogglePartition();
			}
			else if (s == ProjectList.DeployAspect(44913))
			{
				cmap = CleanBuilder();
			}
			else if (s == ProjectList.DeployAspect(44944))
			{
				cmap = ResolveStub();
			}
			else if (s == ProjectList.DeployAspect(41573) || s == ProjectList.DeployAspect(41610))
			{
				cmap = FormatConfig();
			}
			else if (s == ProjectList.DeployAspect(41647))
			{
				cmap = InsertControl();
			}
			else if (s == ProjectList.DeployAspect(44975))
			{
				cmap = SearchXmlFile();
			}
			else if (s == ProjectList.DeployAspect(45000) || s == ProjectList.DeployAspect(45025))
			{
				cmap = ListServer();
			}
			else if (s == ProjectList.DeployAspect(45050))
			{
				cmap = OrderTemplate();
			}
			else if (s == ProjectList.DeployAspect(45075))
			{
				cmap = ToggleTemplate();
			}
			else if (s == ProjectList.DeployAspect(45100))
			{
				cmap = RebuildFile();
			}
			else if (s == ProjectList.DeployAspect(45127))
			{
				cmap = PrintPage();
			}
			else if (s == ProjectList.DeployAspect(45154))
			{
				cmap = ResolveProject();
			}
			else if (s == ProjectList.DeployAspect(45181))
			{
				cmap = ExtractSymbol();
			}
			else if (s == ProjectList.DeployAspect(45208))
			{
				cmap = DeleteDrive();
			}
			else if (s == ProjectList.DeployAspect(45237))
			{
				cmap = UnregisterConnection();
			}
			else if (s == ProjectList.DeployAspect(45266))
			{
				cmap = ResolveStub();
			}
			else if (s == ProjectList.DeployAspect(45295))
			{
				cmap = AddControl();
			}
			else if (s == ProjectList.DeployAspect(45324))
			{
				cmap = CheckForm();
			}
			else if (s == ProjectList.DeployAspect(41352) || s == ProjectList.DeployAspect(45416))
			{
				cmap = ViewMethod();
			}
			else if (s == ProjectList.DeployAspect(45353))
			{
				cmap = HideIcon();
			}
			else if (s == ProjectList.DeployAspect(45374))
			{
				cmap = QuoteStore();
			}
			else if (s == ProjectList.DeployAspect(45395))
			{
				cmap = FindWindow();
			}
			else if (s == ProjectList.DeployAspect(45439) || s == ProjectList.DeployAspect(45456))
			{
				cmap = UpdateAspect();
			}
			else if (s == ProjectList.DeployAspect(45473))
			{
				cmap = SelectView();
			}
			else
			{
				throw new NotSupportedException(ProjectList.DeployAspect(45508) + s + ProjectList.DeployAspect(45527));
			}

			return cmap;
		}
	}
}

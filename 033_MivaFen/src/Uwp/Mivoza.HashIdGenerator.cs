/*
 * Holds three static lookup tables, each mapping a leading code point followed by one or more
 * further code points to a single replacement code point. Each table is an array of SymbolInfo
 * entries. Each entry carries its leading value and an array of ActionInvoker alternatives, and
 * each alternative carries its follower sequence and its result. The field initializers build the
 * tables once, and the getter properties here only read them back.
 */
namespace MivaFen.Uwp
{
	/// <summary>
	/// Only static tables and nested types are declared here; there are no instance members, so
	/// nothing has to be constructed before the tables are read.
	/// </summary>
	internal class ClientSerializer
	{
		/// <summary>
		/// Each entry pairs a first code point with a list of followers; a match yields one
		/// replacement code point. Each first value appears in one entry only.
		/// </summary>
		internal static ClientSerializer.SymbolInfo[] versionID = new ClientSerializer.SymbolInfo[]
		{
			new ClientSerializer.SymbolInfo(65169, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65250
				}, 64520),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252
				}, 64671),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65184
				}, 64668),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65188
				}, 64669),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65192
				}, 64670)
			}),
			new ClientSerializer.SymbolInfo(65170, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65198
				}, 64618),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65254
				}, 64621),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65266
				}, 64623)
			}),
			new ClientSerializer.SymbolInfo(65175, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65250
				}, 64526),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252
				}, 64676),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65184
				}, 64673),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65188
				}, 64674),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65192
				}, 64675)
			}),
			new ClientSerializer.SymbolInfo(65176, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65198
				}, 64624),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65254
				}, 64627),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65266
				}, 64629)
			}),
			new ClientSerializer.SymbolInfo(65179, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65250
				}, 64530)
			}),
			new ClientSerializer.SymbolInfo(65183, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252
				}, 64680)
			}),
			new ClientSerializer.SymbolInfo(65187, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252
				}, 64682)
			}),
			new ClientSerializer.SymbolInfo(65191, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252
				}, 64684)
			}),
			new ClientSerializer.SymbolInfo(65203, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252
				}, 64688)
			}),
			new ClientSerializer.SymbolInfo(65207, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252
				}, 64816)
			}),
			new ClientSerializer.SymbolInfo(65235, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65266
				}, 64562)
			}),
			new ClientSerializer.SymbolInfo(65247, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65182
				}, 64575),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65184
				}, 64713),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65186
				}, 64576),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65188
				}, 64714),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65190
				}, 64577),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65192
				}, 64715),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65250
				}, 64578),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252
				}, 64716),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65266
				}, 64580),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65260
				}, 64717),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65154
				}, 65269),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65156
				}, 65271),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65160
				}, 65273),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65166
				}, 65275)
			}),
			new ClientSerializer.SymbolInfo(65248, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65264
				}, 64646),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65154
				}, 65270),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65156
				}, 65272),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65160
				}, 65274),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65166
				}, 65276)
			}),
			new ClientSerializer.SymbolInfo(65251, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65184
				}, 64718),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65188
				}, 64719),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65192
				}, 64720),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252
				}, 64721)
			}),
			new ClientSerializer.SymbolInfo(65255, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65250
				}, 64590),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252
				}, 64725),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65184
				}, 64722),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65188
				}, 64723)
			}),
			new ClientSerializer.SymbolInfo(65256, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65266
				}, 64655)
			}),
			new ClientSerializer.SymbolInfo(65267, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65184
				}, 64730),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65188
				}, 64731),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65192
				}, 64732),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252
				}, 64733)
			}),
			new ClientSerializer.SymbolInfo(65268, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65198
				}, 64657),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65254
				}, 64660)
			})
		};

		/// <summary>
		/// Table with one entry: leading value 1617 with five one-follower alternatives, so 1617
		/// then 1612 gives 64606, and 1617 then 1611 gives 62190. Its leading value lies far below
		/// those of the other two tables, so it never collides with them.
		/// </summary>
		internal static ClientSerializer.SymbolInfo[] lastData = new ClientSerializer.SymbolInfo[]
		{
			new ClientSerializer.SymbolInfo(1617, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					1612
				}, 64606),
				new ClientSerializer.ActionInvoker(new int[]
				{
					1614
				}, 64608),
				new ClientSerializer.ActionInvoker(new int[]
				{
					1615
				}, 64609),
				new ClientSerializer.ActionInvoker(new int[]
				{
					1616
				}, 64610),
				new ClientSerializer.ActionInvoker(new int[]
				{
					1611
				}, 62190)
			})
		};

		/// <summary>
		/// Every alternative here needs two followers, not one: 65247, then 65252, then 65188 gives
		/// 64904. The leading value 65247 also leads an entry in versionID, whose alternatives
		/// start with single followers such as 65252, and the arrays set no order between the two
		/// tables.
		/// </summary>
		internal static ClientSerializer.SymbolInfo[] colorInitialized = new ClientSerializer.SymbolInfo[]
		{
			new ClientSerializer.SymbolInfo(65247, new ClientSerializer.ActionInvoker[]
			{
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252,
					65188
				}, 64904),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65248,
					65258
				}, 61953),
				new ClientSerializer.ActionInvoker(new int[]
				{
					65252,
					65184
				}, 61969)
			})
		};

		/// <summary>
		/// One alternative within an entry: the followers that must come after the entry's leading
		/// value, and the code point they produce. The property names repeat those on SymbolInfo,
		/// but here EnableClient is the follower array and ToggleView is the result.
		/// </summary>
		internal class ActionInvoker
		{
			/// <summary>
			/// Follower code points in order: one element in the versionID and lastData tables, two
			/// in colorInitialized.
			/// </summary>
			private int[] versionID;

			/// <summary>
			/// Replacement code point for a match, e.g. 64520 when 65169 is followed by 65250.
			/// </summary>
			private int lastData;

			/// <summary>
			/// Stores both arguments as given, with no null or length check, so an empty or null
			/// follower array reaches whoever reads EnableClient.
			/// </summary>
			internal ActionInvoker(int[] versionID, int lastData)
			{
				this.versionID = versionID;
				this.lastData = lastData;
			}

			/// <summary>
			/// Returns the stored array itself, not a copy, so writing to its elements changes the
			/// shared static table for every later reader.
			/// </summary>
			internal int[] EnableClient
			{
				get
				{
					return versionID;
				}
			}

			/// <summary>
			/// Result of this alternative; being an int, each caller receives its own copy of the
			/// value.
			/// </summary>
			internal int ToggleView
			{
				get
				{
					return lastData;
				}
			}
		}

		/// <summary>
		/// One table entry: a leading code point plus the alternatives that may follow it.
		/// </summary>
		internal class SymbolInfo
		{
			/// <summary>
			/// Leading code point; no two entries in the same table share one, and versionID lists
			/// its entries in ascending order of this value, though 65247 leads entries in both
			/// versionID and colorInitialized.
			/// </summary>
			private int versionID;

			/// <summary>
			/// Alternatives for this leading value, from one (65179 in versionID) up to fourteen
			/// (65247 in versionID).
			/// </summary>
			private ClientSerializer.ActionInvoker[] lastData;

			/// <summary>
			/// Keeps both arguments unchanged; nothing prevents an empty or null alternatives
			/// array.
			/// </summary>
			internal SymbolInfo(int versionID, ClientSerializer.ActionInvoker[] lastData)
			{
				this.versionID = versionID;
				this.lastData = lastData;
			}

			/// <summary>
			/// Leading value that identifies this entry within its table.
			/// </summary>
			internal int EnableClient
			{
				get
				{
					return versionID;
				}
			}

			/// <summary>
			/// Returns the stored alternatives array itself, so replacing or reordering its
			/// elements alters the static table for all readers.
			/// </summary>
			internal ClientSerializer.ActionInvoker[] ToggleView
			{
				get
				{
					return lastData;
				}
			}
		}
	}
}

/*
 * Static tables that TemplateLayout reads to build its font dictionaries. reasonSet holds one name
 * per face index, and every other table holds one row per group of four consecutive indices,
 * reached by index/4. The 32 names therefore map onto 8 rows, and index 9, for example, uses row 2
 * of each table.
 */
namespace MivaFen.Win
{
	internal class PartitionTable
	{
		/// <summary>
		/// Used as both FontName and BaseFont; its order defines the face index, so inserting a
		/// name shifts every later face onto a different row.
		/// </summary>
		internal static string[] reasonSet = { Account.UpdateQueue,
                                   Account.AddItem,
                                   Account.DataRecord,
                                   Account.SetElement,
                                   Account.SetItem,
                                   Account.SetStatus,
                                   Account.SetNeeded,
                                   Account.CreateManager,
                                   Account.ListQueue,
                                   Account.AddDialog,
                                   Account.DataSet,
                                   Account.SpawnList,
                                   Account.SessionStatus,
                                   Account.ListSettings,
                                   Account.HandleConfig,
                                   Account.SetBuffer,
                                   Account.SetValue,
                                   Account.ResetControl,
                                   Account.GetDebug,
                                   Account.GetHandler,
                                   Account.SetEntry,
                                   Account.GeneratePackage,
                                   Account.CreateFactory,
                                   Account.GetAdapter,
                                   Account.CreateQueue,
                                   Account.AddList,
                                   Account.DataServer,
                                   Account.LockWatcher,
                                   Account.CreateAdapter,
                                   Account.ListVirtual,
                                   Account.HandlerItem,
                                   Account.ResolveQueue,
        };

		/// <summary>
		/// Columns are the CIDSystemInfo Registry, Ordering and Supplement, then the Panose string
		/// that is placed under the descriptor's Style.
		/// </summary>
		internal static string[][] wrapperSet = {
				new string[]{ Account.ResetMenu     , Account.ResolveQuery_Information,  Account.GetValue     , Account.CtrlWatcher    },
				new string[]{ Account.ResetMenu     , Account.ResolveQuery_Information,  Account.GetValue     , Account.InsertMessage    },
				new string[]{ Account.ResetMenu     , Account.ResolveQuery_Information,  Account.GetStatus   , Account.CtrlWatcher    },
				new string[]{ Account.ResetMenu     , Account.DeleteControl           ,  Account.GetRecord    , Account.CtrlWatcher    },
				new string[]{ Account.ResetMenu     , Account.DeleteControl           ,  Account.GetRecord    , Account.InsertMessage    },
				new string[]{ Account.ResetMenu     , Account.UpdateMessage           ,  Account.GetDispatcher, Account.CtrlWatcher    },
				new string[]{ Account.ResetMenu     , Account.UpdateMessage           ,  Account.GetDispatcher, Account.InsertMessage      },
				new string[]{ Account.ResetMenu     , Account.RemoveDebug       ,  Account.GetValue     , Account.InsertMessage    },

		};

		/// <summary>
		/// Encoding name of the top-level Type0 font, one per row.
		/// </summary>
		internal static string[] queryID = { Activity.DataItem,
					Activity.DataItem,
					Activity.GetAdapter,
					Activity.GetDispatcher,
					Activity.GetDispatcher,
					Activity.GetElement,
					Activity.GetElement,
					Activity.CreateWatcher,
		};
		/// <summary>
		/// Width text stored as the W entry of the descendant font.
		/// </summary>
		internal static string[] containerHeader = { Activity.SetHandler,
				Activity.SetHandler,
				Activity.SetHandler,
				Activity.SetMessage,
				Activity.SetMessage,
				Activity.SetRecord,
				Activity.SetRecord,
				Activity.SetQueue,
		};


		/// <summary>
		/// Descriptor Flags per row; index 9, for example, gets 34.
		/// </summary>
		internal static int[] valuesSet = { 4, 6, 34, 4, 6, 4, 6, 6 };


		/// <summary>
		/// FontBBox text, stored as an ActivityService that InitializeMetrics splits into four
		/// numbers.
		/// </summary>
		internal static string[] dataPosition = { Server.ItemStatus, Account.LockDialog, Account.GetControl, Account.ResetEntry, Account.UpdateStatus,
					Account.UpdateusblplayerBuffer, Account.ResetEntry, Account.SetListener, };

		/// <summary>
		/// Eleven numbers per row, in order: ItalicAngle, Ascent, Descent, Leading, CapHeight,
		/// XHeight, StemV, StemH, AvgWidth, MaxWidth, MissingWidth. CapHeight (column 4) is also
		/// read directly by IncreaseControl. Row 2 has its own values, such as Ascent 1317 and
		/// Descent -340, and rows 3 to 7 are identical.
		/// </summary>
		internal static double[][] messageMap = {
				new double[]{0, 875, -125, 250, 718, 500, 93, 93, 689, 1000, 500},
				new double[]{0, 857, -143, 250, 718, 500, 93, 93, 702, 1000, 500},
				new double[]{0, 1317, -340, 250, 742, 501, 80, 0,  500,  1000, 500},
				new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
				new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
				new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
				new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
				new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
		};
	}
}

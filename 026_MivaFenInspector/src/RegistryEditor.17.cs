using System.Windows.Forms;

namespace MivaFen.Inspector
{
	public partial class RegistryEditor : ProcessResolver
	{
		/// <summary>
		/// Every getter in this class builds a new RegistryEditor on each read, and nothing is
		/// cached. Two reads of the same preset therefore give separate objects with separate value
		/// arrays, so a caller that edits one table changes only its own copy. Each read also
		/// repeats every stored-data lookup.
		/// </summary>
		public static RegistryEditor UpdateLine
		{
			get
			{
				// Any non-zero stored value turns the flag on, not just 1. Keys inside one preset
				// step by fixed amounts: the flag is at 1332082, the table length is 4 later at
				// 1332086, and the table contents start 8 later at 1332090.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332082) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332086)]
				};
				// This writes into the array in place, so the array has to exist first. That is
				// why it is created in the object initializer above. A stored length of 0 gives an
				// empty table, and a negative length makes the array creation throw
				// OverflowException before this call is reached.
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332090);
				var resourceCollection = new ResourceCollection();
				// Display names use their own id sequence, separate from the value keys. It starts
				// at 81682 here, and each following preset uses an id exactly 27 higher: 81709,
				// 81736 and so on, up to 83032 for the last preset.
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81682);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor FreePath
		{
			get
			{
				// A preset that fills its whole table takes a block of 41 keys, so this one starts
				// at 1332082 + 41 = 1332123. Inside the block it uses the same +4 and +8 offsets:
				// 1332127 for the length and 1332131 for the contents.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332123) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332127)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332131);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81709);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor BuildStream
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332164) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332168)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332172);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81736);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		/// <summary>
		/// This is the second shape. Instead of filling the whole table, it sets two chosen slots,
		/// and its key block is 32 long instead of 41. ConnectPackage, ReduceConfig, SplitDialog,
		/// AddProject, DisableProject, RemoveBuilder, UpdateDatabase, ConnectPath, ResolvePackage,
		/// AddPackage, ReduceBookmark, EnableForm and FindMenuItem follow the same pattern.
		/// </summary>
		public static RegistryEditor UpdateSymbol
		{
			get
			{
				// In the two-slot shape the keys are: flag at n, length at n+4, first index at
				// n+8, first value at n+12, second index at n+20, second value at n+24. Here that
				// gives 1332205, 1332209, 1332213, 1332217, 1332225 and 1332229.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332205) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332209)]
				};
				// Only two slots receive stored values, and every other slot keeps the 0.0 it got
				// when the array was created. Each index read from stored data must lie between 0
				// and length minus 1. Otherwise the assignment throws IndexOutOfRangeException,
				// and the preset is never returned.
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1332213)] = PaneManagerContextEditor.AttachDrive(1332217);
				// This runs after the first write. If both stored indices are equal, this value
				// (from key 1332229) replaces the first one, and the table has only one
				// non-zero-by-design slot.
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1332225)] = PaneManagerContextEditor.AttachDrive(1332229);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81763);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor SortDevice
		{
			get
			{
				// After a two-slot preset, the next block starts 32 keys on (1332205 + 32 =
				// 1332237). This preset is back to the whole-table shape, with its length at
				// 1332241 and contents at 1332245.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332237) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332241)]
				};
				// Same in-place fill as the first preset, starting at the block's base key + 8.
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332245);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81790);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ResolveDomain
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332278) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332282)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332286);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81817);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor SortProject
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332319) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332323)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332327);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81844);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor FreeDirectory
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332360) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332364)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332368);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81871);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ReduceOutline
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332401) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332405)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332409);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81898);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor DeleteRegistry
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332442) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332446)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332450);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81925);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ListDisk
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332483) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332487)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332491);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81952);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor BatchBuildView
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332524) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332528)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332532);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(81979);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor PublishFile
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332565) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332569)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332573);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82006);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor AttachToolbar
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332606) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332610)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332614);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82033);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor SelectStream
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332647) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332651)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332655);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82060);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor UnregisterMethod
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332688) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332692)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332696);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82087);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor DetachStub
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332729) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332733)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332737);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82114);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ConnectPackage
		{
			get
			{
				// The two-slot shape is used again. Its block starts 41 after the preceding
				// whole-table preset (1332729 + 41 = 1332770), and the index and value keys are
				// 1332778/1332782 and 1332790/1332794.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332770) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332774)]
				};
				// Unset slots stay 0.0, and an out-of-range stored index throws here.
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1332778)] = PaneManagerContextEditor.AttachDrive(1332782);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1332790)] = PaneManagerContextEditor.AttachDrive(1332794);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82141);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ReduceConfig
		{
			get
			{
				// Two two-slot presets in a row are exactly 32 keys apart: 1332770 + 32 = 1332802.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332802) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332806)]
				};
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1332810)] = PaneManagerContextEditor.AttachDrive(1332814);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1332822)] = PaneManagerContextEditor.AttachDrive(1332826);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82168);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor SplitDialog
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332834) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332838)]
				};
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1332842)] = PaneManagerContextEditor.AttachDrive(1332846);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1332854)] = PaneManagerContextEditor.AttachDrive(1332858);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82195);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor EditSolution
		{
			get
			{
				// This is whole-table again, after three two-slot presets. It starts at 1332834 +
				// 32 = 1332866, so the next preset begins at 1332866 + 41 = 1332907.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332866) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332870)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332874);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82222);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ExitAssembly
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332907) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332911)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332915);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82249);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor DisconnectForm
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332948) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332952)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332956);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82276);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor GenerateDatabase
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1332989) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1332993)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1332997);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82303);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor AddProject
		{
			get
			{
				// A run of four two-slot presets starts here at 1333030. Each one is 32 keys past
				// the previous: 1333062, 1333094, 1333126.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333030) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333034)]
				};
				// The first index and value keys are base + 8 and base + 12: 1333038 and 1333042.
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333038)] = PaneManagerContextEditor.AttachDrive(1333042);
				// The second index and value keys are base + 20 and base + 24: 1333050 and
				// 1333054. If both stored indices match, this write wins.
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333050)] = PaneManagerContextEditor.AttachDrive(1333054);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82330);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor DisableProject
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333062) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333066)]
				};
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333070)] = PaneManagerContextEditor.AttachDrive(1333074);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333082)] = PaneManagerContextEditor.AttachDrive(1333086);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82357);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor RemoveBuilder
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333094) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333098)]
				};
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333102)] = PaneManagerContextEditor.AttachDrive(1333106);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333114)] = PaneManagerContextEditor.AttachDrive(1333118);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82384);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor UpdateDatabase
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333126) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333130)]
				};
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333134)] = PaneManagerContextEditor.AttachDrive(1333138);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333146)] = PaneManagerContextEditor.AttachDrive(1333150);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82411);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ProcessSelection
		{
			get
			{
				// After the two-slot run, the spacing is back to 32: 1333126 + 32 = 1333158, and
				// this preset fills its whole table from 1333166.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333158) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333162)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333166);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82438);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ConnectPath
		{
			get
			{
				// This is a single two-slot preset between whole-table ones. It starts 41 after
				// the previous block (1333199) and hands over to the next one 32 later (1333231).
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333199) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333203)]
				};
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333207)] = PaneManagerContextEditor.AttachDrive(1333211);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333219)] = PaneManagerContextEditor.AttachDrive(1333223);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82465);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor OrderDrive
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333231) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333235)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333239);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82492);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor FindEditor
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333272) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333276)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333280);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82519);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor CheckSolution
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333313) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333317)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333321);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82546);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ExitView
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333354) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333358)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333362);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82573);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor DisposeConfig
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333395) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333399)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333403);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82600);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor FormatResource
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333436) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333440)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333444);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82627);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor GenerateNode
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333477) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333481)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333485);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82654);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor DisconnectSelection
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333518) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333522)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333526);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82681);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor AddDomain
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333559) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333563)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333567);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82708);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ListStore
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333600) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333604)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333608);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82735);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor SearchNetwork
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333641) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333645)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333649);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82762);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ShowActivator
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333682) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333686)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333690);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82789);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor BuildDatabase
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333723) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333727)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333731);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82816);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor CleanIcon
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333764) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333768)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333772);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82843);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor DisableControl
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333805) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333809)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1333813);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82870);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ResolvePackage
		{
			get
			{
				// This starts the last run of two-slot presets, at 1333846. The following ones sit
				// at 1333878, 1333910, 1333942 and 1333974, each 32 apart.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333846) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333850)]
				};
				// The stored indices must fit the stored length read from 1333850, and the slots
				// that are not written stay 0.0.
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333854)] = PaneManagerContextEditor.AttachDrive(1333858);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333866)] = PaneManagerContextEditor.AttachDrive(1333870);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82897);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}
		public static RegistryEditor AddPackage
		{
			get
			{
				// Same layout as the previous preset, shifted by 32: the length is at 1333882, and
				// the index/value pairs are at 1333886/1333890 and 1333898/1333902.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333878) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333882)]
				};
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333886)] = PaneManagerContextEditor.AttachDrive(1333890);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333898)] = PaneManagerContextEditor.AttachDrive(1333902);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82924);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ReduceBookmark
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333910) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333914)]
				};
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333918)] = PaneManagerContextEditor.AttachDrive(1333922);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333930)] = PaneManagerContextEditor.AttachDrive(1333934);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82951);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor EnableForm
		{
			get
			{
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333942) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333946)]
				};
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333950)] = PaneManagerContextEditor.AttachDrive(1333954);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333962)] = PaneManagerContextEditor.AttachDrive(1333966);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(82978);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor FindMenuItem
		{
			get
			{
				// This is the last two-slot preset. Its block ends at 1333974 + 32 = 1334006,
				// which is where the final preset starts.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1333974) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1333978)]
				};
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333982)] = PaneManagerContextEditor.AttachDrive(1333986);
				bindingCollection1.DisposeMethod[PaneManagerContextEditor.SaveLine(1333994)] = PaneManagerContextEditor.AttachDrive(1333998);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(83005);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}

		public static RegistryEditor ReduceServer
		{
			get
			{
				// The final preset fills its whole table from 1334014. Its display name id, 83032,
				// is the last step of the +27 sequence that began at 81682.
				var bindingCollection1 = new FormCollection(PaneManagerContextEditor.SaveLine(1334006) != 0)
				{
					DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1334010)]
				};
				PaneManagerContextEditor.ToggleDatabase(bindingCollection1.DisposeMethod, 1334014);
				var resourceCollection = new ResourceCollection();
				resourceCollection.AddAspect = IconConverterContextEditor.NavigateXmlFile(83032);
				resourceCollection.QuoteComponent = bindingCollection1;
				return new RegistryEditor(resourceCollection);
			}
		}
	}
}

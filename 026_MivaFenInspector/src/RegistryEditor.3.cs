/*
 * Builds preset RegistryEditor objects, one per static property, from integer-keyed lookups on
 * PaneManagerContextEditor and IconConverterContextEditor. Each getter makes a FormCollection
 * whose flag is true when SaveLine of the first key is nonzero. It then sizes a double array with
 * SaveLine of the next key and fills it in one of two ways: it writes two slots, taking indices
 * from SaveLine and values from AttachDrive, or it hands the array and a start key to
 * ToggleDatabase. The array is stored in the form's DisposeMethod, and the form and a
 * NavigateXmlFile result are wrapped in a ResourceCollection for the RegistryEditor constructor.
 * Nothing is cached, so every read repeats every lookup and builds a new object graph.
 */
namespace MivaFen.Inspector
{
	public partial class RegistryEditor : ProcessResolver
	{
		/// <summary>
		/// Two-slot preset. Its keys sit at offsets 0, 4, 8, 12, 20 and 24 from 1305077: 1305077
		/// for the flag, 1305081 for the length, 1305085 and 1305097 for the indices, and 1305089
		/// and 1305101 for the values.
		/// </summary>
		public static RegistryEditor JoinAction
		{
			get
			{
				// Any nonzero SaveLine result makes the flag true, negative numbers included. Only
				// zero gives false.
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305077) != 0);
				// The length comes from a lookup. A negative result throws OverflowException here,
				// and a zero length leaves no slot for the writes below.
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305081)];
				// C# evaluates the index, then AttachDrive, and checks bounds only at the store.
				// AttachDrive therefore still runs when the index falls outside the array, and the
				// getter then throws IndexOutOfRangeException.
				values[PaneManagerContextEditor.SaveLine(1305085)] = PaneManagerContextEditor.AttachDrive(1305089);
				// If this index equals the previous one, this value overwrites the earlier one.
				// Slots named by neither write keep their default of 0.0.
				values[PaneManagerContextEditor.SaveLine(1305097)] = PaneManagerContextEditor.AttachDrive(1305101);
				// The array is filled before this assignment, so DisposeMethod receives it already
				// holding both values.
				form.DisposeMethod = values;
				// The initializer sets AddAspect before QuoteComponent. The constructor receives
				// the ResourceCollection only after both are set, and NavigateXmlFile runs only
				// once the form is complete.
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(60961),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Same recipe as JoinAction shifted up: first key 1305109 is 1305077 + 32, and
		/// NavigateXmlFile key 60990 is 60961 + 29.
		/// </summary>
		public static RegistryEditor ViewProject
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305109) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305113)];
				values[PaneManagerContextEditor.SaveLine(1305117)] = PaneManagerContextEditor.AttachDrive(1305121);
				values[PaneManagerContextEditor.SaveLine(1305129)] = PaneManagerContextEditor.AttachDrive(1305133);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(60990),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// First bulk-filled preset. Flag key 1305141, length key 1305145, and ToggleDatabase start
		/// key 1305149, which is eight above the flag key.
		/// </summary>
		public static RegistryEditor ToggleMethod
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305141) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305145)];
				// ToggleDatabase receives the array reference, so anything it writes into values
				// is visible when the next line hands values to DisposeMethod. This getter checks
				// no length or index itself.
				PaneManagerContextEditor.ToggleDatabase(values, 1305149);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61019),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Its first key 1305182 is 41 above ToggleMethod's 1305141. The bulk getters in this file
		/// are followed by that step of 41, while the two-slot getters are followed by a step of
		/// 32.
		/// </summary>
		public static RegistryEditor EditProcess
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305182) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305186)];
				PaneManagerContextEditor.ToggleDatabase(values, 1305190);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61048),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk fill with keys 1305223, 1305227 and 1305231, and NavigateXmlFile key 61077.
		/// </summary>
		public static RegistryEditor ConnectConfig
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305223) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305227)];
				PaneManagerContextEditor.ToggleDatabase(values, 1305231);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61077),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Two explicit writes again. From first key 1305264, the indices come from 1305272 and
		/// 1305284 and the values from 1305276 and 1305288.
		/// </summary>
		public static RegistryEditor LoadBitmap
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305264) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305268)];
				values[PaneManagerContextEditor.SaveLine(1305272)] = PaneManagerContextEditor.AttachDrive(1305276);
				values[PaneManagerContextEditor.SaveLine(1305284)] = PaneManagerContextEditor.AttachDrive(1305288);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61106),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// NavigateXmlFile key 61133 is 27 above LoadBitmap's 61106, whereas the earlier neighbours
		/// differ by 29. These keys do not follow one fixed step.
		/// </summary>
		public static RegistryEditor InsertDisk
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305296) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305300)];
				values[PaneManagerContextEditor.SaveLine(1305304)] = PaneManagerContextEditor.AttachDrive(1305308);
				values[PaneManagerContextEditor.SaveLine(1305316)] = PaneManagerContextEditor.AttachDrive(1305320);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61133),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Two reads of this property yield two distinct RegistryEditor objects, each with its own
		/// new FormCollection, ResourceCollection and array.
		/// </summary>
		public static RegistryEditor FormatEmulator
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305328) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305332)];
				values[PaneManagerContextEditor.SaveLine(1305336)] = PaneManagerContextEditor.AttachDrive(1305340);
				values[PaneManagerContextEditor.SaveLine(1305348)] = PaneManagerContextEditor.AttachDrive(1305352);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61160),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// If AttachDrive for 1305372 or 1305384 throws, the getter exits before DisposeMethod is
		/// set and returns nothing, so callers never get a half-built preset from it.
		/// </summary>
		public static RegistryEditor EnableReference
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305360) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305364)];
				values[PaneManagerContextEditor.SaveLine(1305368)] = PaneManagerContextEditor.AttachDrive(1305372);
				values[PaneManagerContextEditor.SaveLine(1305380)] = PaneManagerContextEditor.AttachDrive(1305384);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61187),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk fill. ToggleDatabase gets key 1305400, eight above flag key 1305392. A zero length
		/// reaches it as an empty array, because nothing here checks the length.
		/// </summary>
		public static RegistryEditor SelectBitmap
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305392) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305396)];
				PaneManagerContextEditor.ToggleDatabase(values, 1305400);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61214),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// The array comes from new, so its elements start at 0.0. Any slot ToggleDatabase leaves
		/// untouched reaches DisposeMethod as zero.
		/// </summary>
		public static RegistryEditor OrderAssistant
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305433) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305437)];
				PaneManagerContextEditor.ToggleDatabase(values, 1305441);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61241),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk fill with keys 1305474, 1305478 and 1305482, and NavigateXmlFile key 61268.
		/// </summary>
		public static RegistryEditor DisableStore
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305474) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305478)];
				PaneManagerContextEditor.ToggleDatabase(values, 1305482);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61268),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Two-slot keys are 1305515, 1305519, 1305523, 1305527, 1305535 and 1305539. If both index
		/// lookups return the same number, the value from 1305539 is the one kept.
		/// </summary>
		public static RegistryEditor ProcessDomain
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305515) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305519)];
				values[PaneManagerContextEditor.SaveLine(1305523)] = PaneManagerContextEditor.AttachDrive(1305527);
				values[PaneManagerContextEditor.SaveLine(1305535)] = PaneManagerContextEditor.AttachDrive(1305539);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61295),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// First key 1305547 is 32 above ProcessDomain's, and NavigateXmlFile key 61324 is 29 above
		/// 61295.
		/// </summary>
		public static RegistryEditor ReplaceStore
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305547) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305551)];
				values[PaneManagerContextEditor.SaveLine(1305555)] = PaneManagerContextEditor.AttachDrive(1305559);
				values[PaneManagerContextEditor.SaveLine(1305567)] = PaneManagerContextEditor.AttachDrive(1305571);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61324),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// If the length exceeds two, the remaining slots stay 0.0, because only the two indexed
		/// writes touch this array.
		/// </summary>
		public static RegistryEditor ProcessMethod
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305579) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305583)];
				values[PaneManagerContextEditor.SaveLine(1305587)] = PaneManagerContextEditor.AttachDrive(1305591);
				values[PaneManagerContextEditor.SaveLine(1305599)] = PaneManagerContextEditor.AttachDrive(1305603);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61353),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// The flag uses != 0, so a SaveLine result of -1 for 1305611 also gives true.
		/// </summary>
		public static RegistryEditor JoinPlugin
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305611) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305615)];
				values[PaneManagerContextEditor.SaveLine(1305619)] = PaneManagerContextEditor.AttachDrive(1305623);
				values[PaneManagerContextEditor.SaveLine(1305631)] = PaneManagerContextEditor.AttachDrive(1305635);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61382),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk fill with length from 1305647 and start key 1305651. The next preset begins 41 keys
		/// later, at 1305684.
		/// </summary>
		public static RegistryEditor ChangeDevice
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305643) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305647)];
				PaneManagerContextEditor.ToggleDatabase(values, 1305651);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61411),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// A negative length still throws here, but any index handling for the fill happens inside
		/// ToggleDatabase rather than in this getter's own indexing.
		/// </summary>
		public static RegistryEditor ViewStub
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305684) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305688)];
				PaneManagerContextEditor.ToggleDatabase(values, 1305692);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61440),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// The ResourceCollection is built only after ToggleDatabase returns, so NavigateXmlFile
		/// for 61469 never runs when the fill throws.
		/// </summary>
		public static RegistryEditor BatchBuildQueue
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305725) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305729)];
				PaneManagerContextEditor.ToggleDatabase(values, 1305733);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61469),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Indices come from 1305774 and 1305786, values from 1305778 and 1305790, and
		/// NavigateXmlFile key 61498.
		/// </summary>
		public static RegistryEditor RemoveIcon
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305766) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305770)];
				values[PaneManagerContextEditor.SaveLine(1305774)] = PaneManagerContextEditor.AttachDrive(1305778);
				values[PaneManagerContextEditor.SaveLine(1305786)] = PaneManagerContextEditor.AttachDrive(1305790);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61498),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// No field stores the result, so the lookups from 1305798 onward run again on every read.
		/// Keep the instance at the call site if it is read in a loop.
		/// </summary>
		public static RegistryEditor ChangeDeployment
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305798) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305802)];
				values[PaneManagerContextEditor.SaveLine(1305806)] = PaneManagerContextEditor.AttachDrive(1305810);
				values[PaneManagerContextEditor.SaveLine(1305818)] = PaneManagerContextEditor.AttachDrive(1305822);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61525),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// The value for the first slot uses key 1305842, four above its index key 1305838. The
		/// second pair, 1305850 and 1305854, keeps the same gap.
		/// </summary>
		public static RegistryEditor SaveResource
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305830) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305834)];
				values[PaneManagerContextEditor.SaveLine(1305838)] = PaneManagerContextEditor.AttachDrive(1305842);
				values[PaneManagerContextEditor.SaveLine(1305850)] = PaneManagerContextEditor.AttachDrive(1305854);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61552),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// The indices are looked up on each read through 1305870 and 1305882, so the filled slots
		/// follow whatever SaveLine returns at that moment.
		/// </summary>
		public static RegistryEditor SaveToolbox
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305862) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305866)];
				values[PaneManagerContextEditor.SaveLine(1305870)] = PaneManagerContextEditor.AttachDrive(1305874);
				values[PaneManagerContextEditor.SaveLine(1305882)] = PaneManagerContextEditor.AttachDrive(1305886);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61579),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Two-slot preset with first key 1305894 and NavigateXmlFile key 61606. The bulk preset
		/// that follows begins 32 keys later, at 1305926.
		/// </summary>
		public static RegistryEditor CopyResource
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305894) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305898)];
				values[PaneManagerContextEditor.SaveLine(1305902)] = PaneManagerContextEditor.AttachDrive(1305906);
				values[PaneManagerContextEditor.SaveLine(1305914)] = PaneManagerContextEditor.AttachDrive(1305918);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61606),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk preset starting at 1305926. The following first key, 1305967, is 41 higher.
		/// </summary>
		public static RegistryEditor InsertReference
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305926) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305930)];
				PaneManagerContextEditor.ToggleDatabase(values, 1305934);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61633),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// The form for flag key 1305967 exists before ToggleDatabase runs, but its DisposeMethod
		/// stays unset until the fill with start key 1305975 returns.
		/// </summary>
		public static RegistryEditor SaveActivity
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1305967) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1305971)];
				PaneManagerContextEditor.ToggleDatabase(values, 1305975);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61660),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Indices come from 1306016 and 1306028, values from 1306020 and 1306032, and
		/// NavigateXmlFile key 61687.
		/// </summary>
		public static RegistryEditor DisablePlugin
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306008) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306012)];
				values[PaneManagerContextEditor.SaveLine(1306016)] = PaneManagerContextEditor.AttachDrive(1306020);
				values[PaneManagerContextEditor.SaveLine(1306028)] = PaneManagerContextEditor.AttachDrive(1306032);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61687),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// NavigateXmlFile key 61716 is 29 above DisablePlugin's 61687. The first key 1306040 is 32
		/// above.
		/// </summary>
		public static RegistryEditor LoadDrive
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306040) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306044)];
				values[PaneManagerContextEditor.SaveLine(1306048)] = PaneManagerContextEditor.AttachDrive(1306052);
				values[PaneManagerContextEditor.SaveLine(1306060)] = PaneManagerContextEditor.AttachDrive(1306064);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61716),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Same lookup order as LoadDrive; only the constants differ, starting at 1306072 with
		/// NavigateXmlFile key 61745.
		/// </summary>
		public static RegistryEditor BuildProcess
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306072) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306076)];
				values[PaneManagerContextEditor.SaveLine(1306080)] = PaneManagerContextEditor.AttachDrive(1306084);
				values[PaneManagerContextEditor.SaveLine(1306092)] = PaneManagerContextEditor.AttachDrive(1306096);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61745),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// An index from 1306112 or 1306124 that is not below the 1306108 length throws
		/// IndexOutOfRangeException at its write.
		/// </summary>
		public static RegistryEditor FormatPartition
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306104) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306108)];
				values[PaneManagerContextEditor.SaveLine(1306112)] = PaneManagerContextEditor.AttachDrive(1306116);
				values[PaneManagerContextEditor.SaveLine(1306124)] = PaneManagerContextEditor.AttachDrive(1306128);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61774),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// If SaveLine for 1306140 returns 0, the next write throws, after AttachDrive for 1306148
		/// has already run.
		/// </summary>
		public static RegistryEditor UncheckCondition
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306136) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306140)];
				values[PaneManagerContextEditor.SaveLine(1306144)] = PaneManagerContextEditor.AttachDrive(1306148);
				values[PaneManagerContextEditor.SaveLine(1306156)] = PaneManagerContextEditor.AttachDrive(1306160);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61803),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk fill with keys 1306168, 1306172 and 1306176, and NavigateXmlFile key 61832.
		/// </summary>
		public static RegistryEditor IncreaseWindow
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306168) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306172)];
				PaneManagerContextEditor.ToggleDatabase(values, 1306176);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61832),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk fill from 1306217. RemoveDockingPane then starts at 1306250, which is 41 above
		/// 1306209.
		/// </summary>
		public static RegistryEditor CheckLine
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306209) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306213)];
				PaneManagerContextEditor.ToggleDatabase(values, 1306217);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61861),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// NavigateXmlFile key 61890 is 29 above CheckLine's 61861. The index keys are 1306258 and
		/// 1306270.
		/// </summary>
		public static RegistryEditor RemoveDockingPane
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306250) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306254)];
				values[PaneManagerContextEditor.SaveLine(1306258)] = PaneManagerContextEditor.AttachDrive(1306262);
				values[PaneManagerContextEditor.SaveLine(1306270)] = PaneManagerContextEditor.AttachDrive(1306274);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61890),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// NavigateXmlFile key 61917 is 27 above 61890, so this key cannot be found by adding a
		/// fixed step to its neighbour.
		/// </summary>
		public static RegistryEditor NavigateConfig
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306282) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306286)];
				values[PaneManagerContextEditor.SaveLine(1306290)] = PaneManagerContextEditor.AttachDrive(1306294);
				values[PaneManagerContextEditor.SaveLine(1306302)] = PaneManagerContextEditor.AttachDrive(1306306);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61917),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Indices come from 1306322 and 1306334, and values from 1306326 and 1306338.
		/// </summary>
		public static RegistryEditor UnregisterActivity
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306314) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306318)];
				values[PaneManagerContextEditor.SaveLine(1306322)] = PaneManagerContextEditor.AttachDrive(1306326);
				values[PaneManagerContextEditor.SaveLine(1306334)] = PaneManagerContextEditor.AttachDrive(1306338);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61944),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Index keys 1306354 and 1306366 are 12 apart, as in the other two-slot getters.
		/// </summary>
		public static RegistryEditor Rebuild
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306346) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306350)];
				values[PaneManagerContextEditor.SaveLine(1306354)] = PaneManagerContextEditor.AttachDrive(1306358);
				values[PaneManagerContextEditor.SaveLine(1306366)] = PaneManagerContextEditor.AttachDrive(1306370);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61971),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk fill with flag key 1306378 and start key 1306386, then NavigateXmlFile key 61998.
		/// </summary>
		public static RegistryEditor ProcessBookmark
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306378) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306382)];
				PaneManagerContextEditor.ToggleDatabase(values, 1306386);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(61998),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk fill from 1306427. Its first key 1306419 is 41 above ProcessBookmark's.
		/// </summary>
		public static RegistryEditor AllocateConfig
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306419) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306423)];
				PaneManagerContextEditor.ToggleDatabase(values, 1306427);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(62025),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk fill from 1306468. The next preset begins at 1306501.
		/// </summary>
		public static RegistryEditor ClearPlugin
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306460) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306464)];
				PaneManagerContextEditor.ToggleDatabase(values, 1306468);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(62052),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Two-slot preset. The values come from AttachDrive keys 1306513 and 1306525, and
		/// NavigateXmlFile key 62079 gives AddAspect.
		/// </summary>
		public static RegistryEditor ViewSelection
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306501) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306505)];
				values[PaneManagerContextEditor.SaveLine(1306509)] = PaneManagerContextEditor.AttachDrive(1306513);
				values[PaneManagerContextEditor.SaveLine(1306521)] = PaneManagerContextEditor.AttachDrive(1306525);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(62079),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Keys 1306533 to 1306557 follow the two-slot offsets 0, 4, 8, 12, 20 and 24.
		/// </summary>
		public static RegistryEditor BuildDockingPane
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306533) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306537)];
				values[PaneManagerContextEditor.SaveLine(1306541)] = PaneManagerContextEditor.AttachDrive(1306545);
				values[PaneManagerContextEditor.SaveLine(1306553)] = PaneManagerContextEditor.AttachDrive(1306557);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(62106),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// The flag from 1306565 is computed first. A failure in any later lookup still discards
		/// the form.
		/// </summary>
		public static RegistryEditor EditMenuItem
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306565) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306569)];
				values[PaneManagerContextEditor.SaveLine(1306573)] = PaneManagerContextEditor.AttachDrive(1306577);
				values[PaneManagerContextEditor.SaveLine(1306585)] = PaneManagerContextEditor.AttachDrive(1306589);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(62133),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Indices come from 1306605 and 1306617, values from 1306609 and 1306621, and
		/// NavigateXmlFile key 62160.
		/// </summary>
		public static RegistryEditor CopyRegistry
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306597) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306601)];
				values[PaneManagerContextEditor.SaveLine(1306605)] = PaneManagerContextEditor.AttachDrive(1306609);
				values[PaneManagerContextEditor.SaveLine(1306617)] = PaneManagerContextEditor.AttachDrive(1306621);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(62160),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk fill with keys 1306629, 1306633 and 1306637, and NavigateXmlFile key 62187.
		/// </summary>
		public static RegistryEditor AttachReference
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306629) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306633)];
				PaneManagerContextEditor.ToggleDatabase(values, 1306637);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(62187),
					QuoteComponent = form
				});
			}
		}

		/// <summary>
		/// Bulk-filled preset whose ToggleDatabase start key is 1306678. Its NavigateXmlFile key
		/// 62214 is 27 above AttachReference's.
		/// </summary>
		public static RegistryEditor CopyMenu
		{
			get
			{
				FormCollection form = new FormCollection(PaneManagerContextEditor.SaveLine(1306670) != 0);
				double[] values = new double[PaneManagerContextEditor.SaveLine(1306674)];
				PaneManagerContextEditor.ToggleDatabase(values, 1306678);
				form.DisposeMethod = values;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(62214),
					QuoteComponent = form
				});
			}
		}
	}
}

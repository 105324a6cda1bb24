/*
 * Supplies ready-made PluginSerializer presets as static getters, and every getter builds a new
 * instance on each read from values fetched by integer key. Each getter turns one lookup from
 * AssemblyTypePageScope.ToggleSolution into an ImageAttribute flag and sizes a double array from
 * another. It then fills the array in one of two ways: it writes two slots whose indexes and
 * values are looked up one by one, or it hands the whole array to
 * AssemblyTypePageScope.DisposeView with a key. The array becomes the attribute's ReduceStub, and
 * the attribute goes with a VectorTypePageScope.PrintDrive value into a NodeSerializer, which is
 * wrapped in the returned PluginSerializer. Nothing is cached or shared between getters, so every
 * read repeats all lookups and yields an independent object graph.
 */
namespace MivaFen.Inspector
{
	public partial class PluginSerializer : TextFileLoader
	{
		/// <summary>
		/// This has no backing field, so two reads give two distinct PluginSerializer objects with
		/// separate ImageAttribute and array instances. Callers that need to share one preset must
		/// keep the returned reference themselves.
		/// </summary>
		public static PluginSerializer ProcessStore
		{
			get
			{
				// The flag is true for any nonzero lookup result, not only for 1. Only a result of
				// exactly zero gives false.
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300648) != 0);
				// The length comes from a lookup. A negative result makes the allocation throw
				// OverflowException, and any slot not written below keeps the C# default of 0.0.
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1300652)];
				// The slot index and the stored value come from separate lookups. An index outside
				// zero to length minus one throws IndexOutOfRangeException, so the length and
				// index lookups must agree. C# evaluates the index lookup before the value lookup
				// here, which matters only if the lookups depend on call order.
				values[AssemblyTypePageScope.ToggleSolution(1300656)] = AssemblyTypePageScope.OrderVector(1300660);
				// If this index lookup returns the same slot as the line above, this write
				// replaces the earlier value. In that case only one slot holds a looked-up value
				// and the rest stay 0.0.
				values[AssemblyTypePageScope.ToggleSolution(1300668)] = AssemblyTypePageScope.OrderVector(1300672);
				// The array is attached only after both writes. The attribute therefore gets the
				// finished contents, whether its setter keeps the reference or copies it.
				attribute.ReduceStub = values;
				// The object initializer sets DeployDomain and OpenVector before the
				// NodeSerializer is passed in, so the PluginSerializer constructor already sees
				// both values. The getter never returns null, because it always returns a newly
				// constructed object.
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(64924),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Uses the same two-slot recipe as ProcessStore, and every lookup key differs from it. Any
		/// change to this shape must keep both index lookups within the looked-up length.
		/// </summary>
		public static PluginSerializer PrintFunction
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300680) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1300684)];
				values[AssemblyTypePageScope.ToggleSolution(1300688)] = AssemblyTypePageScope.OrderVector(1300692);
				values[AssemblyTypePageScope.ToggleSolution(1300700)] = AssemblyTypePageScope.OrderVector(1300704);
				attribute.ReduceStub = values;
				// Apart from the numeric lookup keys, the PrintDrive key given here is the only
				// thing that sets this preset apart from ProcessStore.
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(64951),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Each slot's index and value come from independent lookups, so changing
		/// one lookup leaves the others unaffected.
		/// </summary>
		public static PluginSerializer DisconnectPartition
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300712) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1300716)];
				values[AssemblyTypePageScope.ToggleSolution(1300720)] = AssemblyTypePageScope.OrderVector(1300724);
				values[AssemblyTypePageScope.ToggleSolution(1300732)] = AssemblyTypePageScope.OrderVector(1300736);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(64978),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. When the looked-up length is greater than two and the two indexes
		/// differ, the extra slots stay 0.0.
		/// </summary>
		public static PluginSerializer UnregisterCommand
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300744) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1300748)];
				values[AssemblyTypePageScope.ToggleSolution(1300752)] = AssemblyTypePageScope.OrderVector(1300756);
				values[AssemblyTypePageScope.ToggleSolution(1300764)] = AssemblyTypePageScope.OrderVector(1300768);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65005),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Uses the second recipe: rather than writing slots itself, it passes the freshly
		/// allocated array to DisposeView with a key.
		/// </summary>
		public static PluginSerializer GenerateAction
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300776) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1300780)];
				// Arrays are passed by reference, so anything DisposeView writes into this array
				// is what ReduceStub receives. If DisposeView writes nothing, every slot stays
				// 0.0.
				AssemblyTypePageScope.DisposeView(values, 1300784);
				// The array is assigned after the DisposeView call, so the attribute gets it in
				// its post-call state even if the setter takes a copy.
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65032),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset like GenerateAction. The flag, the length and the fill key are three
		/// separate lookups, so the flag never depends on what ends up in the array.
		/// </summary>
		public static PluginSerializer EnableDirectory
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300817) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1300821)];
				AssemblyTypePageScope.DisposeView(values, 1300825);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65059),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Each read allocates a new array, so changing ReduceStub's contents on a
		/// returned instance never affects a later read of this property.
		/// </summary>
		public static PluginSerializer InsertActivity
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300858) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1300862)];
				values[AssemblyTypePageScope.ToggleSolution(1300866)] = AssemblyTypePageScope.OrderVector(1300870);
				values[AssemblyTypePageScope.ToggleSolution(1300878)] = AssemblyTypePageScope.OrderVector(1300882);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65086),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. The lookups run top to bottom: flag, length, then each index followed
		/// by its value.
		/// </summary>
		public static PluginSerializer ConnectConnection
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300890) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1300894)];
				values[AssemblyTypePageScope.ToggleSolution(1300898)] = AssemblyTypePageScope.OrderVector(1300902);
				values[AssemblyTypePageScope.ToggleSolution(1300910)] = AssemblyTypePageScope.OrderVector(1300914);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65113),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Nothing checks the looked-up results, so a bad lookup shows up as an
		/// exception from the array allocation or a slot write, never as a null return.
		/// </summary>
		public static PluginSerializer FreeReference
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300922) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1300926)];
				values[AssemblyTypePageScope.ToggleSolution(1300930)] = AssemblyTypePageScope.OrderVector(1300934);
				values[AssemblyTypePageScope.ToggleSolution(1300942)] = AssemblyTypePageScope.OrderVector(1300946);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65140),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. The NodeSerializer is created inline, so no other preset or caller
		/// holds a reference to it when the PluginSerializer receives it.
		/// </summary>
		public static PluginSerializer OpenPartition
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300954) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1300958)];
				values[AssemblyTypePageScope.ToggleSolution(1300962)] = AssemblyTypePageScope.OrderVector(1300966);
				values[AssemblyTypePageScope.ToggleSolution(1300974)] = AssemblyTypePageScope.OrderVector(1300978);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65167),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. The array length is fixed before the call, so the length lookup must
		/// suit whatever DisposeView does with this key.
		/// </summary>
		public static PluginSerializer SplitToolbar
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1300986) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1300990)];
				AssemblyTypePageScope.DisposeView(values, 1300994);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65194),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset with the same shape as SplitToolbar; only its lookup and PrintDrive
		/// keys differ.
		/// </summary>
		public static PluginSerializer PublishAction
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301027) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301031)];
				AssemblyTypePageScope.DisposeView(values, 1301035);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65221),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. Every read repeats all of its lookups and the DisposeView call, so
		/// code that reads it in a loop pays that cost each time.
		/// </summary>
		public static PluginSerializer CheckBitmap
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301068) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301072)];
				AssemblyTypePageScope.DisposeView(values, 1301076);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65248),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. A looked-up length of zero makes the first slot write throw, so the
		/// length must exceed the larger of the two indexes.
		/// </summary>
		public static PluginSerializer FindActivity
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301109) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301113)];
				values[AssemblyTypePageScope.ToggleSolution(1301117)] = AssemblyTypePageScope.OrderVector(1301121);
				values[AssemblyTypePageScope.ToggleSolution(1301129)] = AssemblyTypePageScope.OrderVector(1301133);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65275),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset whose code differs from FindActivity only in the keys it passes.
		/// </summary>
		public static PluginSerializer ProcessRegistry
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301141) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301145)];
				values[AssemblyTypePageScope.ToggleSolution(1301149)] = AssemblyTypePageScope.OrderVector(1301153);
				values[AssemblyTypePageScope.ToggleSolution(1301161)] = AssemblyTypePageScope.OrderVector(1301165);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65302),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. The attribute flag is computed before the array exists, so it cannot
		/// reflect the slot values.
		/// </summary>
		public static PluginSerializer RemoveClient
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301173) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301177)];
				values[AssemblyTypePageScope.ToggleSolution(1301181)] = AssemblyTypePageScope.OrderVector(1301185);
				values[AssemblyTypePageScope.ToggleSolution(1301193)] = AssemblyTypePageScope.OrderVector(1301197);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65329),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Only DeployDomain and OpenVector are set on the NodeSerializer; any
		/// other members keep whatever its constructor gives them.
		/// </summary>
		public static PluginSerializer FormatStream
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301205) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301209)];
				values[AssemblyTypePageScope.ToggleSolution(1301213)] = AssemblyTypePageScope.OrderVector(1301217);
				values[AssemblyTypePageScope.ToggleSolution(1301225)] = AssemblyTypePageScope.OrderVector(1301229);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65356),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. Each read hands over a brand-new array, so DisposeView never
		/// receives an array already filled by an earlier read.
		/// </summary>
		public static PluginSerializer NavigateToolbar
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301237) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301241)];
				AssemblyTypePageScope.DisposeView(values, 1301245);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65383),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset with its own flag, length, fill and PrintDrive keys and no state
		/// shared with the other getters.
		/// </summary>
		public static PluginSerializer HideFunction
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301278) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301282)];
				AssemblyTypePageScope.DisposeView(values, 1301286);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65410),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. As in every getter, the ImageAttribute is created before the array,
		/// so its constructor sees only the flag and never the ReduceStub values.
		/// </summary>
		public static PluginSerializer SortStore
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301319) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301323)];
				AssemblyTypePageScope.DisposeView(values, 1301327);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65437),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. The two writes happen in order, so if both index lookups point to one
		/// slot, the value from the second write is the one kept.
		/// </summary>
		public static PluginSerializer EnableBookmark
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301360) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301364)];
				values[AssemblyTypePageScope.ToggleSolution(1301368)] = AssemblyTypePageScope.OrderVector(1301372);
				values[AssemblyTypePageScope.ToggleSolution(1301380)] = AssemblyTypePageScope.OrderVector(1301384);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65464),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Its returned PluginSerializer is independent of the one from
		/// EnableBookmark, even though both follow the same steps.
		/// </summary>
		public static PluginSerializer UnregisterQueue
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301392) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301396)];
				values[AssemblyTypePageScope.ToggleSolution(1301400)] = AssemblyTypePageScope.OrderVector(1301404);
				values[AssemblyTypePageScope.ToggleSolution(1301412)] = AssemblyTypePageScope.OrderVector(1301416);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65491),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Slots outside the two looked-up indexes keep 0.0, because nothing else
		/// writes into this array before it is attached.
		/// </summary>
		public static PluginSerializer SelectIcon
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301424) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301428)];
				values[AssemblyTypePageScope.ToggleSolution(1301432)] = AssemblyTypePageScope.OrderVector(1301436);
				values[AssemblyTypePageScope.ToggleSolution(1301444)] = AssemblyTypePageScope.OrderVector(1301448);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65518),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Either index lookup returning a negative number throws
		/// IndexOutOfRangeException before ReduceStub is set, so no partly built preset escapes.
		/// </summary>
		public static PluginSerializer ClearAspect
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301456) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301460)];
				values[AssemblyTypePageScope.ToggleSolution(1301464)] = AssemblyTypePageScope.OrderVector(1301468);
				values[AssemblyTypePageScope.ToggleSolution(1301476)] = AssemblyTypePageScope.OrderVector(1301480);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65545),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. If DisposeView throws, the getter throws too, and nothing is
		/// returned or stored.
		/// </summary>
		public static PluginSerializer SortRegistry
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301488) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301492)];
				AssemblyTypePageScope.DisposeView(values, 1301496);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65572),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset, structurally the same as SortRegistry apart from its keys.
		/// </summary>
		public static PluginSerializer InsertPlugin
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301529) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301533)];
				AssemblyTypePageScope.DisposeView(values, 1301537);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65599),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Each OrderVector result is stored as is, with no rounding or range
		/// check on the double.
		/// </summary>
		public static PluginSerializer ReduceDialog
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301570) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301574)];
				values[AssemblyTypePageScope.ToggleSolution(1301578)] = AssemblyTypePageScope.OrderVector(1301582);
				values[AssemblyTypePageScope.ToggleSolution(1301590)] = AssemblyTypePageScope.OrderVector(1301594);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65626),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. A ToggleSolution lookup serves three purposes here: the attribute flag,
		/// the array length and both slot indexes.
		/// </summary>
		public static PluginSerializer DisableIcon
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301602) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301606)];
				values[AssemblyTypePageScope.ToggleSolution(1301610)] = AssemblyTypePageScope.OrderVector(1301614);
				values[AssemblyTypePageScope.ToggleSolution(1301622)] = AssemblyTypePageScope.OrderVector(1301626);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65653),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Its returned PluginSerializer can be changed freely by the caller
		/// without changing what the next read of this property produces.
		/// </summary>
		public static PluginSerializer ToggleAddin
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301634) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301638)];
				values[AssemblyTypePageScope.ToggleSolution(1301642)] = AssemblyTypePageScope.OrderVector(1301646);
				values[AssemblyTypePageScope.ToggleSolution(1301654)] = AssemblyTypePageScope.OrderVector(1301658);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65682),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset built in the same order as the others: the attribute first, then the
		/// array, then the wrapping NodeSerializer and PluginSerializer.
		/// </summary>
		public static PluginSerializer DetachRegistry
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301666) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301670)];
				values[AssemblyTypePageScope.ToggleSolution(1301674)] = AssemblyTypePageScope.OrderVector(1301678);
				values[AssemblyTypePageScope.ToggleSolution(1301686)] = AssemblyTypePageScope.OrderVector(1301690);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65711),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Both values come from OrderVector, while the flag, the length and both
		/// indexes come from ToggleSolution.
		/// </summary>
		public static PluginSerializer OpenEmulator
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301698) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301702)];
				values[AssemblyTypePageScope.ToggleSolution(1301706)] = AssemblyTypePageScope.OrderVector(1301710);
				values[AssemblyTypePageScope.ToggleSolution(1301718)] = AssemblyTypePageScope.OrderVector(1301722);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65740),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot preset, and the last one in this run that writes its slots directly. Every
		/// getter from here to the end uses DisposeView.
		/// </summary>
		public static PluginSerializer DisposeImage
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301730) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301734)];
				values[AssemblyTypePageScope.ToggleSolution(1301738)] = AssemblyTypePageScope.OrderVector(1301742);
				values[AssemblyTypePageScope.ToggleSolution(1301750)] = AssemblyTypePageScope.OrderVector(1301754);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65769),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. The length lookup runs before DisposeView, so DisposeView cannot
		/// change the array's size, only its contents.
		/// </summary>
		public static PluginSerializer DeployTextFile
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301762) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301766)];
				AssemblyTypePageScope.DisposeView(values, 1301770);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65798),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. The PrintDrive value goes straight into DeployDomain without any
		/// check here.
		/// </summary>
		public static PluginSerializer ListComponent
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301803) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301807)];
				AssemblyTypePageScope.DisposeView(values, 1301811);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65827),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. Like every getter here, it makes no use of instance state, so it can
		/// be read without any existing PluginSerializer.
		/// </summary>
		public static PluginSerializer FormatDatabase
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301844) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301848)];
				AssemblyTypePageScope.DisposeView(values, 1301852);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65856),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. A zero-length array is still passed to DisposeView and attached, if
		/// the length lookup returns zero.
		/// </summary>
		public static PluginSerializer SortIcon
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301885) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301889)];
				AssemblyTypePageScope.DisposeView(values, 1301893);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65883),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. The flag lookup runs first, so an exception from it stops the getter
		/// before any array is allocated.
		/// </summary>
		public static PluginSerializer DisableGroup
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301926) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301930)];
				AssemblyTypePageScope.DisposeView(values, 1301934);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65910),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset with the same steps as DisableGroup and its own set of keys.
		/// </summary>
		public static PluginSerializer DeployMenu
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1301967) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1301971)];
				AssemblyTypePageScope.DisposeView(values, 1301975);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65937),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. The NodeSerializer passed to the PluginSerializer constructor
		/// already holds this attribute with its ReduceStub set.
		/// </summary>
		public static PluginSerializer ReduceSymbol
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1302008) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1302012)];
				AssemblyTypePageScope.DisposeView(values, 1302016);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65964),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. Reordering the DisposeView call to after the ReduceStub assignment
		/// could change the result if that setter copies the array.
		/// </summary>
		public static PluginSerializer QuoteToolbox
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1302049) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1302053)];
				AssemblyTypePageScope.DisposeView(values, 1302057);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(65991),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. The getter has no side effects of its own beyond those of the
		/// lookups and DisposeView.
		/// </summary>
		public static PluginSerializer AllocateImage
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1302090) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1302094)];
				AssemblyTypePageScope.DisposeView(values, 1302098);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(66018),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. As with the others, comparing two reads by reference never finds
		/// them equal, because each read constructs new objects.
		/// </summary>
		public static PluginSerializer GenerateToolbox
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1302131) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1302135)];
				AssemblyTypePageScope.DisposeView(values, 1302139);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(66045),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. Every key is fixed in the code, so the only way to change what it
		/// returns is through what the lookup methods return for those keys.
		/// </summary>
		public static PluginSerializer UncheckLine
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1302172) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1302176)];
				AssemblyTypePageScope.DisposeView(values, 1302180);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(66072),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. Any slots that DisposeView leaves untouched read as 0.0 in
		/// ReduceStub.
		/// </summary>
		public static PluginSerializer EditPath
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1302213) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1302217)];
				AssemblyTypePageScope.DisposeView(values, 1302221);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(66099),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset. Both the fill key and the length key decide the final array, and
		/// they must agree on size.
		/// </summary>
		public static PluginSerializer DisableProject
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1302254) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1302258)];
				AssemblyTypePageScope.DisposeView(values, 1302262);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(66126),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset, built in the same steps as DisableProject with different keys.
		/// </summary>
		public static PluginSerializer ReducePackage
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1302295) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1302299)];
				AssemblyTypePageScope.DisposeView(values, 1302303);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(66153),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView preset and the last getter here. Like every preset above, it returns a new,
		/// non-null PluginSerializer on each read.
		/// </summary>
		public static PluginSerializer ClearMenuItem
		{
			get
			{
				ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1302336) != 0);
				double[] values = new double[AssemblyTypePageScope.ToggleSolution(1302340)];
				AssemblyTypePageScope.DisposeView(values, 1302344);
				attribute.ReduceStub = values;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = VectorTypePageScope.PrintDrive(66180),
					OpenVector = attribute
				});
			}
		}
	}
}

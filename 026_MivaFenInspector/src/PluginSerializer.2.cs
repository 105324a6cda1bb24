/*
 * Builds ready-made PluginSerializer presets as static read-only properties of this partial class.
 * Each getter creates an ImageAttribute whose flag and double array come from
 * AssemblyTypePageScope helpers. It then wraps that attribute, together with a value from
 * VectorTypePageScope.PrintDrive, in a NodeSerializer and hands it to a new PluginSerializer. The
 * array is filled in one of two ways: by writing two slots with OrderVector results, or by passing
 * the whole array to DisposeView. Nothing is cached or shared between getters, so every read runs
 * the helper calls again and returns a distinct set of objects.
 */
namespace MivaFen.Inspector
{
	public partial class PluginSerializer : TextFileLoader
    {
		/// <summary>
		/// Preset built with the two-slot pattern. Reading it twice gives two separate
		/// PluginSerializer, NodeSerializer, ImageAttribute and array instances.
		/// </summary>
		public static PluginSerializer DisconnectRegistry
		{
			get
			{
				// The helper's integer result is turned into a bool: 0 gives false, and any other
				// value, including a negative one, gives true.
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285751) != 0);
				// The array length is read at run time. A negative result makes the array creation
				// throw OverflowException, and a zero length makes the index writes below throw
				// IndexOutOfRangeException.
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1285755)];
				// Slot index and value both come from helpers. With length 2 and indexes 0 and 1,
				// both slots are set, and any slot not written keeps the default 0.0. If both
				// index calls return the same number, the second write replaces the first.
				stub[AssemblyTypePageScope.ToggleSolution(1285759)] = AssemblyTypePageScope.OrderVector(1285763);
				stub[AssemblyTypePageScope.ToggleSolution(1285771)] = AssemblyTypePageScope.OrderVector(1285775);
				// The array is filled before it is attached, so the attribute receives its final
				// contents even if the setter reads or copies them on assignment.
				attribute.ReduceStub = stub;
				// The object initializer sets DeployDomain and OpenVector right after the
				// parameterless constructor runs, before the PluginSerializer constructor receives
				// the NodeSerializer.
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53391),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Same two-slot steps as DisconnectRegistry. Only the integer arguments and the PrintDrive
		/// argument differ.
		/// </summary>
		public static PluginSerializer IncreaseLine
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285783) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1285787)];
				stub[AssemblyTypePageScope.ToggleSolution(1285791)] = AssemblyTypePageScope.OrderVector(1285795);
				stub[AssemblyTypePageScope.ToggleSolution(1285803)] = AssemblyTypePageScope.OrderVector(1285807);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53418),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Uses the other fill pattern: the array is created at the helper-given length and then
		/// given to DisposeView, instead of having slots written here.
		/// </summary>
		public static PluginSerializer ListPage
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285815) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1285819)];
				// DisposeView receives the same array reference, so any elements it writes are
				// what ReduceStub holds. If it writes nothing, every slot stays 0.0.
				AssemblyTypePageScope.DisposeView(stub, 1285823);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53445),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. A length of zero from the helper does not throw here, because this
		/// getter writes no index itself.
		/// </summary>
		public static PluginSerializer ExitRegistry
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285856) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1285860)];
				AssemblyTypePageScope.DisposeView(stub, 1285864);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53472),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. All helper calls run on each read, so an exception from any of them
		/// surfaces from this getter.
		/// </summary>
		public static PluginSerializer NavigateContext
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285897) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1285901)];
				AssemblyTypePageScope.DisposeView(stub, 1285905);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53499),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. The array length must exceed both index results (for example length 2
		/// with indexes 0 and 1), or the write throws before any object is returned.
		/// </summary>
		public static PluginSerializer RemoveTextFile
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285938) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1285942)];
				stub[AssemblyTypePageScope.ToggleSolution(1285946)] = AssemblyTypePageScope.OrderVector(1285950);
				stub[AssemblyTypePageScope.ToggleSolution(1285958)] = AssemblyTypePageScope.OrderVector(1285962);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53526),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. The OrderVector results are stored without any range check in this
		/// getter.
		/// </summary>
		public static PluginSerializer JoinTemplate
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1285970) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1285974)];
				stub[AssemblyTypePageScope.ToggleSolution(1285978)] = AssemblyTypePageScope.OrderVector(1285982);
				stub[AssemblyTypePageScope.ToggleSolution(1285990)] = AssemblyTypePageScope.OrderVector(1285994);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53555),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. The flag, length, indexes and values are all looked up anew on each
		/// access rather than kept in a field.
		/// </summary>
		public static PluginSerializer OrderDisk
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286002) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286006)];
				stub[AssemblyTypePageScope.ToggleSolution(1286010)] = AssemblyTypePageScope.OrderVector(1286014);
				stub[AssemblyTypePageScope.ToggleSolution(1286022)] = AssemblyTypePageScope.OrderVector(1286026);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53584),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. A length greater than 2 is accepted and leaves the extra slots at 0.0.
		/// </summary>
		public static PluginSerializer ToggleMenuItem
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286034) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286038)];
				stub[AssemblyTypePageScope.ToggleSolution(1286042)] = AssemblyTypePageScope.OrderVector(1286046);
				stub[AssemblyTypePageScope.ToggleSolution(1286054)] = AssemblyTypePageScope.OrderVector(1286058);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53613),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. A fresh array is built per read, so DisposeView never touches an
		/// array already held by an earlier result.
		/// </summary>
		public static PluginSerializer ExitForm
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286066) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286070)];
				AssemblyTypePageScope.DisposeView(stub, 1286074);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53642),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. Evaluation order is flag, then length, then fill, then assignment,
		/// then construction.
		/// </summary>
		public static PluginSerializer RemoveDevice
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286107) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286111)];
				AssemblyTypePageScope.DisposeView(stub, 1286115);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53671),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. If DisposeView throws, nothing is returned and the partly built
		/// objects are dropped.
		/// </summary>
		public static PluginSerializer QuoteCondition
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286148) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286152)];
				AssemblyTypePageScope.DisposeView(stub, 1286156);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53700),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. The second index call happens only after the first slot is written, so
		/// a throw there still returns nothing.
		/// </summary>
		public static PluginSerializer SaveDevice
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286189) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286193)];
				stub[AssemblyTypePageScope.ToggleSolution(1286197)] = AssemblyTypePageScope.OrderVector(1286201);
				stub[AssemblyTypePageScope.ToggleSolution(1286209)] = AssemblyTypePageScope.OrderVector(1286213);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53729),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. Like every preset here it has only a getter, so callers can read a new
		/// instance but cannot replace the property.
		/// </summary>
		public static PluginSerializer NavigateCondition
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286221) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286225)];
				stub[AssemblyTypePageScope.ToggleSolution(1286229)] = AssemblyTypePageScope.OrderVector(1286233);
				stub[AssemblyTypePageScope.ToggleSolution(1286241)] = AssemblyTypePageScope.OrderVector(1286245);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53756),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. Through its base class the returned object can be used wherever a
		/// TextFileLoader is expected.
		/// </summary>
		public static PluginSerializer DeployForm
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286253) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286257)];
				stub[AssemblyTypePageScope.ToggleSolution(1286261)] = AssemblyTypePageScope.OrderVector(1286265);
				stub[AssemblyTypePageScope.ToggleSolution(1286273)] = AssemblyTypePageScope.OrderVector(1286277);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53783),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. A flag result such as 1 makes the ImageAttribute constructor receive
		/// true.
		/// </summary>
		public static PluginSerializer AddBuilder
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286285) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286289)];
				stub[AssemblyTypePageScope.ToggleSolution(1286293)] = AssemblyTypePageScope.OrderVector(1286297);
				stub[AssemblyTypePageScope.ToggleSolution(1286305)] = AssemblyTypePageScope.OrderVector(1286309);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53810),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. The length is fixed before DisposeView runs, so DisposeView can
		/// write only within it and cannot grow the array.
		/// </summary>
		public static PluginSerializer DeleteFunction
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286317) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286321)];
				AssemblyTypePageScope.DisposeView(stub, 1286325);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53837),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. Because stub is passed by value, DisposeView can change its
		/// elements but cannot swap in another array, so ReduceStub gets the one created just
		/// above.
		/// </summary>
		public static PluginSerializer RegisterSolution
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286358) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286362)];
				AssemblyTypePageScope.DisposeView(stub, 1286366);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53864),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. A flag result of 0 yields false and has no effect on how the array
		/// is filled.
		/// </summary>
		public static PluginSerializer ClearNode
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286399) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286403)];
				AssemblyTypePageScope.DisposeView(stub, 1286407);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53891),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. With length 3 and indexes 0 and 2, slot 1 stays 0.0 in the array
		/// handed to ReduceStub.
		/// </summary>
		public static PluginSerializer QuoteControl
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286440) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286444)];
				stub[AssemblyTypePageScope.ToggleSolution(1286448)] = AssemblyTypePageScope.OrderVector(1286452);
				stub[AssemblyTypePageScope.ToggleSolution(1286460)] = AssemblyTypePageScope.OrderVector(1286464);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53918),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. The PrintDrive result is assigned to DeployDomain as returned.
		/// </summary>
		public static PluginSerializer ConnectWindow
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286472) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286476)];
				stub[AssemblyTypePageScope.ToggleSolution(1286480)] = AssemblyTypePageScope.OrderVector(1286484);
				stub[AssemblyTypePageScope.ToggleSolution(1286492)] = AssemblyTypePageScope.OrderVector(1286496);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53945),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. OrderVector is called once per slot, so two reads of this property
		/// make four OrderVector calls.
		/// </summary>
		public static PluginSerializer GenerateEditor
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286504) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286508)];
				stub[AssemblyTypePageScope.ToggleSolution(1286512)] = AssemblyTypePageScope.OrderVector(1286516);
				stub[AssemblyTypePageScope.ToggleSolution(1286524)] = AssemblyTypePageScope.OrderVector(1286528);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53972),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. A negative index result throws IndexOutOfRangeException, just as an
		/// index past the end does.
		/// </summary>
		public static PluginSerializer RemoveProject
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286536) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286540)];
				stub[AssemblyTypePageScope.ToggleSolution(1286544)] = AssemblyTypePageScope.OrderVector(1286548);
				stub[AssemblyTypePageScope.ToggleSolution(1286556)] = AssemblyTypePageScope.OrderVector(1286560);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(53999),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. ReduceStub is assigned after DisposeView returns, so anything
		/// DisposeView wrote is already in place.
		/// </summary>
		public static PluginSerializer HidePartition
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286568) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286572)];
				AssemblyTypePageScope.DisposeView(stub, 1286576);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54026),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. The NodeSerializer built here goes straight into the
		/// PluginSerializer constructor and is not stored in this class.
		/// </summary>
		public static PluginSerializer InsertDrive
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286609) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286613)];
				AssemblyTypePageScope.DisposeView(stub, 1286617);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54053),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. Each read creates one ImageAttribute, one double array, one
		/// NodeSerializer and one PluginSerializer.
		/// </summary>
		public static PluginSerializer ChangeDirectory
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286650) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286654)];
				AssemblyTypePageScope.DisposeView(stub, 1286658);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54080),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. Length and indexes come from ToggleSolution, while the stored values
		/// come from OrderVector.
		/// </summary>
		public static PluginSerializer DisablePath
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286691) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286695)];
				stub[AssemblyTypePageScope.ToggleSolution(1286699)] = AssemblyTypePageScope.OrderVector(1286703);
				stub[AssemblyTypePageScope.ToggleSolution(1286711)] = AssemblyTypePageScope.OrderVector(1286715);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54107),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. Slots are written in order, first index then second, before the array
		/// is attached.
		/// </summary>
		public static PluginSerializer UpdatePartition
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286723) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286727)];
				stub[AssemblyTypePageScope.ToggleSolution(1286731)] = AssemblyTypePageScope.OrderVector(1286735);
				stub[AssemblyTypePageScope.ToggleSolution(1286743)] = AssemblyTypePageScope.OrderVector(1286747);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54136),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. A length of 1 works only if both index results are 0, and in that case
		/// the second value overwrites the first.
		/// </summary>
		public static PluginSerializer UnregisterFile
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286755) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286759)];
				stub[AssemblyTypePageScope.ToggleSolution(1286763)] = AssemblyTypePageScope.OrderVector(1286767);
				stub[AssemblyTypePageScope.ToggleSolution(1286775)] = AssemblyTypePageScope.OrderVector(1286779);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54165),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. Its PrintDrive argument sets the DeployDomain that the wrapped
		/// NodeSerializer carries.
		/// </summary>
		public static PluginSerializer ReduceCondition
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286787) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286791)];
				stub[AssemblyTypePageScope.ToggleSolution(1286795)] = AssemblyTypePageScope.OrderVector(1286799);
				stub[AssemblyTypePageScope.ToggleSolution(1286807)] = AssemblyTypePageScope.OrderVector(1286811);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54194),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. A length of 0 gives an empty array, which is still attached to
		/// ReduceStub rather than null.
		/// </summary>
		public static PluginSerializer ExtractActivator
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286819) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286823)];
				AssemblyTypePageScope.DisposeView(stub, 1286827);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54223),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. Nothing is cached, so a caller that needs the same instance across
		/// uses must keep the returned reference.
		/// </summary>
		public static PluginSerializer OrderProject
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286860) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286864)];
				AssemblyTypePageScope.DisposeView(stub, 1286868);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54252),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. The flag and the array are attached to the same ImageAttribute,
		/// which becomes the NodeSerializer's OpenVector.
		/// </summary>
		public static PluginSerializer CloneAction
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286901) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286905)];
				AssemblyTypePageScope.DisposeView(stub, 1286909);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54281),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. The property is static, so no PluginSerializer instance is needed to
		/// read it.
		/// </summary>
		public static PluginSerializer BuildStream
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286942) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286946)];
				stub[AssemblyTypePageScope.ToggleSolution(1286950)] = AssemblyTypePageScope.OrderVector(1286954);
				stub[AssemblyTypePageScope.ToggleSolution(1286962)] = AssemblyTypePageScope.OrderVector(1286966);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54310),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. With length 2 and indexes 1 then 0, both slots are filled, but the
		/// first OrderVector value lands in slot 1.
		/// </summary>
		public static PluginSerializer DeployToolbar
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1286974) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1286978)];
				stub[AssemblyTypePageScope.ToggleSolution(1286982)] = AssemblyTypePageScope.OrderVector(1286986);
				stub[AssemblyTypePageScope.ToggleSolution(1286994)] = AssemblyTypePageScope.OrderVector(1286998);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54337),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. The values are stored without rounding or clamping in this getter.
		/// </summary>
		public static PluginSerializer RebuildVector
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287006) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1287010)];
				stub[AssemblyTypePageScope.ToggleSolution(1287014)] = AssemblyTypePageScope.OrderVector(1287018);
				stub[AssemblyTypePageScope.ToggleSolution(1287026)] = AssemblyTypePageScope.OrderVector(1287030);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54364),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. Indexes and values are all written before the attribute is attached.
		/// </summary>
		public static PluginSerializer NavigateAction
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287038) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1287042)];
				stub[AssemblyTypePageScope.ToggleSolution(1287046)] = AssemblyTypePageScope.OrderVector(1287050);
				stub[AssemblyTypePageScope.ToggleSolution(1287058)] = AssemblyTypePageScope.OrderVector(1287062);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54391),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. The array is passed with one integer, and its length is settled
		/// before that call.
		/// </summary>
		public static PluginSerializer IncreaseNode
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287070) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1287074)];
				AssemblyTypePageScope.DisposeView(stub, 1287078);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54418),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. The getter has no try block, so exceptions from any helper go
		/// straight to the caller.
		/// </summary>
		public static PluginSerializer PrintNetwork
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287111) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1287115)];
				AssemblyTypePageScope.DisposeView(stub, 1287119);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54445),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. A fresh NodeSerializer per read means later changes to its
		/// DeployDomain or OpenVector affect only that one result.
		/// </summary>
		public static PluginSerializer CopyPane
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287152) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1287156)];
				AssemblyTypePageScope.DisposeView(stub, 1287160);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54472),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. Each call returns a new object, so a reference comparison between two
		/// reads is false.
		/// </summary>
		public static PluginSerializer ClearDomain
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287193) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1287197)];
				stub[AssemblyTypePageScope.ToggleSolution(1287201)] = AssemblyTypePageScope.OrderVector(1287205);
				stub[AssemblyTypePageScope.ToggleSolution(1287213)] = AssemblyTypePageScope.OrderVector(1287217);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54499),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. The flag, length and both indexes take four ToggleSolution calls on
		/// each read.
		/// </summary>
		public static PluginSerializer CleanReference
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287225) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1287229)];
				stub[AssemblyTypePageScope.ToggleSolution(1287233)] = AssemblyTypePageScope.OrderVector(1287237);
				stub[AssemblyTypePageScope.ToggleSolution(1287245)] = AssemblyTypePageScope.OrderVector(1287249);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54526),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. With length 2 and indexes 0 and 1, both elements hold OrderVector
		/// results and none is left at the default.
		/// </summary>
		public static PluginSerializer IncreaseDomain
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287257) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1287261)];
				stub[AssemblyTypePageScope.ToggleSolution(1287265)] = AssemblyTypePageScope.OrderVector(1287269);
				stub[AssemblyTypePageScope.ToggleSolution(1287277)] = AssemblyTypePageScope.OrderVector(1287281);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54553),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// Two-slot pattern. Its PrintDrive call runs inside the object initializer, after the
		/// attribute is complete.
		/// </summary>
		public static PluginSerializer SortProcess
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287289) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1287293)];
				stub[AssemblyTypePageScope.ToggleSolution(1287297)] = AssemblyTypePageScope.OrderVector(1287301);
				stub[AssemblyTypePageScope.ToggleSolution(1287309)] = AssemblyTypePageScope.OrderVector(1287313);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54580),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. DisposeView is not given the attribute, so it sees only the array
		/// and the integer, not the flag.
		/// </summary>
		public static PluginSerializer ClearFile
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287321) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1287325)];
				AssemblyTypePageScope.DisposeView(stub, 1287329);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54607),
					OpenVector = attribute
				});
			}
		}

		/// <summary>
		/// DisposeView pattern. It returns a PluginSerializer built from a NodeSerializer whose
		/// OpenVector is the attribute made in this getter.
		/// </summary>
		public static PluginSerializer SelectControl
		{
			get
			{
				var attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1287362) != 0);
				var stub = new double[AssemblyTypePageScope.ToggleSolution(1287366)];
				AssemblyTypePageScope.DisposeView(stub, 1287370);
				attribute.ReduceStub = stub;
				return new PluginSerializer(new NodeSerializer()
				{
					DeployDomain = VectorTypePageScope.PrintDrive(54634),
					OpenVector = attribute
				});
			}
		}
    }
}

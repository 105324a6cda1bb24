/*
 * Builds named, ready-made PluginSerializer presets, one per static property, and builds each one
 * again on every read. Each getter wraps a new NodeSerializer. Its DeployDomain comes from
 * VectorTypePageScope.PrintDrive, and its OpenVector is a new ImageAttribute that takes a flag and
 * a double array. Every value is looked up at call time through AssemblyTypePageScope or
 * VectorTypePageScope using an integer key, so no preset stores data in this class. Two array
 * shapes recur: either the array is allocated, passed to DisposeView and then attached, or it is
 * built inline with two slots set from OrderVector.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector;

public partial class PluginSerializer : TextFileLoader
{
	/// <summary>
	/// Uses the DisposeView shape: the array is sized, handed to DisposeView, then stored as
	/// ReduceStub. No value is cached, so two reads give two distinct PluginSerializer objects.
	/// </summary>
	public static PluginSerializer CloneQueue
	{
		// Runs every lookup again on each access, so any change in what the scope helpers return
		// shows up in the next read.
		get
		{
			// ToggleSolution supplies the element count. A zero gives an empty array, and a
			// negative count makes the array creation throw OverflowException before any object is
			// built.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1317747)];
			// Runs before PrintDrive and before the flag lookup, because the local is fully
			// prepared ahead of the initializer. The same reference held in stub is what the
			// ReduceStub setter receives.
			AssemblyTypePageScope.DisposeView(stub, 1317751);
			// Follows object-initializer order: NodeSerializer is constructed, DeployDomain is
			// assigned, then ImageAttribute is constructed with its flag, and only then is
			// ReduceStub set on it.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(77760),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317743) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// Uses the inline shape: ReduceStub is a new array with exactly two positions written and
	/// every other element left at 0.0.
	/// </summary>
	public static PluginSerializer OrderDatabase
	{
		// Evaluates the array length, both indices and both values in source order on each call,
		// with no memoisation.
		get
		{
			// Evaluates the length first, then index one, value one, index two, value two,
			// assigning each pair in turn. For instance, a length of 4 with indices 0 and 2 gives
			// [v1, 0, v2, 0]. An index outside the length throws IndexOutOfRangeException and
			// nothing is returned. If both indices were equal, the second value would overwrite
			// the first.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(77787),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317784) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1317788)]
					{
						[AssemblyTypePageScope.ToggleSolution(1317792)] = AssemblyTypePageScope.OrderVector(1317796),
						[AssemblyTypePageScope.ToggleSolution(1317804)] = AssemblyTypePageScope.OrderVector(1317808)
					}
				}
			});
		}
	}

	/// <summary>
	/// Same inline shape as OrderDatabase, but every lookup key differs, so the flag, the array
	/// size and the slot contents are its own.
	/// </summary>
	public static PluginSerializer SortVector
	{
		get
		{
			// The ImageAttribute flag is true for any nonzero result from ToggleSolution, such as
			// 1 or 7, and false only for 0.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(77814),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317816) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1317820)]
					{
						[AssemblyTypePageScope.ToggleSolution(1317824)] = AssemblyTypePageScope.OrderVector(1317828),
						[AssemblyTypePageScope.ToggleSolution(1317836)] = AssemblyTypePageScope.OrderVector(1317840)
					}
				}
			});
		}
	}

	/// <summary>
	/// Exit is just another inline-shape preset here; its getter only builds and returns an object,
	/// with no side effects beyond the lookups.
	/// </summary>
	public static PluginSerializer Exit
	{
		get
		{
			// DeployDomain is assigned before OpenVector is constructed, so a PrintDrive failure
			// stops the getter before any ToggleSolution or OrderVector call.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(77841),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317848) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1317852)]
					{
						[AssemblyTypePageScope.ToggleSolution(1317856)] = AssemblyTypePageScope.OrderVector(1317860),
						[AssemblyTypePageScope.ToggleSolution(1317868)] = AssemblyTypePageScope.OrderVector(1317872)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape: two OrderVector values are placed at the positions ToggleSolution gives.
	/// </summary>
	public static PluginSerializer DisconnectDirectory
	{
		get
		{
			// The array length and indices come from separate lookups with no check that they fit
			// together; the array indexer rejects a mismatch at run time.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(77868),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317880) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1317884)]
					{
						[AssemblyTypePageScope.ToggleSolution(1317888)] = AssemblyTypePageScope.OrderVector(1317892),
						[AssemblyTypePageScope.ToggleSolution(1317900)] = AssemblyTypePageScope.OrderVector(1317904)
					}
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape: unlike the inline presets, the array contents depend entirely on what
	/// DisposeView does with the passed array.
	/// </summary>
	public static PluginSerializer PrintStub
	{
		get
		{
			// Sizes the array before anything else in the getter runs, so the count lookup always
			// precedes the flag lookup.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1317916)];
			// Receives the freshly zeroed array. Whatever it writes is visible through ReduceStub,
			// because the same reference is assigned there.
			AssemblyTypePageScope.DisposeView(stub, 1317920);
			// Constructs the wrapper only after DisposeView returns. If DisposeView throws, no
			// PluginSerializer is created.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(77895),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317912) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape, built the same way as PrintStub but with its own lookup keys.
	/// </summary>
	public static PluginSerializer AddReference
	{
		get
		{
			// A zero count here would still reach DisposeView, which then gets an empty array.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1317957)];
			AssemblyTypePageScope.DisposeView(stub, 1317961);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(77922),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317953) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape: the array is prepared in a local first so it can be passed to DisposeView
	/// before the object initializer runs.
	/// </summary>
	public static PluginSerializer CloseMenuItem
	{
		get
		{
			// The count lookup happens on every read, so repeated reads of CloseMenuItem allocate
			// a new array each time.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1317998)];
			AssemblyTypePageScope.DisposeView(stub, 1318002);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(77949),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1317994) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// Inline shape: the slots that are not named stay 0.0, because new double arrays start
	/// zero-filled.
	/// </summary>
	public static PluginSerializer DetachCondition
	{
		get
		{
			// Each call yields a NodeSerializer not shared with any earlier result of
			// DetachCondition.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(77976),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318035) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318039)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318043)] = AssemblyTypePageScope.OrderVector(1318047),
						[AssemblyTypePageScope.ToggleSolution(1318055)] = AssemblyTypePageScope.OrderVector(1318059)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape: two indexed assignments inside the collection initializer, evaluated left to
	/// right.
	/// </summary>
	public static PluginSerializer AllocatePath
	{
		get
		{
			// A length of 1 could hold only index 0, so both indices would have to resolve to 0
			// for this to succeed, and the second value would win.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78003),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318067) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318071)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318075)] = AssemblyTypePageScope.OrderVector(1318079),
						[AssemblyTypePageScope.ToggleSolution(1318087)] = AssemblyTypePageScope.OrderVector(1318091)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape, with DeployDomain from PrintDrive and a two-slot array from OrderVector.
	/// </summary>
	public static PluginSerializer RegisterTeltanex
	{
		get
		{
			// OrderVector is called only for the two written slots; the remaining elements never
			// reach a lookup.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78030),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318099) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318103)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318107)] = AssemblyTypePageScope.OrderVector(1318111),
						[AssemblyTypePageScope.ToggleSolution(1318119)] = AssemblyTypePageScope.OrderVector(1318123)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape; the flag passed to ImageAttribute is fixed at construction, before ReduceStub
	/// is assigned.
	/// </summary>
	public static PluginSerializer AttachDirectory
	{
		get
		{
			// The ImageAttribute constructor runs before its ReduceStub initializer, so it cannot
			// see the array.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78057),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318131) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318135)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318139)] = AssemblyTypePageScope.OrderVector(1318143),
						[AssemblyTypePageScope.ToggleSolution(1318151)] = AssemblyTypePageScope.OrderVector(1318155)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape, with the same construction sequence as the other two-slot presets.
	/// </summary>
	public static PluginSerializer LoadTeltanex
	{
		get
		{
			// Each lookup runs once per read: one PrintDrive, four ToggleSolution calls (flag,
			// length and two indices) and two OrderVector calls.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78084),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318163) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318167)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318171)] = AssemblyTypePageScope.OrderVector(1318175),
						[AssemblyTypePageScope.ToggleSolution(1318183)] = AssemblyTypePageScope.OrderVector(1318187)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape; the returned serializer holds the array built within this call.
	/// </summary>
	public static PluginSerializer PublishTemplate
	{
		get
		{
			// If OrderVector throws on the second value, the first slot has already been written,
			// but the array is discarded along with the partly built objects.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78111),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318195) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318199)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318203)] = AssemblyTypePageScope.OrderVector(1318207),
						[AssemblyTypePageScope.ToggleSolution(1318215)] = AssemblyTypePageScope.OrderVector(1318219)
					}
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape: the array is populated by reference rather than by an initializer.
	/// </summary>
	public static PluginSerializer InsertMemory
	{
		get
		{
			// The size lookup precedes DisposeView, so DisposeView always receives an array of the
			// length ToggleSolution reported.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318231)];
			AssemblyTypePageScope.DisposeView(stub, 1318235);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78138),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318227) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// Inline shape; the presets differ only in the integer keys given to the lookups.
	/// </summary>
	public static PluginSerializer OrderDevice
	{
		get
		{
			// For example, a length of 3 with indices 2 and 0 gives [v2, 0, v1]; the write order
			// follows the source, not the index order.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78165),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318268) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318272)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318276)] = AssemblyTypePageScope.OrderVector(1318280),
						[AssemblyTypePageScope.ToggleSolution(1318288)] = AssemblyTypePageScope.OrderVector(1318292)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline-shape preset whose two values come from OrderVector at call time.
	/// </summary>
	public static PluginSerializer ShowImage
	{
		get
		{
			// The flag is computed in the ImageAttribute constructor argument, after DeployDomain
			// has been assigned.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78192),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318300) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318304)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318308)] = AssemblyTypePageScope.OrderVector(1318312),
						[AssemblyTypePageScope.ToggleSolution(1318320)] = AssemblyTypePageScope.OrderVector(1318324)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape; nothing links this preset to the others, so the presets can be read in any
	/// order.
	/// </summary>
	public static PluginSerializer CloneTeltanex
	{
		get
		{
			// A negative length from ToggleSolution throws OverflowException at allocation, before
			// either index is evaluated.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78219),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318332) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318336)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318340)] = AssemblyTypePageScope.OrderVector(1318344),
						[AssemblyTypePageScope.ToggleSolution(1318352)] = AssemblyTypePageScope.OrderVector(1318356)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape, built the same way as ShowImage but with its own keys.
	/// </summary>
	public static PluginSerializer IncreaseActivity
	{
		get
		{
			// Returns a new NodeSerializer inside a new PluginSerializer; repeated reads never
			// compare equal by reference.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78246),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318364) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318368)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318372)] = AssemblyTypePageScope.OrderVector(1318376),
						[AssemblyTypePageScope.ToggleSolution(1318384)] = AssemblyTypePageScope.OrderVector(1318388)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape; the array size is not fixed in code, so it can change with what ToggleSolution
	/// returns.
	/// </summary>
	public static PluginSerializer SaveProject
	{
		get
		{
			// Both written indices must be below the resolved length, or the getter throws before
			// returning.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78273),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318396) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318400)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318404)] = AssemblyTypePageScope.OrderVector(1318408),
						[AssemblyTypePageScope.ToggleSolution(1318416)] = AssemblyTypePageScope.OrderVector(1318420)
					}
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape: the array reference is created, passed on, then attached unchanged.
	/// </summary>
	public static PluginSerializer ConnectFunction
	{
		get
		{
			// Allocation and DisposeView happen before the flag lookup, even though the flag
			// argument appears first inside the initializer.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318432)];
			AssemblyTypePageScope.DisposeView(stub, 1318436);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78300),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318428) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape; each read gives DisposeView a fresh zeroed array.
	/// </summary>
	public static PluginSerializer EditQueue
	{
		get
		{
			// The local exists so that the same array can be used both as the DisposeView argument
			// and as ReduceStub.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318473)];
			AssemblyTypePageScope.DisposeView(stub, 1318477);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78327),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318469) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// Inline shape among presets that otherwise use DisposeView, with two slots set from
	/// OrderVector.
	/// </summary>
	public static PluginSerializer ChangeReference
	{
		get
		{
			// Unnamed slots keep the default 0.0, so only the two indexed positions carry
			// looked-up values.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78354),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318510) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1318514)]
					{
						[AssemblyTypePageScope.ToggleSolution(1318518)] = AssemblyTypePageScope.OrderVector(1318522),
						[AssemblyTypePageScope.ToggleSolution(1318530)] = AssemblyTypePageScope.OrderVector(1318534)
					}
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape, built the same way as ConnectFunction.
	/// </summary>
	public static PluginSerializer ConnectDevice
	{
		get
		{
			// The array length comes from ToggleSolution; zero is allowed and yields an empty
			// ReduceStub.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318546)];
			AssemblyTypePageScope.DisposeView(stub, 1318550);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78381),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318542) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape; no state carries over between calls.
	/// </summary>
	public static PluginSerializer ViewDialog
	{
		get
		{
			// Each read runs ToggleSolution, DisposeView, PrintDrive and ToggleSolution again, in
			// that order.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318587)];
			AssemblyTypePageScope.DisposeView(stub, 1318591);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78408),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318583) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape: the array is prepared before the wrapper objects exist.
	/// </summary>
	public static PluginSerializer DeleteReference
	{
		get
		{
			// DisposeView completes before PrintDrive runs, so an exception there leaves
			// DeployDomain unresolved.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318628)];
			AssemblyTypePageScope.DisposeView(stub, 1318632);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78435),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318624) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape with its own size, DisposeView, domain and flag keys.
	/// </summary>
	public static PluginSerializer SearchTemplate
	{
		get
		{
			// The freshly allocated array is zero-filled until DisposeView runs.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318669)];
			AssemblyTypePageScope.DisposeView(stub, 1318673);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78462),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318665) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape; the returned ImageAttribute holds the array DisposeView received.
	/// </summary>
	public static PluginSerializer EnableAssembly
	{
		get
		{
			// Changing the size key here changes the array length DisposeView receives.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318710)];
			AssemblyTypePageScope.DisposeView(stub, 1318714);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78489),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318706) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape, one of the presets whose array is not built inline.
	/// </summary>
	public static PluginSerializer InsertToolbar
	{
		get
		{
			// The getter has no branches; every read follows the same path.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318751)];
			AssemblyTypePageScope.DisposeView(stub, 1318755);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78516),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318747) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape; the flag lookup is the last AssemblyTypePageScope call in the getter.
	/// </summary>
	public static PluginSerializer FindDockingPane
	{
		get
		{
			// The array is allocated before DisposeView is called, so DisposeView cannot change
			// its length, only its contents.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318792)];
			AssemblyTypePageScope.DisposeView(stub, 1318796);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78543),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318788) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape, built the same way as the neighbouring presets.
	/// </summary>
	public static PluginSerializer InsertAssistant
	{
		get
		{
			// The local is passed to DisposeView and then assigned; no copy of it appears in this
			// getter.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318833)];
			AssemblyTypePageScope.DisposeView(stub, 1318837);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78570),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318829) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape; a fresh ImageAttribute is constructed for each call.
	/// </summary>
	public static PluginSerializer DetachWindow
	{
		get
		{
			// A negative count from ToggleSolution throws OverflowException here, so DisposeView
			// is never reached.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318874)];
			AssemblyTypePageScope.DisposeView(stub, 1318878);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78597),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318870) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape; the flag is true when ToggleSolution returns anything other than 0.
	/// </summary>
	public static PluginSerializer BuildProcess
	{
		get
		{
			// DisposeView is the only call that can place values in this array.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318915)];
			AssemblyTypePageScope.DisposeView(stub, 1318919);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78624),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318911) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape, with its own set of integer keys.
	/// </summary>
	public static PluginSerializer QuoteStream
	{
		get
		{
			// The array, DeployDomain and flag are resolved in that order on every access.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318956)];
			AssemblyTypePageScope.DisposeView(stub, 1318960);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78651),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318952) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape; each read builds a new NodeSerializer inside a new PluginSerializer.
	/// </summary>
	public static PluginSerializer DisableToolbox
	{
		get
		{
			// The size lookup and the DisposeView call use different keys, so they are separate
			// lookups.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1318997)];
			AssemblyTypePageScope.DisposeView(stub, 1319001);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78678),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1318993) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape; the presets are independent, so reading this one affects no other.
	/// </summary>
	public static PluginSerializer CheckAddin
	{
		get
		{
			// An empty array still passes through DisposeView and is attached as ReduceStub.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1319038)];
			AssemblyTypePageScope.DisposeView(stub, 1319042);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78705),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1319034) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// Inline shape, with the two-slot array built inside the object initializer.
	/// </summary>
	public static PluginSerializer SortXmlFile
	{
		get
		{
			// The OrderVector values go only to the indices ToggleSolution gives, and unassigned
			// elements stay 0.0.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78732),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1319075) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1319079)]
					{
						[AssemblyTypePageScope.ToggleSolution(1319083)] = AssemblyTypePageScope.OrderVector(1319087),
						[AssemblyTypePageScope.ToggleSolution(1319095)] = AssemblyTypePageScope.OrderVector(1319099)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape, built the same way as SortXmlFile.
	/// </summary>
	public static PluginSerializer EnableXmlFile
	{
		get
		{
			// With a length of 2 and indices 1 and 0, the array becomes [v2, v1].
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78761),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1319107) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1319111)]
					{
						[AssemblyTypePageScope.ToggleSolution(1319115)] = AssemblyTypePageScope.OrderVector(1319119),
						[AssemblyTypePageScope.ToggleSolution(1319127)] = AssemblyTypePageScope.OrderVector(1319131)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape; no DisposeView call is involved in building this array.
	/// </summary>
	public static PluginSerializer CopyActivator
	{
		get
		{
			// The collection initializer fails on the first out-of-range index, so a later
			// OrderVector call may never run.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78790),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1319139) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1319143)]
					{
						[AssemblyTypePageScope.ToggleSolution(1319147)] = AssemblyTypePageScope.OrderVector(1319151),
						[AssemblyTypePageScope.ToggleSolution(1319159)] = AssemblyTypePageScope.OrderVector(1319163)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape, with a flag, a sized array and two looked-up values.
	/// </summary>
	public static PluginSerializer IncreaseStub
	{
		get
		{
			// Every call allocates a new array, so changes made to one result's ReduceStub do not
			// reach the next read.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78819),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1319171) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1319175)]
					{
						[AssemblyTypePageScope.ToggleSolution(1319179)] = AssemblyTypePageScope.OrderVector(1319183),
						[AssemblyTypePageScope.ToggleSolution(1319191)] = AssemblyTypePageScope.OrderVector(1319195)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape; the two slot assignments happen after the array is allocated at the resolved
	/// length.
	/// </summary>
	public static PluginSerializer SelectStub
	{
		get
		{
			// Equal indices would leave one slot holding the second OrderVector result.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78848),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1319203) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1319207)]
					{
						[AssemblyTypePageScope.ToggleSolution(1319211)] = AssemblyTypePageScope.OrderVector(1319215),
						[AssemblyTypePageScope.ToggleSolution(1319223)] = AssemblyTypePageScope.OrderVector(1319227)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape, built the same way as the other two-slot presets above.
	/// </summary>
	public static PluginSerializer DeleteToolbox
	{
		get
		{
			// DeployDomain is set first, so its PrintDrive lookup runs even if the array
			// initializer later throws.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78877),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1319235) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1319239)]
					{
						[AssemblyTypePageScope.ToggleSolution(1319243)] = AssemblyTypePageScope.OrderVector(1319247),
						[AssemblyTypePageScope.ToggleSolution(1319255)] = AssemblyTypePageScope.OrderVector(1319259)
					}
				}
			});
		}
	}

	/// <summary>
	/// DisposeView shape, unlike the inline presets that come before and after it.
	/// </summary>
	public static PluginSerializer UpdateControl
	{
		get
		{
			// The array is sized and passed to DisposeView before the initializer, so it is ready
			// by the time ReduceStub is set.
			double[] stub = new double[AssemblyTypePageScope.ToggleSolution(1319271)];
			AssemblyTypePageScope.DisposeView(stub, 1319275);
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78906),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1319267) != 0)
				{
					ReduceStub = stub
				}
			});
		}
	}

	/// <summary>
	/// Inline shape with two OrderVector slots, built afresh on every read.
	/// </summary>
	public static PluginSerializer ToggleDirectory
	{
		get
		{
			// The length lookup comes after the flag lookup, since the ImageAttribute constructor
			// argument is evaluated before its initializer.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78935),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1319308) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1319312)]
					{
						[AssemblyTypePageScope.ToggleSolution(1319316)] = AssemblyTypePageScope.OrderVector(1319320),
						[AssemblyTypePageScope.ToggleSolution(1319328)] = AssemblyTypePageScope.OrderVector(1319332)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline shape; the result depends only on what the lookups return.
	/// </summary>
	public static PluginSerializer ReduceAspect
	{
		get
		{
			// If the length resolves to 0, any index assignment throws IndexOutOfRangeException.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78964),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1319340) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1319344)]
					{
						[AssemblyTypePageScope.ToggleSolution(1319348)] = AssemblyTypePageScope.OrderVector(1319352),
						[AssemblyTypePageScope.ToggleSolution(1319360)] = AssemblyTypePageScope.OrderVector(1319364)
					}
				}
			});
		}
	}

	/// <summary>
	/// Inline-shape preset; like every property here it is get-only and returns a newly built
	/// PluginSerializer.
	/// </summary>
	public static PluginSerializer ReplacePartition
	{
		get
		{
			// The sequence is PrintDrive, then the flag, length, index and value lookups, ending
			// in the second OrderVector call.
			return new PluginSerializer(new NodeSerializer
			{
				DeployDomain = VectorTypePageScope.PrintDrive(78993),
				OpenVector = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1319372) != 0)
				{
					ReduceStub = new double[AssemblyTypePageScope.ToggleSolution(1319376)]
					{
						[AssemblyTypePageScope.ToggleSolution(1319380)] = AssemblyTypePageScope.OrderVector(1319384),
						[AssemblyTypePageScope.ToggleSolution(1319392)] = AssemblyTypePageScope.OrderVector(1319396)
					}
				}
			});
		}
	}
}

/*
 * Builds a named set of preset RegistryEditor values, each exposed as a static read-only property
 * on this part of the class. Every getter follows the same pipeline: it reads a flag and an array
 * length through PaneManagerContextEditor.SaveLine, fills a double array, stores the flag and
 * array in a new FormCollection, pairs that with a value from
 * IconConverterContextEditor.NavigateXmlFile in a ResourceCollection, and passes the result to the
 * RegistryEditor constructor. The array is filled in one of three ways: two indexed writes from
 * AttachDrive, a single indexed write, or one ToggleDatabase call that receives the whole array.
 * No state is shared or cached between getters, so each read rebuilds every object and repeats
 * every lookup.
 */
using System.Resources;


using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace MivaFen.Inspector
{
	public partial class RegistryEditor : ProcessResolver
	{
		/// <summary>
		/// Two-slot preset: the array gets exactly two explicit writes, each with its index and its
		/// value read by key. Because no field backs this property, every read returns a distinct
		/// RegistryEditor, and reference comparison between two reads is false.
		/// </summary>
		public static RegistryEditor DisconnectPath
		{
			get
			{
				// The FormCollection constructor takes a bool, made here by testing the looked-up
				// integer against zero. Any non-zero result, including a negative one, yields
				// true.
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318555) != 0);
				// The array length comes from a lookup rather than a literal, so it is fixed only
				// when the getter runs. A negative result throws OverflowException at this
				// allocation, and a result of zero leaves no slot for the writes below to reach.
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318559)];
				// Both the target index and the stored value are looked up by key. If the index
				// lookup returns a number outside 0 to length minus 1, the write throws
				// IndexOutOfRangeException and the getter never returns. For example, a length of
				// 2 permits only indexes 0 and 1.
				disposeMethod[PaneManagerContextEditor.SaveLine(1318563)] = PaneManagerContextEditor.AttachDrive(1318567);
				// The second write is separate from the first, so both of its keys must stay
				// distinct from those in the line above. If both index lookups return the same
				// number, the later value overwrites the earlier one, and any slot left unwritten
				// keeps the default 0.0.
				disposeMethod[PaneManagerContextEditor.SaveLine(1318575)] = PaneManagerContextEditor.AttachDrive(1318579);
				// The array is filled before it is handed to DisposeMethod. Whatever the setter
				// does with it, it sees the completed values, not a partly filled array.
				formCollection.DisposeMethod = disposeMethod;
				// The object initializer sets AddAspect and QuoteComponent before the
				// ResourceCollection reaches the RegistryEditor constructor, so the constructor
				// always gets both members already assigned.
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71411),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Variant that fills the array through ToggleDatabase, not through indexed writes. The
		/// getter passes the new array and a key. The array is never reassigned here, so its
		/// contents come from that call or stay 0.0.
		/// </summary>
		public static RegistryEditor CopyDeployment
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318587) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318591)];
				// ToggleDatabase receives the array reference and works on that same object. Its
				// work has to finish before the next line stores the array on the FormCollection.
				// Any exception it throws leaves the getter without a result.
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1318595);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71438),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Uses the same ToggleDatabase fill as CopyDeployment but with its own keys. The flag,
		/// length and fill keys here must not be swapped with those of neighbouring properties, or
		/// this preset would take another preset's values.
		/// </summary>
		public static RegistryEditor GenerateAspect
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318628) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318632)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1318636);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71465),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant again. A new FormCollection, array and ResourceCollection are
		/// created on every access, so a caller that changes the returned object's state does not
		/// affect later reads.
		/// </summary>
		public static RegistryEditor SaveAddin
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318669) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318673)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1318677);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71492),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset like DisconnectPath. The length lookup on the next-but-one line must
		/// allow every index the two writes request, or the getter throws instead of returning.
		/// </summary>
		public static RegistryEditor FreeAssembly
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318710) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318714)];
				// Shows the per-write order: the index key is looked up first, then the value key,
				// and the value is then stored at that index.
				disposeMethod[PaneManagerContextEditor.SaveLine(1318718)] = PaneManagerContextEditor.AttachDrive(1318722);
				disposeMethod[PaneManagerContextEditor.SaveLine(1318730)] = PaneManagerContextEditor.AttachDrive(1318734);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71519),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Each read repeats all six lookups plus the NavigateXmlFile call, so
		/// code that reads this property in a loop pays that cost every time.
		/// </summary>
		public static RegistryEditor ExitDockingPane
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318742) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318746)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1318750)] = PaneManagerContextEditor.AttachDrive(1318754);
				disposeMethod[PaneManagerContextEditor.SaveLine(1318762)] = PaneManagerContextEditor.AttachDrive(1318766);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71546),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Its flag, length, two index/value pairs and XML key together form its
		/// whole configuration. Changing any one literal changes only this preset.
		/// </summary>
		public static RegistryEditor EditMenu
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318774) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318778)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1318782)] = PaneManagerContextEditor.AttachDrive(1318786);
				disposeMethod[PaneManagerContextEditor.SaveLine(1318794)] = PaneManagerContextEditor.AttachDrive(1318798);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71573),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. As in the others, the FormCollection flag is chosen only by whether its
		/// lookup returns zero.
		/// </summary>
		public static RegistryEditor ReplaceSelection
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318806) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318810)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1318814)] = PaneManagerContextEditor.AttachDrive(1318818);
				disposeMethod[PaneManagerContextEditor.SaveLine(1318826)] = PaneManagerContextEditor.AttachDrive(1318830);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71600),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. Only three lookups precede it (flag, length, and the key passed
		/// with the array), so the slot count and contents depend wholly on those results.
		/// </summary>
		public static RegistryEditor ExtractDirectory
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318838) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318842)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1318846);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71627),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. If the length lookup returns zero, the call still gets an empty
		/// array, and DisposeMethod gets that empty array rather than null.
		/// </summary>
		public static RegistryEditor FreeOptions
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318879) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318883)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1318887);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71654),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant, built the same way as FreeOptions but with its own flag, length,
		/// fill and XML keys.
		/// </summary>
		public static RegistryEditor InsertDevice
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318920) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318924)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1318928);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71681),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. If the index keys resolve to the same slot, only the second value
		/// survives there and the other slot holds 0.0.
		/// </summary>
		public static RegistryEditor BatchBuild
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318961) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318965)];
				// The index key here and the one two lines down are looked up independently.
				// Nothing in this getter checks that they differ or fit the array.
				disposeMethod[PaneManagerContextEditor.SaveLine(1318969)] = PaneManagerContextEditor.AttachDrive(1318973);
				disposeMethod[PaneManagerContextEditor.SaveLine(1318981)] = PaneManagerContextEditor.AttachDrive(1318985);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71708),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset whose construction matches BatchBuild step for step. Only the key
		/// literals tell them apart.
		/// </summary>
		public static RegistryEditor InsertPane
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1318993) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1318997)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1319001)] = PaneManagerContextEditor.AttachDrive(1319005);
				disposeMethod[PaneManagerContextEditor.SaveLine(1319013)] = PaneManagerContextEditor.AttachDrive(1319017);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71735),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Failures in SaveLine, AttachDrive or NavigateXmlFile are not caught
		/// anywhere in the getter and reach the caller unchanged.
		/// </summary>
		public static RegistryEditor OpenOutline
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319025) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319029)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1319033)] = PaneManagerContextEditor.AttachDrive(1319037);
				disposeMethod[PaneManagerContextEditor.SaveLine(1319045)] = PaneManagerContextEditor.AttachDrive(1319049);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71762),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. The RegistryEditor is constructed last, so a failure in any earlier
		/// step means no instance is created.
		/// </summary>
		public static RegistryEditor NavigatePane
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319057) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319061)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1319065)] = PaneManagerContextEditor.AttachDrive(1319069);
				disposeMethod[PaneManagerContextEditor.SaveLine(1319077)] = PaneManagerContextEditor.AttachDrive(1319081);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71789),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. The FormCollection is created before the array, so its flag
		/// lookup runs first. The order matters only if these lookups have side effects.
		/// </summary>
		public static RegistryEditor ResolveContext
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319089) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319093)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319097);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71816),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. Like ResolveContext, it gives DisposeMethod an array whose
		/// length is known only after the SaveLine call at runtime.
		/// </summary>
		public static RegistryEditor ReplaceTreeNode
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319130) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319134)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319138);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71843),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. The array holds doubles, so each AttachDrive result is stored as a
		/// double in its slot.
		/// </summary>
		public static RegistryEditor EditBitmap
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319171) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319175)];
				// Example: if the length lookup gives 2 and this index lookup gives 0, the value
				// goes into the first slot, and the next write must target slot 1 to fill the
				// array.
				disposeMethod[PaneManagerContextEditor.SaveLine(1319179)] = PaneManagerContextEditor.AttachDrive(1319183);
				disposeMethod[PaneManagerContextEditor.SaveLine(1319191)] = PaneManagerContextEditor.AttachDrive(1319195);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71870),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Its steps match EditBitmap, with its own key literals.
		/// </summary>
		public static RegistryEditor CheckPath
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319203) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319207)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1319211)] = PaneManagerContextEditor.AttachDrive(1319215);
				disposeMethod[PaneManagerContextEditor.SaveLine(1319223)] = PaneManagerContextEditor.AttachDrive(1319227);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71897),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Its NavigateXmlFile key is larger than the previous one by a different
		/// step than elsewhere. Treat each key as its own literal and do not derive one from
		/// another.
		/// </summary>
		public static RegistryEditor UpdateAddin
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319235) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319239)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1319243)] = PaneManagerContextEditor.AttachDrive(1319247);
				disposeMethod[PaneManagerContextEditor.SaveLine(1319255)] = PaneManagerContextEditor.AttachDrive(1319259);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71926),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Both writes index into the same array, so its length has to cover the
		/// larger of the two looked-up indexes.
		/// </summary>
		public static RegistryEditor ShowNetwork
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319267) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319271)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1319275)] = PaneManagerContextEditor.AttachDrive(1319279);
				disposeMethod[PaneManagerContextEditor.SaveLine(1319287)] = PaneManagerContextEditor.AttachDrive(1319291);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71955),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. A new ResourceCollection is built on every read, so AddAspect on one
		/// returned editor is not the same container object as on another.
		/// </summary>
		public static RegistryEditor UpdateOptions
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319299) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319303)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1319307)] = PaneManagerContextEditor.AttachDrive(1319311);
				disposeMethod[PaneManagerContextEditor.SaveLine(1319319)] = PaneManagerContextEditor.AttachDrive(1319323);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(71984),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset that closes this run of explicit-write getters. The next group switches
		/// to ToggleDatabase fills.
		/// </summary>
		public static RegistryEditor BuildPlugin
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319331) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319335)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1319339)] = PaneManagerContextEditor.AttachDrive(1319343);
				disposeMethod[PaneManagerContextEditor.SaveLine(1319351)] = PaneManagerContextEditor.AttachDrive(1319355);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72013),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. The key passed with the array is an int literal, so the call
		/// picks its data by that key, not by anything about this property.
		/// </summary>
		public static RegistryEditor ReplaceVector
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319363) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319367)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319371);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72042),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. The array must already have its final length when passed,
		/// because ToggleDatabase receives the reference and cannot change how long it is.
		/// </summary>
		public static RegistryEditor HideDevice
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319404) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319408)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319412);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72071),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. Its structure matches HideDevice, and its result differs only
		/// through the key literals.
		/// </summary>
		public static RegistryEditor CleanAssembly
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319445) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319449)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319453);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72100),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. Unlike the two-slot getters, the getter itself does no indexing
		/// here, so an out-of-range index can arise only inside the ToggleDatabase call.
		/// </summary>
		public static RegistryEditor ExtractComponent
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319486) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319490)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319494);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72127),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. The flag is computed and passed into the FormCollection
		/// constructor before any array work starts.
		/// </summary>
		public static RegistryEditor FormatBitmap
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319527) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319531)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319535);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72154),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. Here AddAspect is the only member filled from
		/// IconConverterContextEditor, and every other value comes from PaneManagerContextEditor.
		/// </summary>
		public static RegistryEditor FormatAspect
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319568) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319572)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319576);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72181),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. If the array does not need to be replaced, the ToggleDatabase
		/// key can be edited on its own without changing the length lookup.
		/// </summary>
		public static RegistryEditor FindBookmark
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319609) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319613)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319617);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72208),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. Each read allocates a new double array, so the arrays given to
		/// earlier callers are never touched by later reads.
		/// </summary>
		public static RegistryEditor FreeNode
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319650) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319654)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319658);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72235),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. The flag lookup always produces a bool, even when its result is
		/// zero, because of the explicit comparison.
		/// </summary>
		public static RegistryEditor HideDomain
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319691) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319695)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319699);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72262),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant with the same four-stage build as HideDomain: flag, array, fill,
		/// and wrap.
		/// </summary>
		public static RegistryEditor HideTemplate
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319732) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319736)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319740);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72289),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. The FormCollection's DisposeMethod is set exactly once per read,
		/// to the array allocated in this getter.
		/// </summary>
		public static RegistryEditor ReduceDatabase
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319773) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319777)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319781);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72316),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. Adding a new preset of this kind means copying this shape with
		/// new, unused keys for all four lookups.
		/// </summary>
		public static RegistryEditor CopyStore
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319814) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319818)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319822);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72343),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. The ResourceCollection is given the filled FormCollection as
		/// QuoteComponent, never a half-built one.
		/// </summary>
		public static RegistryEditor DeleteDomain
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319855) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319859)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319863);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72370),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. This getter is static, so it reads no instance state and can be
		/// called without an existing RegistryEditor.
		/// </summary>
		public static RegistryEditor DisableDockingPane
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319896) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319900)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319904);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72397),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. This is the last of this run; the next getters go back to two
		/// explicit writes.
		/// </summary>
		public static RegistryEditor AttachAspect
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319937) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319941)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1319945);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72424),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. The two index lookups run in source order, so if one throws, the other
		/// write never happens.
		/// </summary>
		public static RegistryEditor ClearView
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1319978) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1319982)];
				// Example: with a length of 3 and index results 0 and 2, slot 1 is never written
				// and stays at 0.0 when the array reaches DisposeMethod.
				disposeMethod[PaneManagerContextEditor.SaveLine(1319986)] = PaneManagerContextEditor.AttachDrive(1319990);
				disposeMethod[PaneManagerContextEditor.SaveLine(1319998)] = PaneManagerContextEditor.AttachDrive(1320002);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72451),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. Its construction matches ClearView, with separate keys for the flag,
		/// length, both index/value pairs and the XML lookup.
		/// </summary>
		public static RegistryEditor AttachControl
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1320010) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1320014)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1320018)] = PaneManagerContextEditor.AttachDrive(1320022);
				disposeMethod[PaneManagerContextEditor.SaveLine(1320030)] = PaneManagerContextEditor.AttachDrive(1320034);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72478),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. The array reaches DisposeMethod only after both writes succeed.
		/// </summary>
		public static RegistryEditor AllocateOutline
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1320042) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1320046)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1320050)] = PaneManagerContextEditor.AttachDrive(1320054);
				disposeMethod[PaneManagerContextEditor.SaveLine(1320062)] = PaneManagerContextEditor.AttachDrive(1320066);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72505),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Two-slot preset. As with every property here, the getter has no setter or cache, so the
		/// returned editor is created from scratch on each access.
		/// </summary>
		public static RegistryEditor SaveToolbar
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1320074) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1320078)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1320082)] = PaneManagerContextEditor.AttachDrive(1320086);
				disposeMethod[PaneManagerContextEditor.SaveLine(1320094)] = PaneManagerContextEditor.AttachDrive(1320098);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72532),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. Unlike the two-slot getters, it makes just one
		/// PaneManagerContextEditor call after the length lookup.
		/// </summary>
		public static RegistryEditor CloneResource
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1320106) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1320110)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1320114);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72559),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant. The key passed with the array must stay in step with the length
		/// lookup, as any length mismatch can surface only inside that call.
		/// </summary>
		public static RegistryEditor LoadActivator
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1320147) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1320151)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1320155);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72586),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// ToggleDatabase variant, the last one in this part of the class. The remaining getters
		/// use a single explicit write.
		/// </summary>
		public static RegistryEditor FormatPlugin
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1320188) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1320192)];
				PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1320196);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72613),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Single-slot preset: only one index/value pair is written. If the length lookup gives
		/// more than one, every other slot keeps the default 0.0.
		/// </summary>
		public static RegistryEditor ClearActivity
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1320229) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1320233)];
				// This single write is the only explicit content in the array. An index outside
				// the array's range throws IndexOutOfRangeException here, for example index 1
				// against a length of 1.
				disposeMethod[PaneManagerContextEditor.SaveLine(1320237)] = PaneManagerContextEditor.AttachDrive(1320241);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72640),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Single-slot preset. It has one fewer lookup pair than the two-slot getters, so its key
		/// literals sit closer together than theirs.
		/// </summary>
		public static RegistryEditor RebuildDevice
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1320249) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1320253)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1320257)] = PaneManagerContextEditor.AttachDrive(1320261);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72667),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Single-slot preset. Its steps match RebuildDevice, and the stored content depends only
		/// on its one index/value pair and the length lookup.
		/// </summary>
		public static RegistryEditor IncreaseDirectory
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1320269) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1320273)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1320277)] = PaneManagerContextEditor.AttachDrive(1320281);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72694),
					QuoteComponent = formCollection
				});
			}
		}

		/// <summary>
		/// Single-slot preset, the last getter here. As in every other property, the FormCollection
		/// flag, array and XML value are fixed into a new RegistryEditor on each read.
		/// </summary>
		public static RegistryEditor UnregisterAction
		{
			get
			{
				FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1320289) != 0);
				double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1320293)];
				disposeMethod[PaneManagerContextEditor.SaveLine(1320297)] = PaneManagerContextEditor.AttachDrive(1320301);
				formCollection.DisposeMethod = disposeMethod;
				return new RegistryEditor(new ResourceCollection
				{
					AddAspect = IconConverterContextEditor.NavigateXmlFile(72721),
					QuoteComponent = formCollection
				});
			}
		}
	}
}

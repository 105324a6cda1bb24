/*
 * Builds a NodeProvider node the same way ActivatorType does, and adds boolean options packed into
 * the DetachRegistry integer. Each option is read by masking that integer and written by
 * read-modify-write. Several option setters assign other options after storing their own bit, so
 * one assignment can change several bits, and the order of assignments matters. DisposeGroup and
 * SaveAspect copy a value into ResolveImage and FindIcon while ExtractStub is temporarily
 * switched. DisposeGroup then sets the options from ReduceDialog or, if that test fails, from
 * JoinEmulator and CopyLine.
 */
namespace MivaFen.Inspector
{
	public class MemoryInfo : NodeProvider
	{
		public MemoryInfo(string file)
			: base(file)
		{
			ExtractTemplate(file);

			ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1640428);

			DetachVector[SelectionLoader.valuesLength] = (OptionsConverter)SelectionLoader.dataDisposed;
			DetachVector[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.firstVersion;
			DetachVector[SelectionLoader.messageID] = (OptionsConverter)SelectionLoader.parentCategory;

			double[] values = new double[PaneManagerContextEditor.SaveLine(1640432)];
			values[PaneManagerContextEditor.SaveLine(1640436)] = PaneManagerContextEditor.AttachDrive(1640440);
			values[PaneManagerContextEditor.SaveLine(1640448)] = PaneManagerContextEditor.AttachDrive(1640452);
			DetachVector[SelectionLoader.activePropStore] = (OptionsConverter)new SolutionList(values);

			DetachVector[SelectionLoader.uriCache] = (OptionsConverter)new Component(PaneManagerContextEditor.AttachDrive(1640460));
			DetachVector[SelectionLoader.previousTimer] = (OptionsConverter)new BuilderResolver(file);

			AddinHelper childAttributes = new AddinHelper();
			childAttributes[SelectionLoader.userDataPosition] = (OptionsConverter)SelectionLoader.userDataPosition;
			childAttributes[SelectionLoader.lastVariable] = (OptionsConverter)new Component(PaneManagerContextEditor.AttachDrive(1640468));
			DetachVector[SelectionLoader.timerHandle] = (OptionsConverter)childAttributes;

			EditView = PaneManagerContextEditor.SaveLine(1640476) != 0;
			ExtractStub = PaneManagerContextEditor.SaveLine(1640480) != 0;

			BuildBitmap = PluginList.ToggleDatabase(DetachVector);

			OpenQueue(PaneManagerContextEditor.SaveLine(1640484) != 0);

			// These run after OpenQueue and address QuoteComponent entries by index. In the
			// default unchecked context, each (byte) cast keeps only the low 8 bits of the
			// looked-up int.
			QuoteComponent[PaneManagerContextEditor.SaveLine(1640488)].ChangeNetwork = new TeltanexConverter((ConfigDesigner)PaneManagerContextEditor.SaveLine(1640492), PaneManagerContextEditor.AttachDrive(1640496));
			QuoteComponent[PaneManagerContextEditor.SaveLine(1640504)].ResolveDialog = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1640508), (byte)PaneManagerContextEditor.SaveLine(1640512), (byte)PaneManagerContextEditor.SaveLine(1640516));
		}

		internal MemoryInfo(string file, AddinHelper attributes, bool initialize, bool expand)
			: base(file)
		{
			// The caller's dictionary is adopted without calling ExtractTemplate. With initialize,
			// nameCount and BuildBitmap are recomputed, and the source's nodeCount entry is copied
			// into BuildBitmap under urlSet.
			ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1640520);
			DetachVector = attributes;

			if (initialize)
			{
				nameCount = file;
				BuildBitmap = PluginList.ToggleDatabase(DetachVector);
				BuildBitmap[SelectionLoader.urlSet] = attributes[SelectionLoader.nodeCount];
			}

			OpenQueue(expand);
		}

		public string FindIcon
		{
			get
			{
				return DetachVector.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49149), (string)null);
			}
			set
			{
				// Writes go through AddAssembly rather than straight into DetachVector, so its
				// comparison with ResolveImage decides whether anything changes.
				AddAssembly(value);
			}
		}

		public bool ProcessControl
		{
			get
			{
				// State is read from DetachRegistry on every access rather than cached in a field,
				// so a bit changed by another option's setter shows up here at once.
				int flags = DetachRegistry;
				return (flags & PaneManagerContextEditor.SaveLine(1640052)) == PaneManagerContextEditor.SaveLine(1640056);
			}
			set
			{
				int flags = DetachRegistry;

				if (value)
				{
					flags |= PaneManagerContextEditor.SaveLine(1640060);
				}
				else
				{
					flags &= PaneManagerContextEditor.SaveLine(1640064);
				}

				DetachRegistry = flags;

				// Re-reads the bit after storing it. When set, it assigns PublishProcess and
				// SortRegistry, whose own setters may assign further options.
				if (ProcessControl)
				{
					PublishProcess = PaneManagerContextEditor.SaveLine(1640068) != 0;
					SortRegistry = PaneManagerContextEditor.SaveLine(1640072) != 0;
				}
			}
		}

		public bool EditView
		{
			get
			{
				int flags = DetachRegistry;
				// The mask test is turned into 1 or 0 and compared with another SaveLine value, so
				// this option can report the inverse of the raw test. The setter likewise clears
				// with &= for true and sets with |= for false, the reverse of ProcessControl.
				return ((flags & PaneManagerContextEditor.SaveLine(1640076)) == PaneManagerContextEditor.SaveLine(1640080) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640084);
			}
			set
			{
				int flags = DetachRegistry;

				if (value)
				{
					flags &= PaneManagerContextEditor.SaveLine(1640088);
				}
				else
				{
					flags |= PaneManagerContextEditor.SaveLine(1640092);
				}

				DetachRegistry = flags;
			}
		}

		public bool PublishBookmark
		{
			get
			{
				int flags = DetachRegistry;
				// Same inverted read and reversed write as EditView, with its own masks.
				return ((flags & PaneManagerContextEditor.SaveLine(1640096)) == PaneManagerContextEditor.SaveLine(1640100) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640104);
			}
			set
			{
				int flags = DetachRegistry;

				if (value)
				{
					flags &= PaneManagerContextEditor.SaveLine(1640108);
				}
				else
				{
					flags |= PaneManagerContextEditor.SaveLine(1640112);
				}

				DetachRegistry = flags;
			}
		}

		public bool PublishProcess
		{
			get
			{
				int flags = DetachRegistry;
				return (flags & PaneManagerContextEditor.SaveLine(1640116)) == PaneManagerContextEditor.SaveLine(1640120);
			}
			set
			{
				int flags = DetachRegistry;

				if (value)
				{
					flags |= PaneManagerContextEditor.SaveLine(1640124);
				}
				else
				{
					flags &= PaneManagerContextEditor.SaveLine(1640128);
				}

				DetachRegistry = flags;

				// As in ProcessControl, the follow-up assignments run only when the bit reads as
				// set after the write.
				if (PublishProcess)
				{
					ProcessControl = PaneManagerContextEditor.SaveLine(1640132) != 0;
					SortRegistry = PaneManagerContextEditor.SaveLine(1640136) != 0;
				}
			}
		}

		public bool SortRegistry
		{
			get
			{
				int flags = DetachRegistry;
				return (flags & PaneManagerContextEditor.SaveLine(1640140)) == PaneManagerContextEditor.SaveLine(1640144);
			}
			set
			{
				int flags = DetachRegistry;

				if (value)
				{
					flags |= PaneManagerContextEditor.SaveLine(1640148);
				}
				else
				{
					flags &= PaneManagerContextEditor.SaveLine(1640152);
				}

				DetachRegistry = flags;

				// Tests the incoming value, not the re-read bit as ProcessControl and
				// PublishProcess do, before assigning the two other options.
				if (value)
				{
					ProcessControl = PaneManagerContextEditor.SaveLine(1640156) != 0;
					PublishProcess = PaneManagerContextEditor.SaveLine(1640160) != 0;
				}
			}
		}

		public bool CloseSolution
		{
			get
			{
				int flags = DetachRegistry;
				return (flags & PaneManagerContextEditor.SaveLine(1640164)) == PaneManagerContextEditor.SaveLine(1640168);
			}
			set
			{
				int flags = DetachRegistry;

				if (value)
				{
					flags |= PaneManagerContextEditor.SaveLine(1640172);
				}
				else
				{
					flags &= PaneManagerContextEditor.SaveLine(1640176);
				}

				DetachRegistry = flags;

				// When the bit reads as set, four other options are assigned in this order, and
				// PublishProcess and ProcessControl may cascade further through their own setters.
				if (CloseSolution)
				{
					PublishBookmark = PaneManagerContextEditor.SaveLine(1640180) != 0;
					EditView = PaneManagerContextEditor.SaveLine(1640184) != 0;
					PublishProcess = PaneManagerContextEditor.SaveLine(1640188) != 0;
					ProcessControl = PaneManagerContextEditor.SaveLine(1640192) != 0;
				}
			}
		}

		/// <summary>
		/// A plain bit whose setter assigns no other options.
		/// </summary>
		internal bool UnregisterTreeNode
		{
			get
			{
				int flags = DetachRegistry;
				return (flags & PaneManagerContextEditor.SaveLine(1640196)) == PaneManagerContextEditor.SaveLine(1640200);
			}
			set
			{
				int flags = DetachRegistry;

				if (value)
				{
					flags |= PaneManagerContextEditor.SaveLine(1640204);
				}
				else
				{
					flags &= PaneManagerContextEditor.SaveLine(1640208);
				}

				DetachRegistry = flags;
			}
		}

		public int FindPartition
		{
			get
			{
				return DetachVector.AttachConnection(IconConverterContextEditor.NavigateXmlFile(187385), PaneManagerContextEditor.SaveLine(1640212));
			}
			set
			{
				// The equality result becomes 1 or 0 and is matched against a SaveLine value,
				// which decides whether the write happens on a change or on no change. The int to
				// double conversion is exact for any int, for example 123456789 becomes
				// 123456789.0.
				if ((FindPartition == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640216))
				{
					DetachVector[SelectionLoader.userDataInitialized] = (OptionsConverter)new Component((double)value);
				}
			}
		}

		protected override void AddAssembly(object value)
		{
			// Uses the same 1 or 0 test against ResolveImage. When it passes, value is stored as a
			// BuilderResolver of its string form, or null is stored, and then SortRegistry is
			// called on QuoteComponent entries from the looked-up start index with the looked-up
			// step.
			if ((value == ResolveImage ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640220))
			{
				if (value != null)
				{
					DetachVector[SelectionLoader.parentVariable] = (OptionsConverter)new BuilderResolver(value.ToString());
				}
				else
				{
					DetachVector[SelectionLoader.parentVariable] = (OptionsConverter)null;
				}

				for (int i = PaneManagerContextEditor.SaveLine(1640224); i < QuoteComponent.Count; i += PaneManagerContextEditor.SaveLine(1640232))
				{
					QuoteComponent[i].SortRegistry(PaneManagerContextEditor.SaveLine(1640228) != 0);
				}
			}
		}

		internal override void DisposeGroup(MenuAttribute attribute)
		{
			// ExtractStub is switched only around the two assignments and restored before
			// base.DisposeGroup, so the base call and the option updates below see the caller's
			// setting.
			bool previous = ExtractStub;
			ExtractStub = PaneManagerContextEditor.SaveLine(1640236) != 0;
			ResolveImage = attribute.EditSymbol;
			FindIcon = attribute.EditSymbol;
			ExtractStub = previous;

			base.DisposeGroup(attribute);

			// ReduceDialog is tested against a RebuildAddin lookup rather than SaveLine. When that
			// test passes, JoinEmulator and CopyLine are not consulted.
			if ((attribute.ReduceDialog == PaneManagerContextEditor.RebuildAddin(1640240) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640248))
			{
				ProcessControl = (attribute.ReduceDialog & PaneManagerContextEditor.SaveLine(1640252)) == PaneManagerContextEditor.SaveLine(1640256);
				PublishProcess = (attribute.ReduceDialog & PaneManagerContextEditor.SaveLine(1640260)) == PaneManagerContextEditor.SaveLine(1640264);
				PublishBookmark = ((attribute.ReduceDialog & PaneManagerContextEditor.SaveLine(1640268)) == PaneManagerContextEditor.SaveLine(1640272) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640276);
				EditView = ((attribute.ReduceDialog & PaneManagerContextEditor.SaveLine(1640280)) == PaneManagerContextEditor.SaveLine(1640284) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640288);
				// SortRegistry is assigned last in each group. When it is true, its setter also
				// assigns ProcessControl and PublishProcess, which can overwrite the values just
				// taken from the mask.
				SortRegistry = (attribute.ReduceDialog & PaneManagerContextEditor.SaveLine(1640292)) == PaneManagerContextEditor.SaveLine(1640296);
			}
			else
			{
				// JoinEmulator and CopyLine are tested independently. If both pass, CopyLine is
				// applied second, so its results stand for all five options.
				if ((attribute.JoinEmulator == PaneManagerContextEditor.RebuildAddin(1640300) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640308))
				{
					ProcessControl = (attribute.JoinEmulator & PaneManagerContextEditor.SaveLine(1640312)) == PaneManagerContextEditor.SaveLine(1640316);
					PublishProcess = (attribute.JoinEmulator & PaneManagerContextEditor.SaveLine(1640320)) == PaneManagerContextEditor.SaveLine(1640324);
					PublishBookmark = ((attribute.JoinEmulator & PaneManagerContextEditor.SaveLine(1640328)) == PaneManagerContextEditor.SaveLine(1640332) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640336);
					EditView = ((attribute.JoinEmulator & PaneManagerContextEditor.SaveLine(1640340)) == PaneManagerContextEditor.SaveLine(1640344) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640348);
					SortRegistry = (attribute.JoinEmulator & PaneManagerContextEditor.SaveLine(1640352)) == PaneManagerContextEditor.SaveLine(1640356);
				}

				if ((attribute.CopyLine == PaneManagerContextEditor.RebuildAddin(1640360) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640368))
				{
					// The inversion is swapped here: ProcessControl, PublishProcess and
					// SortRegistry use the 1 or 0 comparison, while PublishBookmark and EditView
					// test the bits directly.
					ProcessControl = ((attribute.CopyLine & PaneManagerContextEditor.SaveLine(1640372)) == PaneManagerContextEditor.SaveLine(1640376) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640380);
					PublishProcess = ((attribute.CopyLine & PaneManagerContextEditor.SaveLine(1640384)) == PaneManagerContextEditor.SaveLine(1640388) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640392);
					PublishBookmark = (attribute.CopyLine & PaneManagerContextEditor.SaveLine(1640396)) == PaneManagerContextEditor.SaveLine(1640400);
					EditView = (attribute.CopyLine & PaneManagerContextEditor.SaveLine(1640404)) == PaneManagerContextEditor.SaveLine(1640408);
					SortRegistry = ((attribute.CopyLine & PaneManagerContextEditor.SaveLine(1640412)) == PaneManagerContextEditor.SaveLine(1640416) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1640420);
				}
			}
		}

		internal override void SaveAspect(ToolboxTree item)
		{
			// Same ExtractStub switch as DisposeGroup, copying the ToolboxTree value string into
			// ResolveImage and FindIcon.
			bool previous = ExtractStub;
			ExtractStub = PaneManagerContextEditor.SaveLine(1640424) != 0;
			ResolveImage = item.AttachDrive;
			FindIcon = item.AttachDrive;
			ExtractStub = previous;
		}
	}
}

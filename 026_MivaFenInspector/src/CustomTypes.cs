/*
 * Turns arrays of double components into three output bytes, three copied doubles, or a MenuType
 * value, using two SolutionOptions types. PartitionLayout works on the components directly: it
 * caps and scales them into bytes, or copies them. ResourceCollection first maps its input through
 * a ResourceSerializer (lockMap) and passes the result to an inner SolutionOptions (currentName),
 * caching the resulting bytes per key. ResourceCollection.DisposeGroup returns a ProcessResolver,
 * which holds one bounded double and is built with the collection passed to its base constructor.
 * The QuoteComponent and CleanComponent setters also write the new component's entry into the
 * SolutionList, ExitImage.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Equals treats any two PartitionLayout instances as equal, whatever their state.
	/// </summary>
	public class PartitionLayout : SolutionOptions
	{
		/// <summary>
		/// Initializes a new instance of the PartitionLayout class.
		/// </summary>
		public PartitionLayout() : base(SelectionLoader.categoryPosition)
		{
			addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1345302);
		}

		/// <summary>
		/// True for any PartitionLayout, including a subclass instance. False for null, because the
		/// is test fails on null.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is PartitionLayout;
		}

		public override int GetHashCode()
		{
			return (base.GetHashCode());
		}

		/// <summary>
		/// Gets serialization tag.
		/// </summary>
		public override string SaveAspect
		{
			// The tag string comes from the IconConverterContextEditor string lookup, not from a
			// literal.
			get { return IconConverterContextEditor.NavigateXmlFile(21811); }
		}

		/// <summary>
		/// Gets the number of saved values. Used for serialization
		/// </summary>
		public override int SelectMenuItem
		{
			get { return PaneManagerContextEditor.SaveLine(1345086); }
		}

		internal override PaneLoader DisableAssistant
		{
			get { return (PaneLoader)PaneManagerContextEditor.SaveLine(1345090); }
		}

		/// <summary>
		/// This method is used by the control for serialization and it is not to be used directly in user code.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AddAssembly(double[] lineAvailable, int managerInitialized, byte[] activeMessage, int lastPropStore, int childVariable)
		{
			// Each component is capped from above before being scaled, so too large an input
			// cannot wrap around in the byte cast; a scaled value below zero is raised to zero.
			if (lineAvailable[managerInitialized] > PaneManagerContextEditor.AttachDrive(1345094))
				lineAvailable[managerInitialized] = PaneManagerContextEditor.AttachDrive(1345102);
			// The caps are written back into lineAvailable itself, so the caller's array leaves
			// this method with its large components lowered.
			if (lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1345110)] > PaneManagerContextEditor.AttachDrive(1345114))
				lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1345122)] = PaneManagerContextEditor.AttachDrive(1345126);
			if (lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1345134)] > PaneManagerContextEditor.AttachDrive(1345138))
				lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1345146)] = PaneManagerContextEditor.AttachDrive(1345150);

			// Bytes go to activeMessage at lastPropStore and at two looked-up offsets from it. The
			// caller must leave room for all three, or the writes throw IndexOutOfRangeException.
			activeMessage[lastPropStore] = (byte)Math.Max(0.0, lineAvailable[managerInitialized] * PaneManagerContextEditor.AttachDrive(1345158) + PaneManagerContextEditor.AttachDrive(1345166));
			activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1345174)] = (byte)Math.Max(0.0, lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1345178)] * PaneManagerContextEditor.AttachDrive(1345182) + PaneManagerContextEditor.AttachDrive(1345190));
			activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1345198)] = (byte)Math.Max(0.0, lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1345202)] * PaneManagerContextEditor.AttachDrive(1345206) + PaneManagerContextEditor.AttachDrive(1345214));
		}

		/// <summary>
		/// Copies the three components unchanged, without the caps and scaling that AddAssembly
		/// applies.
		/// </summary>
		internal override void CopyMethod(double[] lineAvailable, int managerInitialized, double[] activeMessage, int lastPropStore)
		{
			activeMessage[lastPropStore] = lineAvailable[managerInitialized];
			activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1345222)] = lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1345226)];
			activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1345230)] = lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1345234)];
		}

		/// <summary>
		/// Only an array of exactly the looked-up length is converted. Null or any other length
		/// gives a default PackageSerializer instead of an exception. Here the components are
		/// scaled and offset straight into bytes, without the caps or the zero floor used in
		/// AddAssembly.
		/// </summary>
		internal override MenuType DisposeGroup(double[] lineAvailable)
		{
			PackageSerializer lookup = lineAvailable != null && lineAvailable.Length == PaneManagerContextEditor.SaveLine(1345238) ?
				new PackageSerializer((byte)(PaneManagerContextEditor.AttachDrive(1345242) * lineAvailable[PaneManagerContextEditor.SaveLine(1345250)] + PaneManagerContextEditor.AttachDrive(1345254)),
					(byte)(PaneManagerContextEditor.AttachDrive(1345262) * lineAvailable[PaneManagerContextEditor.SaveLine(1345270)] + PaneManagerContextEditor.AttachDrive(1345274)),
					(byte)(PaneManagerContextEditor.AttachDrive(1345282) * lineAvailable[PaneManagerContextEditor.SaveLine(1345290)] + PaneManagerContextEditor.AttachDrive(1345294))) :
				new PackageSerializer();

			return (lookup);
		}

	}

	/// <summary>
	/// Holds one double, bounded by the EnableTextFile setter, and is tied to the
	/// ResourceCollection passed to its constructor.
	/// </summary>
	public class ProcessResolver : MenuType
	{
		/// <summary>
		/// A field initializer does not go through the setter, so the starting value is not
		/// clamped.
		/// </summary>
		double categorySet = PaneManagerContextEditor.AttachDrive(1345354);

		/// <summary>
		/// Initializes a new instance of the ProcessResolver class.
		/// </summary>
		public ProcessResolver(ResourceCollection lineAvailable) : base(lineAvailable)
		{
		}

		public double EnableTextFile
		{
			get
			{
				return (categorySet);
			}
			// A value below the lower bound, or above the upper bound, is replaced by a looked-up
			// value. NaN fails both comparisons, so it is stored as given.
			set
			{
				categorySet = value;
				if (categorySet < PaneManagerContextEditor.AttachDrive(1345306))
					categorySet = PaneManagerContextEditor.AttachDrive(1345314);
				if (categorySet > PaneManagerContextEditor.AttachDrive(1345322))
					categorySet = PaneManagerContextEditor.AttachDrive(1345330);
			}
		}

		/// <summary>
		/// Two instances are equal only when their EditBuilder values compare equal with == and
		/// they hold the same value. GetHashCode uses only the value, which stays consistent
		/// because equal instances always have equal values.
		/// </summary>
		public override bool Equals(object obj)
		{
			ProcessResolver lookup = obj as ProcessResolver;
			return (lookup != null && EditBuilder == lookup.EditBuilder) && (lookup.EnableTextFile == EnableTextFile);
		}

		public override int GetHashCode()
		{
			return (categorySet.GetHashCode());
		}

		/// <summary>
		/// Writes the stored value into lineAvailable at managerInitialized and returns a count
		/// from SaveLine.
		/// </summary>
		internal override int PublishReference(double[] lineAvailable, int managerInitialized)
		{
			lineAvailable[managerInitialized] = categorySet;
			return (PaneManagerContextEditor.SaveLine(1345350));
		}

		/// <summary>
		/// Returns a deep copy of this instance.
		/// </summary>
		public override MenuType DetachStore()
		{
			// The copy receives the same EditBuilder object, not a copy of it. If EditBuilder is
			// not a ResourceCollection, the as cast passes null to the constructor. Copying
			// through the setter applies the clamp again.
			ProcessResolver lookup = new ProcessResolver(EditBuilder as ResourceCollection);
			lookup.EnableTextFile = EnableTextFile;
			return (lookup);
		}

	}

	public class ResourceCollection : SolutionOptions
	{
		/// <summary>
		/// Maps an input array to the values handed to currentName. It must be non-null before
		/// CopyMethod runs, or before AddAssembly hits a cache miss.
		/// </summary>
		ResourceSerializer lockMap;
		/// <summary>
		/// The inner SolutionOptions that produces the final bytes or doubles and supplies
		/// DisableAssistant.
		/// </summary>
		SolutionOptions currentName;
		/// <summary>
		/// One cache per slot index (childVariable in AddAssembly), each mapping a key component to
		/// the three bytes produced for it.
		/// </summary>
		Dictionary<double, byte[]>[] idAvailable;

		#region Constructors / destructors
		/// <summary>
		/// Initializes a new instance of the ResourceCollection class.
		/// </summary>
		internal ResourceCollection(SolutionList lineAvailable, int managerInitialized) : base(lineAvailable)
		{
			// currentName is rebuilt from an entry of the existing list.
			OptionsConverter element = ExitImage.PublishPane(PaneManagerContextEditor.SaveLine(1345462));
			currentName = SolutionOptions.ViewVector(element);

			AddinHelper abstractParser = ExitImage[PaneManagerContextEditor.SaveLine(1345466)] as AddinHelper;
			// When that entry is not an AddinHelper, lockMap stays null.
			if (abstractParser != null)
				lockMap = ResourceSerializer.CopyLine(abstractParser);

			addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1345470);
			lastPropStore = IconConverterContextEditor.NavigateXmlFile(56803);
			childVariable = IconConverterContextEditor.NavigateXmlFile(56810);
			// managerInitialized sets the number of cache slots. Zero gives an empty array, so any
			// later AddAssembly call throws. A negative value throws here.
			idAvailable = new Dictionary<double, byte[]>[managerInitialized];
			for (int i = PaneManagerContextEditor.SaveLine(1345474); i < managerInitialized; i += PaneManagerContextEditor.SaveLine(1345478))
				idAvailable[i] = new Dictionary<double, byte[]>();
		}

		/// <summary>
		/// Initializes a new instance of the ResourceCollection class.
		/// </summary>
		public ResourceCollection() : base(new SolutionList())
		{
			// Builds a fresh SolutionList by appending entries with ExtractOutline: two
			// SelectionLoader values, then the new StubSite's CloneMenuItem, then lockMap's
			// EditSymbol once lockMap is configured.
			ExitImage.ExtractOutline(SelectionLoader.rootValues);
			ExitImage.ExtractOutline(SelectionLoader.optionsToken);
			currentName = new StubSite();
			ExitImage.ExtractOutline(currentName.CloneMenuItem);
			lockMap = new AspectInvoker();
			// lockMap becomes an AspectInvoker. Its domain array has one looked-up value set, and
			// its range array is filled by ToggleDatabase from a lookup.
			double[] domain = new double[PaneManagerContextEditor.SaveLine(1345482)];
			domain[PaneManagerContextEditor.SaveLine(1345486)] = PaneManagerContextEditor.AttachDrive(1345490);
			lockMap.ReduceDialog = domain;
			double[] range = new double[PaneManagerContextEditor.SaveLine(1345498)];
			PaneManagerContextEditor.ToggleDatabase(range, 1345502);
			lockMap.JoinEmulator = range;
			((AspectInvoker)lockMap).ReplaceTextFile = TreeNodeQueue.AddAssembly.DetachStore(IconConverterContextEditor.NavigateXmlFile(90109));
			ExitImage.ExtractOutline(lockMap.EditSymbol);
			addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1345567);
			lastPropStore = IconConverterContextEditor.NavigateXmlFile(56803);
			childVariable = IconConverterContextEditor.NavigateXmlFile(56810);
			// The cache array size and the slot that gets a dictionary are looked-up values, not a
			// constructor argument.
			idAvailable = new Dictionary<double, byte[]>[PaneManagerContextEditor.SaveLine(1345571)];
			idAvailable[PaneManagerContextEditor.SaveLine(1345575)] = new Dictionary<double, byte[]>();
		}
		#endregion

		internal SolutionList ExitImage
		{
			get
			{
				// Null when CloneMenuItem is not a SolutionList, in which case the accessors below
				// throw NullReferenceException.
				return (CloneMenuItem as SolutionList);
			}
		}

		public ResourceSerializer QuoteComponent
		{
			get
			{
				return (lockMap);
			}
			set
			{
				// Null is rejected. The new serializer's EditSymbol also replaces the matching
				// ExitImage entry, so the list and the field agree.
				if (value == null)
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(56528), IconConverterContextEditor.NavigateXmlFile(56555));
				lockMap = value;
				ExitImage[PaneManagerContextEditor.SaveLine(1345362)] = lockMap.EditSymbol;
			}
		}

		public string AddAspect
		{
			get
			{
				// Reads a string entry and drops its leading characters with Substring. This
				// throws ArgumentOutOfRangeException if the stored string is shorter than the
				// start index.
				string lookup = ExitImage.DetachClient(PaneManagerContextEditor.SaveLine(1345366)).Substring(PaneManagerContextEditor.SaveLine(1345370));
				return (lookup);
			}
			set
			{
				// A non-null value whose length equals a looked-up value is rejected with
				// ArgumentNullException. Whether null is rejected depends on a looked-up number
				// being nonzero. The stored text is a looked-up prefix followed by value.
				if (value == null ? PaneManagerContextEditor.SaveLine(1345378) != 0 : value.Length == PaneManagerContextEditor.SaveLine(1345374))
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(90025), IconConverterContextEditor.NavigateXmlFile(90042));
				ExitImage[PaneManagerContextEditor.SaveLine(1345382)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value);
			}
		}

		public SolutionOptions CleanComponent
		{
			get
			{
				return currentName;
			}
			set
			{
				// Null is rejected. The new component's CloneMenuItem replaces the matching
				// ExitImage entry.
				if (value == null)
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(56612), IconConverterContextEditor.NavigateXmlFile(56651));
				currentName = value;
				ExitImage[PaneManagerContextEditor.SaveLine(1345386)] = currentName.CloneMenuItem;
			}
		}

		/// <summary>
		/// Gets the number of saved values. Used for serialization
		/// </summary>
		public override int SelectMenuItem
		{
			get { return (PaneManagerContextEditor.SaveLine(1345390)); }
		}

		internal override PaneLoader DisableAssistant
		{
			get
			{
				// Delegates to currentName, so the result changes whenever CleanComponent is set.
				return (currentName.DisableAssistant);
			}
		}

		/// <summary>
		/// This method is used by the control for serialization and it is not to be used directly in user code.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AddAssembly(double[] lineAvailable, int managerInitialized, byte[] activeMessage, int lastPropStore, int childVariable)
		{
			// Results are cached per slot childVariable, keyed by the one component of
			// lineAvailable at a looked-up position. Any two inputs with the same key component
			// get the same three bytes, whatever their other components are. A childVariable
			// outside the cache array throws IndexOutOfRangeException.
			if (idAvailable[childVariable].ContainsKey(lineAvailable[PaneManagerContextEditor.SaveLine(1345394)]))
			{
				byte[] bytes = (byte[])idAvailable[childVariable][lineAvailable[PaneManagerContextEditor.SaveLine(1345398)]];
				activeMessage[lastPropStore] = bytes[PaneManagerContextEditor.SaveLine(1345402)];
				activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1345406)] = bytes[PaneManagerContextEditor.SaveLine(1345410)];
				activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1345414)] = bytes[PaneManagerContextEditor.SaveLine(1345418)];
			}
			else
			{
				// On a miss, lockMap maps the whole input and currentName writes three bytes into
				// activeMessage at lastPropStore. Those bytes are then copied into a new array
				// stored under the key.
				byte[] bytes = new byte[PaneManagerContextEditor.SaveLine(1345422)];
				double[] values = lockMap.ToggleDatabase((double[])lineAvailable);
				currentName.AddAssembly(values, PaneManagerContextEditor.SaveLine(1345426), activeMessage, lastPropStore);
				bytes[PaneManagerContextEditor.SaveLine(1345430)] = activeMessage[lastPropStore];
				bytes[PaneManagerContextEditor.SaveLine(1345434)] = activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1345438)];
				bytes[PaneManagerContextEditor.SaveLine(1345442)] = activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1345446)];
				idAvailable[childVariable][lineAvailable[PaneManagerContextEditor.SaveLine(1345450)]] = bytes;
			}
		}

		internal override void CopyMethod(double[] lineAvailable, int managerInitialized, double[] activeMessage, int lastPropStore)
		{
			// Uses the same mapping as the cache-miss path of AddAssembly, but uncached.
			// currentName reads the mapped array from a looked-up start index instead of
			// managerInitialized.
			double[] values = lockMap.ToggleDatabase(lineAvailable);
			currentName.CopyMethod(values, PaneManagerContextEditor.SaveLine(1345454), activeMessage, lastPropStore);
		}

		internal override MenuType DisposeGroup(double[] lineAvailable)
		{
			// The returned ProcessResolver is built with this collection, and its setter clamps
			// the component read from lineAvailable.
			ProcessResolver saturation = new ProcessResolver(this);
			saturation.EnableTextFile = lineAvailable[PaneManagerContextEditor.SaveLine(1345458)];
			return (saturation);
		}
	}
}

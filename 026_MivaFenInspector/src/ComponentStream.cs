/*
 * Holds a resource and two arrays of doubles in the base class's PublishReference store, keyed by
 * SelectionLoader fields, and exposes them through typed properties. The internal constructor
 * rebuilds the resource field from the AddinHelper entry under previousFont. The ToggleDatabase
 * setter writes the resource's EditSymbol back under that same key, so the field and the store
 * stay paired. The array getters unwrap the stored SolutionList with SavePage. The array setters
 * wrap the array in a new SolutionList, or store null when given null.
 */
using System;

namespace MivaFen.Inspector
{
	public class ComponentStream : AspectCollection
	{
		private ResourceSerializer resource;
		public ComponentStream()
		{
			// A new instance starts with only a Component under versionLength; resource stays null
			// until ToggleDatabase is assigned.
			PublishReference[SelectionLoader.versionLength] = (OptionsConverter)new Component(PaneManagerContextEditor.AttachDrive(1399670));
		}
		internal ComponentStream(AddinHelper lineAvailable) : base(lineAvailable)
		{
			// The as-cast means a missing or differently typed previousFont entry leaves resource
			// null instead of throwing.
			AddinHelper helper = (object)lineAvailable[SelectionLoader.previousFont] as AddinHelper;
			if (helper != null)
			{
				resource = ResourceSerializer.CopyLine(helper);
			}
		}
		public ResourceSerializer ToggleDatabase
		{
			get
			{
				return resource;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100789), IconConverterContextEditor.NavigateXmlFile(100806));
				}
				resource = value;
				// Writes the new resource's EditSymbol back under previousFont, the key the
				// internal constructor reads the resource from.
				PublishReference[SelectionLoader.previousFont] = (OptionsConverter)resource.EditSymbol;
			}
		}
		public double[] DisposeMethod
		{
			get
			{
				double[] values = null;
				// Returns null when the syncObjectCollection entry is absent or is not a
				// SolutionList.
				SolutionList list = (object)PublishReference[SelectionLoader.syncObjectCollection] as SolutionList;
				if (list != null)
				{
					values = list.SavePage();
				}
				return values;
			}
			set
			{
				if (value != null)
				{
					// The length is compared with a looked-up count, and that result is compared
					// with a second looked-up value; together they decide whether the array is
					// rejected before any element is touched.
					if ((value.Length == PaneManagerContextEditor.SaveLine(1399462) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1399466))
					{
						throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(100957), IconConverterContextEditor.NavigateXmlFile(101546));
					}
					// Each check below tests one element against a looked-up limit and may
					// overwrite it in place, so the caller's own array is modified before it is
					// wrapped.
					if (value[PaneManagerContextEditor.SaveLine(1399470)] < PaneManagerContextEditor.AttachDrive(1399474))
					{
						value[PaneManagerContextEditor.SaveLine(1399482)] = PaneManagerContextEditor.AttachDrive(1399486);
					}
					if (value[PaneManagerContextEditor.SaveLine(1399494)] > PaneManagerContextEditor.AttachDrive(1399498))
					{
						value[PaneManagerContextEditor.SaveLine(1399506)] = PaneManagerContextEditor.AttachDrive(1399510);
					}
					if (value[PaneManagerContextEditor.SaveLine(1399518)] < PaneManagerContextEditor.AttachDrive(1399522))
					{
						value[PaneManagerContextEditor.SaveLine(1399530)] = PaneManagerContextEditor.AttachDrive(1399534);
					}
					if (value[PaneManagerContextEditor.SaveLine(1399542)] > PaneManagerContextEditor.AttachDrive(1399546))
					{
						value[PaneManagerContextEditor.SaveLine(1399554)] = PaneManagerContextEditor.AttachDrive(1399558);
					}
					if (value[PaneManagerContextEditor.SaveLine(1399566)] < PaneManagerContextEditor.AttachDrive(1399570))
					{
						value[PaneManagerContextEditor.SaveLine(1399578)] = PaneManagerContextEditor.AttachDrive(1399582);
					}
					if (value[PaneManagerContextEditor.SaveLine(1399590)] > PaneManagerContextEditor.AttachDrive(1399594))
					{
						value[PaneManagerContextEditor.SaveLine(1399602)] = PaneManagerContextEditor.AttachDrive(1399606);
					}
					if (value[PaneManagerContextEditor.SaveLine(1399614)] < PaneManagerContextEditor.AttachDrive(1399618))
					{
						value[PaneManagerContextEditor.SaveLine(1399626)] = PaneManagerContextEditor.AttachDrive(1399630);
					}
					if (value[PaneManagerContextEditor.SaveLine(1399638)] > PaneManagerContextEditor.AttachDrive(1399642))
					{
						value[PaneManagerContextEditor.SaveLine(1399650)] = PaneManagerContextEditor.AttachDrive(1399654);
					}
					PublishReference[SelectionLoader.syncObjectCollection] = (OptionsConverter)new SolutionList(value);
				}
				else
				{
					PublishReference[SelectionLoader.syncObjectCollection] = null;
				}
			}
		}
		public double[] JoinEmulator
		{
			get
			{
				double[] values = null;
				SolutionList list = (object)PublishReference[SelectionLoader.cancelEnabled] as SolutionList;
				if (list != null)
				{
					values = list.SavePage();
				}
				return values;
			}
			set
			{
				if (value != null)
				{
					// Uses the same length test as DisposeMethod, but no element is adjusted
					// afterwards; the array goes under cancelEnabled as given.
					if ((value.Length == PaneManagerContextEditor.SaveLine(1399662) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1399666))
					{
						throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(55886), IconConverterContextEditor.NavigateXmlFile(101615));
					}
					PublishReference[SelectionLoader.cancelEnabled] = (OptionsConverter)new SolutionList(value);
				}
				else
				{
					PublishReference[SelectionLoader.cancelEnabled] = null;
				}
			}
		}
	}
}

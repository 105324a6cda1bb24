/*
 * Builds a node whose value map holds a fixed set of defaults, including a number array and a
 * nested map under the timerHandle key, then derives BuildBitmap from that map and calls
 * OpenQueue. The public constructor then sets a converter and a byte triple on two QuoteComponent
 * entries. ListControl reads and writes the InsertDisk text of one entry, and OrderComponent falls
 * back to that text when the base value is empty.
 */
using MivaFen;

namespace MivaFen.Inspector
{
	public class Stub : NodeProvider
	{

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public Stub(string value)
			: base(value)
		{
			ExtractTemplate(value);

			this.ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1638572);

			this.DetachVector[SelectionLoader.valuesLength] = SelectionLoader.lineToken;
			this.DetachVector[SelectionLoader.categoryCount] = new Component(PaneManagerContextEditor.AttachDrive(1638576));
			this.DetachVector[SelectionLoader.categoryHandle] = SelectionLoader.firstVersion;
			this.DetachVector[SelectionLoader.messageID] = SelectionLoader.parentCategory;
			this.DetachVector[SelectionLoader.childWrapper] = SelectionLoader.parentKeywords;
			// The array length and both filled positions come from loaded values, and any slot
			// left unset keeps 0.
			double[] pattern = new double[PaneManagerContextEditor.SaveLine(1638584)];
			pattern[PaneManagerContextEditor.SaveLine(1638588)] = PaneManagerContextEditor.AttachDrive(1638592);
			pattern[PaneManagerContextEditor.SaveLine(1638600)] = PaneManagerContextEditor.AttachDrive(1638604);
			this.DetachVector[SelectionLoader.activePropStore] = new SolutionList(pattern);
			this.DetachVector[SelectionLoader.uriCache] = new Component(PaneManagerContextEditor.AttachDrive(1638612));
			this.DetachVector[SelectionLoader.previousTimer] = new BuilderResolver(value);
			// The nested map becomes a single entry of the outer map and is built before
			// BuildBitmap is computed from the outer map.
			AddinHelper subValues = new AddinHelper();
			subValues[SelectionLoader.userDataPosition] = SelectionLoader.userDataPosition;
			subValues[SelectionLoader.lastVariable] = new Component(PaneManagerContextEditor.AttachDrive(1638620));
			this.DetachVector[SelectionLoader.timerHandle] = subValues;
			this.BuildBitmap = PluginList.ToggleDatabase(this.DetachVector);
			OpenQueue(PaneManagerContextEditor.SaveLine(1638628) != 0);

			// These entries are configured only after OpenQueue has run.
			this.QuoteComponent[PaneManagerContextEditor.SaveLine(1638632)].ChangeNetwork = new TeltanexConverter((ConfigDesigner)PaneManagerContextEditor.SaveLine(1638636), PaneManagerContextEditor.AttachDrive(1638640));
			this.QuoteComponent[PaneManagerContextEditor.SaveLine(1638648)].ResolveDialog = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1638652), (byte)PaneManagerContextEditor.SaveLine(1638656), (byte)PaneManagerContextEditor.SaveLine(1638660));
		}

		/// <summary>
		/// Uses the given map as is, without calling ExtractTemplate. nameCount and BuildBitmap are
		/// refreshed only when useValues is true.
		/// </summary>
		internal Stub(string value, AddinHelper values, bool useValues, bool isObject)
			: base(value)
		{
			this.ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1638664);
			this.DetachVector = values;

			if (useValues)
			{
				this.nameCount = value;
				this.BuildBitmap = PluginList.ToggleDatabase(this.DetachVector);
			}

			OpenQueue(isObject);
		}

		public string ListControl
		{
			get
			{
				// The getter and the setter each pick their entry by their own loaded index and
				// cast it to CommandOptions.
				string value = ((this.QuoteComponent[PaneManagerContextEditor.SaveLine(1638564)] as CommandOptions).InsertDisk);
				return value;
			}
			set
			{
				(this.QuoteComponent[PaneManagerContextEditor.SaveLine(1638568)] as CommandOptions).InsertDisk = value;
			}
		}

		public override string OrderComponent
		{
			get
			{
				string text = base.OrderComponent;
				// Only the empty string falls back, so a null base value is returned as null. For
				// example, a base value of "" with ListControl "x" gives "x".
				if (text == "")
				{
					text = this.ListControl;
				}

				return text;
			}
			set
			{
				// Writes only the base value, so setting "" makes the getter show ListControl
				// again.
				base.OrderComponent = value;
			}
		}
		
	}
}

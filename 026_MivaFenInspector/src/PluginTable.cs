/*
 * Keeps a list of entries, each with a ReduceOptions flag and a GenerateBuilder string, and lets
 * callers pick entries by index, by string or by bool. PublishPane, DetachClient and
 * DisableAssistant read those flags back, while RemoveGroup, AddAssembly and the PublishPane
 * setter write them. ExtractSelection and SavePage are bit flags packed into the shared
 * DetachRegistry integer. DisposeGroup and SaveAspect apply an incoming item by assigning
 * DetachClient while ExtractStub is raised, and then restore the earlier ExtractStub value.
 */
using System;
using System.Linq;
using MivaFen;

namespace MivaFen.Inspector
{
	public partial class PluginTable : NodeProvider
	{

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public PluginTable(string value)
			: base(value)
		{
			ExtractTemplate(value);

			this.ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1639528);
			this.DetachVector[SelectionLoader.valuesLength] = SelectionLoader.lineToken;
			this.DetachVector[SelectionLoader.previousTimer] = new BuilderResolver(value);
			this.DetachVector[SelectionLoader.parentVariable] = SelectionLoader.handlerLength;
			this.DetachVector[SelectionLoader.currentGenerator] = new SolutionList();
			this.DetachVector[SelectionLoader.categoryCount] = new Component(PaneManagerContextEditor.AttachDrive(1639532));
			// BuildBitmap is computed last, from the finished value map, so it sees every entry
			// set above.
			this.BuildBitmap = PluginList.ToggleDatabase(this.DetachVector);
		}

		/// <summary>
		/// Takes a prebuilt value map as is. nameCount and BuildBitmap are refreshed only when
		/// useValues is true, and OpenQueue runs in either case.
		/// </summary>
		internal PluginTable(string value, AddinHelper values, bool useValues, bool isObject)
			: base(value)
		{
			ExtractTemplate(value);

			this.ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1639540);
			this.DetachVector = values;
			if (useValues)
			{
				this.nameCount = value;
				this.BuildBitmap = PluginList.ToggleDatabase(this.DetachVector);
			}

			OpenQueue(isObject);
		}

		public bool ExtractSelection
		{
			get
			{
				int options = this.DetachRegistry;

				// Reads one flag by masking DetachRegistry and comparing the result with a second
				// loaded value.
				return ((options & PaneManagerContextEditor.SaveLine(1639256)) ==
					PaneManagerContextEditor.SaveLine(1639260));
			}
			set
			{
				// Works on a local copy of DetachRegistry: setting ORs in a mask, clearing ANDs
				// with another, and the whole integer is written back once.
				int options = this.DetachRegistry;

				if (value)
				{
					options |= PaneManagerContextEditor.SaveLine(1639264);
				}
				else
				{
					options &= PaneManagerContextEditor.SaveLine(1639268);
				}

				this.DetachRegistry = options;
			}
		}

		public bool SavePage
		{
			get
			{
				int options = this.DetachRegistry;

				return ((options & PaneManagerContextEditor.SaveLine(1639272)) ==
					PaneManagerContextEditor.SaveLine(1639276));
			}
			set
			{
				// Follows the same pattern as ExtractSelection, with its own masks on the same
				// DetachRegistry integer.
				int options = this.DetachRegistry;

				if (value)
				{
					options |= PaneManagerContextEditor.SaveLine(1639280);
				}
				else
				{
					options &= PaneManagerContextEditor.SaveLine(1639284);
				}

				this.DetachRegistry = options;
			}
		}

		public int PublishPane
		{
			get
			{
				// Returns the index of the first entry whose ReduceOptions is set, so flags false,
				// true, true give 1. With none set it returns 0, which matches the result when
				// only the first entry is set.
				int defaultIndex = 0;

				for (int i = 0; i < this.QuoteComponent.Count; i++)
				{
					MemoryTable entry = (this.QuoteComponent[i] as MemoryTable);
					if (entry.ReduceOptions)
					{
						defaultIndex = i;
						break;
					}
				}

				return defaultIndex;
			}
			set
			{
				// The index must lie in 0..Count-1, so an empty list rejects every value.
				if (value < 0 || value >= this.QuoteComponent.Count)
				{
					throw new System.ArgumentOutOfRangeException("value", @"The index is out of range.");
				}

				// Zero goes through RemoveGroup, which sets the flag on each entry that setter
				// walks. Any other index sets only its own entry and leaves the rest unchanged.
				if (value == 0)
				{
					this.RemoveGroup = true;
				}
				else
				{
					MemoryTable entry = (this.QuoteComponent[value] as MemoryTable);
					entry.ReduceOptions = true;
				}
			}
		}

		internal string DetachClient
		{
			get
			{
				// The entry's string is returned only when comparing PublishPane with the loaded
				// value gives the expected result; otherwise the getter returns null.
				if ((this.PublishPane == PaneManagerContextEditor.SaveLine(1639324)) == (PaneManagerContextEditor.SaveLine(1639328) != 0))
				{
					PaneEventArgs entry = (this.QuoteComponent[this.PublishPane] as PaneEventArgs);
					return entry.GenerateBuilder;
				}
				else
				{
					return null;
				}
			}
			set
			{
				// Marks the entry of that name, as a value given to AddAssembly does.
				this.AddAssembly(value);
			}
		}

		public bool RemoveGroup
		{
			set
			{
				// Sets ReduceOptions to the given value on entries from a loaded start index,
				// stepping by a loaded amount. The property has no getter.
				for (int i = PaneManagerContextEditor.SaveLine(1639404); i < this.QuoteComponent.Count; i += PaneManagerContextEditor.SaveLine(1639408))
				{
					MemoryTable entry = (this.QuoteComponent[i] as MemoryTable);
					entry.ReduceOptions = value;
				}
			}
		}

		protected override object DisableAssistant()
		{
			// Walks the entries the same way as RemoveGroup and returns the string of the first
			// marked entry, or "" when none is marked.
			for (int i = PaneManagerContextEditor.SaveLine(1639412); i < this.QuoteComponent.Count; i += PaneManagerContextEditor.SaveLine(1639416))
			{
				MemoryTable entry = (this.QuoteComponent[i] as MemoryTable);
				if (entry.ReduceOptions)
				{
					return entry.GenerateBuilder;
				}
			}

			return "";
		}

		protected override void AddAssembly(object value)
		{
			// null clears the entries, a bool is applied through RemoveGroup, and any other value
			// selects an entry by its text.
			if (value == null)
			{
				this.RemoveGroup = false;
			}
			else
			{
				if (value.GetType() == typeof(bool))
				{
					this.RemoveGroup = (bool)value;
				}
				else
				{
					string bullet = value.ToString();

					// Clears first, then marks only the first exact match. With names a, b, b and
					// input "b", only index 1 ends up marked; with no match, nothing is marked.
					this.RemoveGroup = false;
					for (int bulletIndex = 0; bulletIndex < this.QuoteComponent.Count; bulletIndex++)
					{
						MemoryTable entry = (this.QuoteComponent[bulletIndex] as MemoryTable);
						if (entry.GenerateBuilder == bullet)
						{
							entry.ReduceOptions = true;
							break;
						}
					}
				}
			}
		}

		protected override void CopyMethod(object value)
		{
			// A null value is ignored and leaves the stored entry unchanged. Otherwise its text is
			// wrapped in a DriveLoader under the handlerList key.
			if (value != null)
			{
				string bullet = value != null ? value.ToString() : "";

				this.DetachVector[SelectionLoader.handlerList] = new DriveLoader(bullet);
			}
		}

		internal override void DisposeGroup(MenuAttribute item)
		{
			// ExtractStub is raised only around the DetachClient assignment and is restored before
			// base.DisposeGroup runs.
			bool xmlValue = ExtractStub;
			ExtractStub = true;
			if (item.EditSymbol.Length > 0)
			{
				// A leading "<" is dropped, so "<abc" selects "abc". An empty EditSymbol leaves
				// the selection alone.
				int index = item.EditSymbol.StartsWith("<") ? 1 : 0;

				this.DetachClient = item.EditSymbol.Substring(index);
			}
			ExtractStub = xmlValue;

			base.DisposeGroup(item);

			// When the ReduceDialog test passes, one bit of ReduceDialog decides every walked
			// entry through RemoveGroup. Otherwise JoinEmulator and CopyLine can each set
			// ExtractSelection and SavePage.
			if ((item.ReduceDialog == PaneManagerContextEditor.RebuildAddin(1639460)) == (PaneManagerContextEditor.SaveLine(1639468) != 0))
			{
				this.RemoveGroup = (item.ReduceDialog & PaneManagerContextEditor.SaveLine(1639472)) == PaneManagerContextEditor.SaveLine(1639476);
			}
			else
			{
				if ((item.JoinEmulator == PaneManagerContextEditor.RebuildAddin(1639480)) == (PaneManagerContextEditor.SaveLine(1639488) != 0))
				{
					this.ExtractSelection =
						(item.JoinEmulator & PaneManagerContextEditor.SaveLine(1639492)) == PaneManagerContextEditor.SaveLine(1639496);
				}

				if ((item.CopyLine == PaneManagerContextEditor.RebuildAddin(1639500)) == (PaneManagerContextEditor.SaveLine(1639508) != 0))
				{
					this.SavePage =
						(((item.CopyLine & PaneManagerContextEditor.SaveLine(1639512)) == PaneManagerContextEditor.SaveLine(1639516)) == (PaneManagerContextEditor.SaveLine(1639520) != 0));
				}
			}
		}

		internal override void SaveAspect(ToolboxTree item)
		{
			// Uses the same save, raise and restore of ExtractStub as DisposeGroup, around
			// selecting the entry named by AttachDrive.
			bool xmlValue = ExtractStub;
			ExtractStub = true;
			this.DetachClient = item.AttachDrive;
			ExtractStub = xmlValue;
		}
	}
}

/*
 * Builds one handler per subtable of a lookup, chosen by each subtable's CleanCondition value.
 * Values 1 to 8 get their own handler types, 9 gets a plain CommandLoader and other values leave
 * the slot null. ResolveSymbol tries the handlers in order and stops at the first that reports
 * success.
 */
namespace MivaFen.Uwp
{
	class MemoryDictionary : AddinInvoker
	{
		SolutionLoader[] subtables;

		public MemoryDictionary(NetworkAttribute lookup)
		{
			idInitialized = lookup;
			this.subtables = new SolutionLoader[lookup.ReplaceProcess.Length];
			for (int i = 0; i < this.subtables.Length; i++)
			{
				switch (lookup.ReplaceProcess[i].CleanCondition)
				{
				case 1:
					this.subtables[i] = new DiskSet((BuilderContext)lookup.ReplaceProcess[i]);
					continue;
				case 2:
					this.subtables[i] = new TreeNodeSet((NetworkTable)lookup.ReplaceProcess[i]);
					continue;
				case 3:
					this.subtables[i] = new DatabaseConverter((AddinEventArgs)lookup.ReplaceProcess[i]);
					continue;
				case 4:
					this.subtables[i] = new Toolbox((CommandSet)lookup.ReplaceProcess[i]);
					continue;
				case 5:
					this.subtables[i] = new WindowTree((TeltanexProvider)lookup.ReplaceProcess[i]);
					continue;
				case 6:
					this.subtables[i] = new ToolboxInvoker((DeviceSettings)lookup.ReplaceProcess[i]);
					continue;
				case 7:
					this.subtables[i] = new ActionManager((ProjectSettings)lookup.ReplaceProcess[i]);
					continue;
				case 8:
					// This slot is null when the subtable's format is not 1, 2 or 3.
					this.subtables[i] = DomainInvoker.IncreaseXmlFile((ProjectStream)lookup.ReplaceProcess[i]);
					continue;
				case 9:
					// Only this case leaves the switch and reaches the CommandLoader line below.
					break;
				default:
					continue;
				}
				this.subtables[i] = new CommandLoader("ExtensionPositioning");
			}
		}

		internal override bool ResolveSymbol(DiskTree context)
		{
			bool applied = false;
			for (int i = 0; i < this.subtables.Length; i++)
			{
				if (this.subtables[i] == null)
				{
					continue;
				}
				applied = this.subtables[i].GenerateServer(context);
				if (applied)
				{
					break;
				}
			}
			// False when every slot is null or none applies.
			return applied;
		}

		internal override bool CheckLine(int glyph)
		{
			return idInitialized.EditDatabase(glyph);
		}
	}
}

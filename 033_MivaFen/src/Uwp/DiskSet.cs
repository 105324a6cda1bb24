/*
 * Applies a single replacement to the current item. The subtable's coverage lookup gives an index,
 * and the subtable's format value chooses the replacement: format 1 uses one shared value, format
 * 2 uses the value at that index. MenuLayout.ConnectPlugin writes the replacement at the buffer's
 * current position, and then that position advances.
 */
namespace MivaFen.Uwp
{
	class DiskSet : CommandLoader
	{
		BuilderContext subtable;

		internal DiskSet(BuilderContext subtable) : base("SingleAdjustment")
		{
			this.subtable = subtable;
		}

		public override bool GenerateServer(DiskTree context)
		{
			DialogList buffer = context.EnableControl;
			// A result of -1 means the item is not matched, so false is returned without writing
			// anything.
			int coverageIndex = this.subtable.ShowComponent.CopyComponent(buffer.ConnectPage().DeleteGroup);
			if (coverageIndex == -1)
			{
				return false;
			}
			if (this.subtable.QuoteFile == 1)
			{
				return ApplyFormat1(context);
			}
			if (this.subtable.QuoteFile == 2)
			{
				return ApplyFormat2(context, coverageIndex);
			}
			return false;
		}

		private bool ApplyFormat1(DiskTree context)
		{
			DialogList buffer = context.EnableControl;
			Client value = ((BuilderResolver)this.subtable).AllocateAssistant;
			MenuLayout.ConnectPlugin(context, value, buffer.PublishPlugin[buffer.LoadActivity]);
			buffer.LoadActivity++;
			return true;
		}

		private bool ApplyFormat2(DiskTree context, int coverageIndex)
		{
			DialogList buffer = context.EnableControl;
			CommandOptions format = (CommandOptions)this.subtable;
			// An index past the end of RegisterFile is rejected instead of being read.
			if (coverageIndex >= format.RegisterFile.Length)
			{
				return false;
			}
			Client value = format.RegisterFile[coverageIndex];
			MenuLayout.ConnectPlugin(context, value, buffer.PublishPlugin[buffer.LoadActivity]);
			buffer.LoadActivity++;
			return true;
		}
	}
}

/*
 * Finds the current glyph in the FunctionInfo's EditPackage. For a covered glyph it passes one
 * ActivityCollection to Teltanex.QuoteAction, along with the DetachOutline entry at the buffer's
 * DisablePackage. ReduceLine 1 uses SelectPane after casting the subtable to ControlResolver.
 * ReduceLine 2 uses ProcessSymbol[coverageIndex] after casting it to ProcessEventArgs. Other
 * values do nothing.
 */
namespace MivaFen.Wpf
{
	class FormList : ViewCollection
	{
		FunctionInfo subtable;

		internal FormList(FunctionInfo subtable)
			: base(FunctionContext.SearchEditor(82378))
		{
			this.subtable = subtable;
		}

		public override bool ProcessSelection(RegistryEventArgs context)
		{
			BuilderStream buffer = context.CleanBuilder;

			int coverageIndex = this.subtable.EditPackage.RegisterSolution(buffer.ListStream().ListCondition);

			if (coverageIndex == -1)
				return false;

			if (this.subtable.ReduceLine == 1)
			{
				return this.ApplyFormat1(context);
			}
			else if (this.subtable.ReduceLine == 2)
			{
				return this.ApplyFormat2(context, coverageIndex);
			}
			else
			{
				return false;
			}
		}

		private bool ApplyFormat1(RegistryEventArgs context)
		{
			BuilderStream buffer = context.CleanBuilder;
			ActivityCollection value = ((ControlResolver)this.subtable).SelectPane;
			Teltanex.QuoteAction(context, value, buffer.DetachOutline[buffer.DisablePackage]);

			// The result of QuoteAction is discarded, and DisablePackage advances by one either
			// way.
			buffer.DisablePackage++;

			return true;
		}

		private bool ApplyFormat2(RegistryEventArgs context, int coverageIndex)
		{
			BuilderStream buffer = context.CleanBuilder;
			ProcessEventArgs format2 = (ProcessEventArgs)this.subtable;

			// An index past ProcessSymbol returns false and leaves DisablePackage unchanged.
			if (coverageIndex >= format2.ProcessSymbol.Length)
				return false;

			ActivityCollection value = format2.ProcessSymbol[coverageIndex];

			Teltanex.QuoteAction(context, value, buffer.DetachOutline[buffer.DisablePackage]);

			buffer.DisablePackage++;

			return true;
		}
	}
}

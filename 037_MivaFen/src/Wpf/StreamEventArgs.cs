/*
 * For a covered current glyph, finds the next glyph through context.UncheckEditor. It then looks
 * in OrderPath[coverageIndex] for an AssemblySite whose FormatBitmap equals that glyph's
 * ListCondition. The entry's SortPackage and ViewDockingPane values are applied to the first and
 * second glyph through Teltanex.QuoteAction. Only ReduceLine 1 acts, since ApplyFormat2 always
 * returns false.
 */
namespace MivaFen.Wpf
{
	class StreamEventArgs : ViewCollection
	{
		AssemblyContext subtable;

		internal StreamEventArgs(AssemblyContext subtable)
			: base(FunctionContext.SearchEditor(82349))
		{
			this.subtable = subtable;
		}

		public override bool ProcessSelection(RegistryEventArgs context)
		{
			BuilderStream buffer = context.CleanBuilder;

			int coverageIndex = this.subtable.TestClient(buffer.ListStream().ListCondition);

			if (coverageIndex == -1)
				return false;

			if (this.subtable.ReduceLine == 1)
			{
				return this.ApplyFormat1(context, coverageIndex);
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

		private bool ApplyFormat1(RegistryEventArgs context, int coverageIndex)
		{
			BuilderStream buffer = context.CleanBuilder;
			ToolboxTree iterator = context.UncheckEditor;

			if (coverageIndex >= ((MenuItemScope)this.subtable).OrderPath.Length)
				return false;

			// The iterator starts at the current position, and UpdateWindow steps to the second
			// glyph. On failure, the range up to unsafeTo[0] goes to AddAssembly.
			iterator.TestAssembly(buffer.DisablePackage);

			int[] unsafeTo = new int[1];

			if (!iterator.UpdateWindow(unsafeTo))
			{
				buffer.AddAssembly(buffer.DisablePackage, unsafeTo[0]);
				return false;
			}

			int secondIndex = iterator.PublishComponent;

			AssemblySite[] pairSet = ((MenuItemScope)this.subtable).OrderPath[coverageIndex];
			AssemblySite pair = null;

			// The first AssemblySite with a matching FormatBitmap wins, and later duplicates are
			// ignored.
			for (int i = 0; i < pairSet.Length; i++)
			{
				if (pairSet[i].FormatBitmap == buffer.PrintDrive[secondIndex].ListCondition)
				{
					pair = pairSet[i];
					break;
				}
			}

			if (pair != null)
			{
				bool firstApplied;
				if (pair.SortPackage != null)
				{
					firstApplied = Teltanex.QuoteAction(context, pair.SortPackage, buffer.DetachOutline[buffer.DisablePackage]);
				}
				else
					firstApplied = false;

				// Each side is applied only when its value is non-null. The second side is applied
				// at the second glyph's DetachOutline entry.
				bool secondApplied = pair.ViewDockingPane != null && Teltanex.QuoteAction(context, pair.ViewDockingPane, buffer.DetachOutline[secondIndex]);

				if (firstApplied || secondApplied)
				{
					buffer.AddAssembly(buffer.DisablePackage, secondIndex + 1);
				}

				// Example: current 4 and second 5. With ViewDockingPane, ViewGroup(4, 7) runs and
				// DisablePackage becomes 6. Without it, DisablePackage becomes 5.
				if (pair.ViewDockingPane != null)
				{
					secondIndex++;
					buffer.ViewGroup(buffer.DisablePackage, secondIndex + 1);
				}

				buffer.DisablePackage = secondIndex;

				return true;
			}
			// When no pair matches, the range through the second glyph goes to AddAssembly and no
			// glyph is changed.
			buffer.AddAssembly(buffer.DisablePackage, secondIndex + 1);
			return false;
		}

		private bool ApplyFormat2(RegistryEventArgs context, int coverageIndex)
		{
			return false;
		}
	}
}

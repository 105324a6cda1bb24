/*
 * Looks up the current glyph in a subtable and, by the subtable's format, applies values to it and
 * to a second glyph found by the iterator. ApplyPairSet searches the covered glyph's pair list for
 * that second glyph and then moves the current position.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class TeltanexSite : AssistantCollection
	{
		private ImageAttribute subtable;

		internal TeltanexSite(ImageAttribute subtable) : base(MemoryContext.AttachToolbar(82958))
		{
			this.subtable = subtable;
		}

		public override bool FreePane(XmlFileLayout context)
		{
			int index = this.subtable.ShowDockingPane(context.ChangeDrive.UnregisterVector().InsertResource);
			// Index -1 means the glyph is not covered. A format other than 1 or 2 also gives
			// false.
			return index != -1 && (this.subtable.AddResource == 1 ? this.ApplyPairSet(context, index) : this.subtable.AddResource == 2 && this.ApplyClassPair(context, index));
		}

		private bool ApplyPairSet(XmlFileLayout context, int coverageIndex)
		{
			ConnectionList buffer = context.ChangeDrive;
			CommandList iterator = context.GeneratePlugin;
			iterator.ProcessBookmark(buffer.SearchOutline);
			int[] unsafeEnd = new int[1];
			if (!iterator.OrderBuilder(unsafeEnd))
			{
				buffer.ChangeSolution(buffer.SearchOutline, unsafeEnd[0]);
				return false;
			}
			int next = iterator.InsertNetwork;
			// The cast through object needs the subtable to be a StreamHelper at run time.
			DriveLayout[] pairs = ((StreamHelper)(object)this.subtable).DisposeImage[coverageIndex];
			DriveLayout pair = null;
			for (int i = 0; i < pairs.Length; i++)
			{
				if (pairs[i].DeleteConnection == buffer.OrderSymbol[next].InsertResource)
				{
					pair = pairs[i];
					break;
				}
			}
			if (pair != null)
			{
				bool firstApplied = pair.RemoveMenuItem != null && ProcessDictionary.FormatTemplate(context, pair.RemoveMenuItem, buffer.OpenOutline[buffer.SearchOutline]);
				bool secondApplied = pair.PrintMemory != null && ProcessDictionary.FormatTemplate(context, pair.PrintMemory, buffer.OpenOutline[next]);
				if (firstApplied || secondApplied)
				{
					buffer.ChangeSolution(buffer.SearchOutline, next + 1);
				}
				// With a second value, the position moves past the second glyph; otherwise it
				// moves onto it. From current 3 and next 4 it becomes 5 or 4.
				if (pair.PrintMemory != null)
				{
					next++;
					buffer.DeployProcess(buffer.SearchOutline, next + 1);
				}
				buffer.SearchOutline = next;
				return true;
			}
			buffer.ChangeSolution(buffer.SearchOutline, next + 1);
			return false;
		}

		private bool ApplyClassPair(XmlFileLayout context, int coverageIndex)
		{
			return false;
		}
	}
}

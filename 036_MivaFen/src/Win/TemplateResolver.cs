/*
 * Applies one of three kinds of contextual rule subtable to the glyph at the current position,
 * chosen by the subtable's SearchResource, and returns whether a rule fired. Formats 1 and 2 pick
 * a rule set from the current glyph, by table index or by glyph class, and try its rules in order.
 * Format 3 has one rule built from a list of tables, the first of which must contain the current
 * glyph. All formats end in ApplyLookup.
 */
namespace MivaFen.Win
{
	using Graphics.Fonts.Otf;

	internal class TemplateResolver : XmlFileScope
	{
		internal TemplateResolver(ConnectionFactory subtable)
		{
			this.subtable = subtable;
		}

		public override bool FormatGroup(FunctionInvoker context)
		{
			switch (this.subtable.SearchResource)
			{
				case 1:
					// SearchResource must agree with the subtable's runtime type, or the cast
					// throws InvalidCastException.
					return this.ApplyFormat1(context, (DatabaseToken)this.subtable);
				case 2:
					return this.ApplyFormat2(context, (StubManager)this.subtable);
				case 3:
					return this.ApplyFormat3(context, (FileManager)this.subtable);
				default:
					return false;
			}
		}

		private bool ApplyFormat1(FunctionInvoker context, DatabaseToken format)
		{
			int index = format.SortQueue.SplitNode(context.EnableDevice.DeleteRegistry().ViewSelection);
			// && stops a -1 index from ever reaching DetachComponent.
			return index != -1 && this.ApplyRuleSet(format.DetachComponent[index], context, new EditorAttribute(null, null, new ControlFactory.TeltanexDesigner(), null, null, null));
		}

		private bool ApplyRuleSet(TemplateLayout[] rules, FunctionInvoker context, EditorAttribute matcher)
		{
			// An empty rule array returns false; the first rule that matches ends the loop.
			bool result = false;
			for (int i = 0; i < rules.Length; i++)
			{
				if (this.ApplyRule(rules[i], context, matcher))
				{
					return true;
				}
			}
			return result;
		}

		private bool ApplyRule(TemplateLayout rule, FunctionInvoker context, EditorAttribute matcher)
		{
			// Rule input is matched from index 0 over its full length.
			return this.ApplyLookup(context, rule.RegisterStream.Length, rule.RegisterStream, 0, rule.InsertRegistry, matcher);
		}

		private bool ApplyFormat2(FunctionInvoker context, StubManager format)
		{
			if (!this.subtable.RegisterServer(context.EnableDevice.DeleteRegistry().ViewSelection))
			{
				return false;
			}
			AddinEventArgs classDefinition = format.OrderSelection;
			int glyphClass = classDefinition.OpenServer(context.EnableDevice.DeleteRegistry().ViewSelection);
			var classMatcher = new DeviceLayout.AssistantResolver();
			return this.ApplyRuleSet(format.DetachComponent[glyphClass], context, new EditorAttribute(null, null, classMatcher, classDefinition, null, null));
		}

		private bool ApplyFormat3(FunctionInvoker context, FileManager format)
		{
			if (format.ReduceNetwork[0].SplitNode(context.EnableDevice.DeleteRegistry().ViewSelection) == -1)
			{
				return false;
			}
			int[] lookupRecords = format.InsertRegistry;
			var coverageMatcher = new DeviceLayout.PaneProvider(format.ReduceNetwork);
			// The first table was already checked above, so matching starts at 1 for the rest: 4
			// tables give 3 more inputs.
			return this.ApplyLookup(context, format.ReduceNetwork.Length - 1, coverageMatcher.JoinIcon, 1, lookupRecords, new EditorAttribute(null, null, coverageMatcher, coverageMatcher.JoinIcon, null, null));
		}

		private bool ApplyLookup(FunctionInvoker context, int inputCount, int[] input, int startIndex, int[] lookupRecords, EditorAttribute matcher)
		{
			int matchEnd = 0;
			// matchEnd is set by reference, and lineHeader is a scratch array shared by both
			// calls.
			if (ControlFactory.ReduceCondition(context, inputCount, input, startIndex, matcher.EnableEmulator, matcher.CloseTextFile, ref matchEnd, this.lineHeader, null))
			{
				context.EnableDevice.CloneCondition(context.EnableDevice.FreePartition, matchEnd);
				// The count has one added so it includes the current glyph.
				DeviceLayout.EnableDevice(context, inputCount + 1, this.lineHeader, lookupRecords, matchEnd);
				return true;
			}
			// On failure EnableReference still runs up to matchEnd, which stays 0 if it was never
			// set.
			context.EnableDevice.EnableReference(context.EnableDevice.FreePartition, matchEnd);
			return false;
		}

		private ConnectionFactory subtable;

		/// <summary>
		/// Fixed at 64 entries and reused across calls.
		/// </summary>
		protected int[] lineHeader = new int[64];
	}
}

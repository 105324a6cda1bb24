/*
 * Defines four helpers that each decide whether a table-driven rule applies to the current item of
 * a context and report success as a bool. ResourceType gets a MenuDesigner from the context's
 * state, or builds one, and hands it the font and target. DriveType picks one entry from an
 * alternates row by using a masked field of the current item. LineSerializer and
 * DockingPaneSerializer find a row of rules by class or coverage index and try the rules in order,
 * stopping at the first that matches; DockingPaneSerializer's matches go through MatchAndApply.
 */
using System;
using System.Security;
namespace MivaFen.Xamarin.Android {
	internal class ResourceType : LineDictionary {
		public ResourceType() : base() {
		}
		/// <summary>
		/// Returns false when the state's ViewQueue flag is off or no designer can be found or
		/// built. Otherwise it calls JoinFile and returns true. The loop body runs once, because
		/// retry is cleared at its start and never set again.
		/// </summary>
		public bool ResolvePage(NetworkQueue context, MivaFen.Graphics.Fonts.Otf.OtfFont font, Bookmark target) {
			ProjectQueue state;
			state = (ProjectQueue) context.DeleteMenu;
			if (!state.ViewQueue) {
				return false;
			}
			bool retry = true;
			MenuDesigner designer = null;
			while (retry) {
				retry = false;
				designer = state.ConnectStub;
				if (designer == null) {
					// Only reached when the state holds no designer; a null result from
					// ReduceSymbol ends the call with false.
					designer = MenuDesigner.ReduceSymbol(context, font);
					if (designer == null) {
						return false;
					}
				}
			}
			designer.JoinFile(font, target);
			return true;
		}
	}
	internal class DriveType : FormEventArgs {
		private ReferenceLoader alternateTable;
		internal DriveType(ReferenceLoader table) : base() {
			alternateTable = table;
		}
		public override bool IncreaseControl(MenuItemCollection context) {
			bool applied = false;
			ViewStream glyph = context.SelectForm.AllocateVector();
			// A negative coverage index means no match. An index past the end of the alternates
			// table is also ignored, so the method returns false in both cases.
			int coverageIndex = alternateTable.IncreaseEditor.OrderConfig(glyph.TestDisk);
			if (coverageIndex >= 0) {
				if (coverageIndex < alternateTable.ReplaceTeltanex.Length) {
					ushort[] alternates = alternateTable.ReplaceTeltanex[coverageIndex];
					int count = alternates.Length;
					if (count > 0) {
						int value = context.SelectForm.AllocateVector().JoinFile;
						int mask = context.ChangeDomain;
						// The shift aligns the masked bits to zero. For example, mask 3840 has 8
						// trailing zeros; with value 768, (3840 & 768) >> 8 gives 3, which selects
						// alternates[2].
						int shift = CountTrailingZeros(mask);
						int index = (mask & value) >> shift;
						// The index 255 is only replaced when CleanTeltanex is set. It then
						// becomes a random number from 1 to count, because Random.Next() is never
						// negative. Before that, the field is cleared with ClearProject.
						if (index == 255) {
							if (context.CleanTeltanex) {
								context.SelectForm.ClearProject(0, context.SelectForm.ChangeDomain);
								System.Random random = new System.Random();
								index = random.Next() % count + 1;
							}
						}
						// Index 0, and any index above count, leaves the item unchanged and the
						// method returns false.
						if (index > 0 && index <= count) {
							context.UpdatePackage(alternates[index - 1]);
							applied = true;
						}
					}
				}
			}
			return applied;
		}
		/// <summary>
		/// Returns the position of the lowest set bit, or 32 for zero. value &amp;= -value keeps
		/// only that bit, and each mask test narrows the position. For example, 8 gives 31, then
		/// 15, 7, 3, 3, 3, so the result is 3.
		/// </summary>
		private int CountTrailingZeros(int value) {
			int count = 32;
			value &= -value;
			if (value != 0) {
				count--;
			}
			if ((value & 65535) != 0) {
				count -= 16;
			}
			if ((value & 16711935) != 0) {
				count -= 8;
			}
			if ((value & 252645135) != 0) {
				count -= 4;
			}
			if ((value & 858993459) != 0) {
				count -= 2;
			}
			if ((value & 1431655765) != 0) {
				count--;
			}
			return count;
		}
	}
	internal class LineSerializer : FileEditor {
		private ProcessLayout chainTable;
		internal LineSerializer(ProcessLayout table) : base() {
			chainTable = table;
		}
		public override bool IncreaseControl(MenuItemCollection context) {
			// Returns false when the item's TestDisk fails the table's ExitAssistant check, before
			// any rule is built.
			if (!chainTable.ExitAssistant(context.SelectForm.AllocateVector().TestDisk)) {
				return false;
			}
			FileEditor.OptionsContext options = new FileEditor.OptionsContext();
			VectorAttribute attribute = new VectorAttribute(options, chainTable.SearchStub, options, chainTable.UpdateStream, options, chainTable.CleanTreeNode);
			int classIndex = chainTable.UpdateStream.SelectClient(context.SelectForm.AllocateVector().TestDisk);
			// A class index past the end of HideTreeNode has no rule set, so nothing is applied.
			if (classIndex >= chainTable.HideTreeNode.Length) {
				return false;
			}
			VectorService[] rules = chainTable.HideTreeNode[classIndex];
			return ApplyRules(rules, context, attribute);
		}
		private bool ApplyRules(VectorService[] rules, MenuItemCollection context, VectorAttribute attribute) {
			for (int i = 0; i < rules.Length; i++) {
				// Rules are tried in table order, and the first rule that SelectNode accepts ends
				// the loop.
				if (SelectNode(context, rules[i].ViewCondition.Length, rules[i].ViewCondition, 0, rules[i].SelectResource, rules[i].SelectResource.Length, rules[i].QuoteStream, rules[i].QuoteStream.Length, rules[i].InsertReference, attribute)) {
					return true;
				}
			}
			return false;
		}
	}
	internal class DockingPaneSerializer : FormEventArgs {
		private PageInfo contextTable;
		/// <summary>
		/// A 64-slot buffer that MatchAndApply fills through ProjectDictionary.SelectForm and then
		/// passes to NavigateClient. It belongs to the instance and is reused on every call.
		/// </summary>
		protected int[] caption = new int[64];
		internal DockingPaneSerializer(PageInfo table) : base() {
			contextTable = table;
		}
		public override bool IncreaseControl(MenuItemCollection context) {
			// SortDialog picks the format, and the table is cast to the subtype for that format.
			// Any other value returns false.
			switch (contextTable.SortDialog) {
			case 1:
				return ApplyFormat1(context, (DirectoryDesigner) contextTable);
			case 2:
				return ApplyFormat2(context, (TemplateService) contextTable);
			case 3:
				return ApplyFormat3(context, (SolutionLoader) contextTable);
			default:
				return false;
			}
		}
		private bool ApplyFormat1(MenuItemCollection context, DirectoryDesigner table) {
			int coverageIndex = table.IncreaseEditor.OrderConfig(context.SelectForm.AllocateVector().TestDisk);
			if (coverageIndex == -1) {
				return false;
			}
			PartitionConverter[] rules = table.SplitGroup[coverageIndex];
			VectorAttribute attribute = new VectorAttribute(null, null, new ProjectDictionary.DomainToken(), null, null, null);
			return ApplyRules(rules, context, attribute);
		}
		private bool ApplyRules(PartitionConverter[] rules, MenuItemCollection context, VectorAttribute attribute) {
			bool applied = false;
			for (int i = 0; i < rules.Length; i++) {
				if (ApplyRule(rules[i], context, attribute)) {
					return true;
				}
			}
			return applied;
		}
		private bool ApplyRule(PartitionConverter rule, MenuItemCollection context, VectorAttribute attribute) {
			return MatchAndApply(context, rule.ViewCondition.Length, rule.ViewCondition, 0, rule.InsertReference, attribute);
		}
		private bool ApplyFormat2(MenuItemCollection context, TemplateService table) {
			if (!contextTable.ExitAssistant(context.SelectForm.AllocateVector().TestDisk)) {
				return false;
			}
			OptionsInvoker classDefinition = table.OrderBookmark;
			int classIndex = classDefinition.SelectClient(context.SelectForm.AllocateVector().TestDisk);
			if (classIndex >= table.SplitGroup.Length) {
				return false;
			}
			PartitionConverter[] rules = table.SplitGroup[classIndex];
			VectorAttribute attribute = new VectorAttribute(null, null, new FileEditor.OptionsContext(), classDefinition, null, null);
			return ApplyRules(rules, context, attribute);
		}
		private bool ApplyFormat3(MenuItemCollection context, SolutionLoader table) {
			// Format 3 looks up coverage only through TestStub[0]. Matching in MatchAndApply then
			// starts at index 1 and covers the remaining TestStub.Length - 1 entries.
			int coverageIndex = table.TestStub[0].OrderConfig(context.SelectForm.AllocateVector().TestDisk);
			if (coverageIndex == -1) {
				return false;
			}
			int[] lookupRecords = table.InsertReference;
			FileEditor.FormOptions options = new FileEditor.FormOptions(table.TestStub);
			VectorAttribute attribute = new VectorAttribute(null, null, options, options.ViewConnection, null, null);
			return MatchAndApply(context, table.TestStub.Length - 1, options.ViewConnection, 1, lookupRecords, attribute);
		}
		private bool MatchAndApply(MenuItemCollection context, int inputCount, int[] input, int startIndex, int[] lookupRecords, VectorAttribute attribute) {
			int matchEnd = 0;
			// On a match, the range from BatchBuildDockingPane to matchEnd is passed to
			// ClearProject. NavigateClient is then called with inputCount + 1 and the filled
			// caption buffer. On a failure, the same range goes to CheckBuilder instead.
			if (ProjectDictionary.SelectForm(context, inputCount, input, startIndex, attribute.CloneLine, attribute.ReduceSymbol, ref matchEnd, this.caption, null)) {
				context.SelectForm.ClearProject(context.SelectForm.BatchBuildDockingPane, matchEnd);
				FileEditor.NavigateClient(context, inputCount + 1, this.caption, lookupRecords, matchEnd);
				return true;
			} else {
				context.SelectForm.CheckBuilder(context.SelectForm.BatchBuildDockingPane, matchEnd);
				return false;
			}
		}
	}
}

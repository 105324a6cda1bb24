/*
 * For a covered glyph, tries each ToolboxSettings entry in ExitView[coverageIndex] in order, and
 * the first whose TestImage matches the following glyphs wins. ShowCondition only compares values
 * in a NetworkTable. ProcessSelection matches through DriveTree.OrderContext and emits
 * DisablePartition through ExitFunction. It then renumbers the id and component values on skipped
 * glyphs, and on later glyphs that share the last component's CleanWindow id.
 */
using System;

namespace MivaFen.Wpf
{
	class ProcessStack : EditorManager
	{
		RegistryOptions subtable;

		internal ProcessStack(RegistryOptions subtable)
			: base()
		{
			this.subtable = subtable;
		}

		public override bool ShowCondition(NetworkTable context)
		{
			int coverageIndex = this.subtable.EditPackage.RegisterSolution(context.ProcessAssistant[context.PublishComponent]);

			if (coverageIndex == -1)
				return false;

			if (coverageIndex >= this.subtable.ExitView.Length)
				return false;

			ToolboxSettings[] ligatures = this.subtable.ExitView[coverageIndex];

			for (int i = 0; i < ligatures.Length; i++)
			{
				if (this.MatchesLigature(context, ligatures[i]))
				{
					return true;
				}
			}

			return false;
		}

		private bool MatchesLigature(NetworkTable context, ToolboxSettings ligature)
		{
			// The context must hold exactly one more value than TestImage, with values 1..n equal
			// to TestImage[0..n-1]. For example, TestImage {7, 9} matches the context {x, 7, 9},
			// where BatchBuildPage is 3.
			if (context.BatchBuildPage == ligature.TestImage.Length + 1)
			{
				int i = 1;

				while (i < context.BatchBuildPage)
				{
					if (context.ProcessAssistant[i] != ligature.TestImage[i - 1])
					{
						return false;
					}
					i++;
				}

				return true;
			}

			return false;
		}

		public override bool ProcessSelection(RegistryEventArgs context)
		{
			StreamContext glyph = context.CleanBuilder.ListStream();

			int coverageIndex = this.subtable.EditPackage.RegisterSolution(glyph.ListCondition);

			if (coverageIndex == -1)
				return false;

			if (coverageIndex >= this.subtable.ExitView.Length)
				return false;

			ToolboxSettings[] ligatures = this.subtable.ExitView[coverageIndex];

			for (int i = 0; i < ligatures.Length; i++)
			{
				if (this.ApplyLigature(context, ligatures[i]))
				{
					return true;
				}
			}

			return false;
		}

		private bool ApplyLigature(RegistryEventArgs context, ToolboxSettings ligature)
		{
			// With an empty TestImage, only the current glyph is involved, so it is replaced
			// directly.
			if (ligature.TestImage.Length == 0)
			{
				context.ProcessRegistry(ligature.DisablePartition);
				return true;
			}

			// matchPositions has room for 64 positions. totalComponentCount is a one-slot array
			// that OrderContext writes into.
			int[] totalComponentCount = new int[1];
			int matchEnd = 0;
			int[] matchPositions = new int[64];

			if (!DriveTree.OrderContext(context, ligature.TestImage.Length, ligature.TestImage, 0, new DriveTree.TextFileResolver(), null, ref matchEnd, matchPositions, totalComponentCount))
			{
				// On a failed match, the range from DisablePackage to matchEnd goes to AddAssembly
				// before false is returned.
				context.CleanBuilder.AddAssembly(context.CleanBuilder.DisablePackage, matchEnd);
				return false;
			}

			ReplaceWithLigature(context, ligature.TestImage.Length, matchPositions, matchEnd, ligature.DisablePartition, totalComponentCount[0]);

			return true;
		}

		private bool ReplaceWithLigature(RegistryEventArgs context, int componentCount, int[] matchPositions, int matchEnd, int ligatureGlyph, int totalComponentCount)
		{
			BuilderStream buffer = context.CleanBuilder;

			buffer.GenerateIcon(buffer.DisablePackage, matchEnd);

			bool firstIsBase = buffer.PrintDrive[matchPositions[0]].AllocateBuilder();
			bool allMarks = buffer.PrintDrive[matchPositions[0]].AttachBitmap();

			int componentIndex;

			for (componentIndex = 0; componentIndex < componentCount; componentIndex++)
			{
				if (!buffer.PrintDrive[matchPositions[componentIndex + 1]].AttachBitmap())
				{
					firstIsBase = false;
					allMarks = false;
					break;
				}
			}

			// isLigature is false only when every follower passes AttachBitmap and the first glyph
			// passes AllocateBuilder or AttachBitmap. A follower that fails AttachBitmap clears
			// both flags.
			bool isLigature = !firstIsBase && !allMarks;

			StreamContext glyph = buffer.ListStream();

			int ligatureFlags = (isLigature ? 4 : 0);
			// GenerateCommand is masked to 3 bits, so the id ranges from 0 to 7. The non-ligature
			// case uses id 0 and flags 0.
			int ligatureId = (isLigature ? (buffer.GenerateCommand() & 7) : 0);

			int lastLigatureId = glyph.CleanWindow();
			int lastComponentCount = glyph.ExitComponent();
			int componentsSoFar = lastComponentCount;

			if (isLigature)
			{
				glyph.RebuildTextFile(ligatureId, totalComponentCount);

				if (glyph.UncheckMethod() == 12)
				{
					glyph.ToggleToolbar(7);
				}
			}

			context.ExitFunction(ligatureGlyph, ligatureFlags);

			for (int r = 0; r < componentCount; r++)
			{
				glyph = buffer.ListStream();

				// Glyphs between two matched positions are stepped over with RebuildTextFile. When
				// isLigature is set, each of them gets the new id and a component number shifted
				// past the components already consumed.
				while (buffer.DisablePackage < matchPositions[r + 1])
				{
					if (isLigature)
					{
						int component = glyph.FormatDrive();

						if (component == 0)
						{
							component = lastComponentCount;
						}

						// Example: the first glyph has 2 components, so a skipped glyph at
						// component 1 gets 2-2+1 = 1. If the next matched glyph has 3,
						// componentsSoFar becomes 5 and a later glyph at component 5 gets
						// 5-3+min(5,3) = 5.
						int newComponent = componentsSoFar - lastComponentCount + System.Math.Min(component, lastComponentCount);

						glyph.DeletePane(ligatureId, newComponent);
					}

					buffer.RebuildTextFile();
					glyph = buffer.ListStream();
				}

				lastLigatureId = glyph.CleanWindow();
				lastComponentCount = glyph.ExitComponent();
				componentsSoFar += lastComponentCount;

				buffer.DisablePackage++;
			}

			// After the last component, following glyphs with the same CleanWindow id and a
			// non-zero component are renumbered the same way. The scan stops at the first glyph
			// that differs, or at ViewXmlFile.
			if (!allMarks && lastLigatureId != 0)
			{
				int position = buffer.DisablePackage;
				while (position < buffer.ViewXmlFile)
				{
					if (lastLigatureId != buffer.PrintDrive[position].CleanWindow())
					{
						break;
					}

					int component = buffer.PrintDrive[position].FormatDrive();

					if (component == 0)
					{
						break;
					}

					int newComponent = componentsSoFar - lastComponentCount + System.Math.Min(component, lastComponentCount);

					buffer.PrintDrive[position].DeletePane(ligatureId, newComponent);

					position++;
				}
			}

			return true;
		}
	}
}

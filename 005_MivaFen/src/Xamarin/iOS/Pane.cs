/*
 * Replaces the current item's EditIcon with a value from the PageEditor: either the EditIcon plus
 * a fixed delta, or a table entry picked by coverage index.
 */
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
	class Pane : OutlineTree
	{
		private PageEditor keywordsMap;

		internal Pane (PageEditor activeValues)
		: base ()
		{
			keywordsMap = activeValues;

			return;
		}

		private int GeneratePlugin ()
		{
			return 65535;
		}

		/// <summary>
		/// Returns false when the EditIcon is not covered, when ShowCommand is neither 1 nor 2, or
		/// when the table has no entry at coverageIndex.
		/// </summary>
		public override bool DisconnectWindow (IconEventArgs activeValues)
		{
			bool applied;
			FileProvider current;
			int glyphId;
			int coverageIndex;
			int substitute;
			int delta;
			int mask;
			applied = false;
			current = activeValues.BatchBuildEditor.GeneratePartition ();
			glyphId = current.EditIcon;
			coverageIndex = this.keywordsMap.RemovePackage.ExitToolbox (current.EditIcon);
			if (coverageIndex != -1)
			{
				substitute = -1;
				switch (this.keywordsMap.ShowCommand)
				{
					case 1:
						delta = this.keywordsMap.DeployPlugin;
						mask = GeneratePlugin ();
						// Wraps to 16 bits: 65530 plus 10 gives 65540 & 65535 = 4.
						substitute = (glyphId + delta) & mask;
						break;
					case 2:
						if (coverageIndex >= 0)
						{
							if (coverageIndex < this.keywordsMap.BuildBuilder.Length)
							{
								substitute = this.keywordsMap.BuildBuilder[coverageIndex];
							}
						}
						break;
				}
				if (substitute != -1)
				{
					activeValues.TestDrive (substitute);
					applied = true;
				}

			}

			return applied;
		}
	}
}

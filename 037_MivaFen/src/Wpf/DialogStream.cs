/*
 * Replaces the current glyph with one value chosen by the AspectService's ReduceLine. Value 1 adds
 * SaveView to the glyph value; value 2 reads ReduceAssembly at the coverage index.
 */
namespace MivaFen.Wpf
{
	class DialogStream : EditorManager
	{
		AspectService subtable;

		internal DialogStream(AspectService subtable)
			: base()
		{
			this.subtable = subtable;
		}

		private int GetGlyphIdMask()
		{
			return 65535;
		}

		public override bool ProcessSelection(RegistryEventArgs context)
		{
			bool applied = false;

			StreamContext glyph = context.CleanBuilder.ListStream();

			int glyphId = glyph.ListCondition;

			int coverageIndex = this.subtable.EditPackage.RegisterSolution(glyph.ListCondition);

			if (coverageIndex != -1)
			{
				int substitute = -1;

				switch (this.subtable.ReduceLine)
				{
					case 1:
						int deltaGlyphId = this.subtable.SaveView;

						int mask = this.GetGlyphIdMask();

						// The mask wraps the sum to 16 bits: glyph 65534 plus delta 3 gives 1, and
						// glyph 1 plus delta -2 gives 65535.
						substitute = (glyphId + deltaGlyphId) & mask;
						break;
					case 2:
						if (coverageIndex >= 0 && coverageIndex < this.subtable.ReduceAssembly.Length)
						{
							substitute = this.subtable.ReduceAssembly[coverageIndex];
						}
						break;
				}

				// -1 still means no substitute here. That covers ReduceLine values other than 1
				// and 2, and indices outside ReduceAssembly.
				if (substitute != -1)
				{
					context.ProcessRegistry(substitute);
					applied = true;
				}
			}

			return applied;
		}
	}
}

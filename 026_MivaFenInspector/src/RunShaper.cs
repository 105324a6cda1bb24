namespace MivaFen.Inspector
{
	/// <summary>
	/// Shapes one direction run of a BidiTextRun into a glyph run: each code point becomes the
	/// glyph the font's character map gives it (with the font's switched-on features, as the plain
	/// text run does; 0 when the font has none), advanced by the font's own advance in font units,
	/// with no offsets. The script is taken but no substitution or positioning table is applied.
	/// A right-to-left run is put in visual order and marked, so its words are written with their
	/// text. Space and line break code points keep their code in the break byte that
	/// PaneSerializer splits words at.
	/// </summary>
	internal class RunShaper
	{
		internal PaneSerializer Shape(int[] codePoints, OutlineService font, DirectoryScope direction, TemplateToken script)
		{
			NetworkDictionary face = font.ChangeDomain;
			int count = codePoints.Length;
			VectorTree[] glyphs = new VectorTree[count];
			EmulatorEditor[] positions = new EmulatorEditor[count];
			bool reversed = direction == DirectoryScope.activeMessage;
			for (int i = 0; i < count; i++)
			{
				int codePoint = codePoints[i];
				int glyph = face.AddStub(codePoint, font.TestSelection);
				if (glyph == -1)
				{
					glyph = 0;
				}
				VectorTree info = new VectorTree();
				info.CopyLine = codePoint;
				info.JoinEmulator = glyph;
				info.HidePartition = i;
				if (codePoint == ' ' || codePoint == '\n')
				{
					info.ReduceDialog = (byte)codePoint;
				}
				EmulatorEditor position = new EmulatorEditor();
				position.EditConfig = face.DeployNode(glyph);
				position.RemoveProcess = position.EditConfig;
				int slot = reversed ? count - 1 - i : i;
				glyphs[slot] = info;
				positions[slot] = position;
			}
			PaneSerializer run = new PaneSerializer(glyphs, positions, count);
			run.ToggleDatabase = direction;
			run.ReduceDialog = reversed;
			return run;
		}
	}
}

namespace MivaFen.Inspector
{
	/// <summary>
	/// The glyph buffer of the OpenType shaping code. Its records, positions and cursor are used only
	/// by the shaping files the build leaves out; the build holds the flags field that
	/// VectorTree.ShowConnection sets while it classifies a code point.
	/// </summary>
	internal class PackageSettings
	{
		internal int categorySet;
	}
}

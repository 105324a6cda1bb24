/*
 * Copying clones the parent's PartitionFactory and blend mode but leaves the string null; the
 * default constructor starts at Normal.
 */
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class OutlineCollection
	{
		internal string SMaskTR;
		internal PartitionFactory stack;
		internal PdfBlendMode blendMode;

		internal OutlineCollection()
		{
			blendMode = PdfBlendMode.Normal;
		}

		internal OutlineCollection(OutlineCollection parent)
		{
			stack = new PartitionFactory(parent.stack);
			blendMode = parent.blendMode;
		}
	}
}

/*
 * Bundles a string, an ActivatorSerializer and a PDF blend mode; new instances start at Normal,
 * and copies rebuild the serializer from the source's and copy the mode, not the string.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class DatabaseEditor
	{
		internal string versionAvailable;
		internal ActivatorSerializer previousCancel;
		internal MivaFen.Graphics.PdfBlendMode valuesID;

		internal DatabaseEditor()
		{
			valuesID = MivaFen.Graphics.PdfBlendMode.Normal;
		}

		internal DatabaseEditor(DatabaseEditor source)
		{
			previousCancel = new ActivatorSerializer(source.previousCancel);
			valuesID = source.valuesID;
		}
	}
}

/*
 * Holds a string, an ImageList and a blend mode (Normal by default). Copying builds a new list and
 * copies the mode, but not the string.
 */
namespace MivaFen.Render.Win
{
	internal class FileEditor
	{
		internal string dataSet;
		internal ImageList keywordsList;
		internal MivaFen.Graphics.PdfBlendMode lineList;

		internal FileEditor ()
		{
			lineList = MivaFen.Graphics.PdfBlendMode.Normal;
		}

		internal FileEditor (FileEditor dataSet)
		{
			keywordsList = new ImageList (dataSet.keywordsList);
			lineList = dataSet.lineList;
		}
	}
}

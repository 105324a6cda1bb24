/*
 * Base for tools that hold a path appearance in syncObjectCount and an EditorSet, which is exposed
 * through RebuildToolbar; it only stores them.
 */
using System.Windows;

namespace MivaFen.View.Wpf
{
	internal class DriveLoader : PackageTable
	{
		protected PathVisualAppearance syncObjectCount;
		protected EditorSet previousData;

		internal DriveLoader(PdfDocumentView userDataAvailable)
			: base(userDataAvailable)
		{
		}

		internal EditorSet RebuildToolbar
		{
			get { return previousData; }
			set { previousData = value; }
		}
	}
}

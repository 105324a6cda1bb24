/*
 * Holds a flag and a list of entries fetched from a VectorService, and tests an int array against
 * each entry through PaneStack.JoinVector.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
	class TextFileSettings
	{
		private bool activeValues;

		private List<VectorService.FunctionEditor> urlDisposed;

		public TextFileSettings()
		{
		}

		internal void CheckVector(VectorService activeValues, FunctionSite urlDisposed, bool keywordsMap)
		{
			this.activeValues = keywordsMap;
			// CheckVector must run before CopyPackage, which would otherwise iterate a null list
			// and throw.
			this.urlDisposed = activeValues.ExtractDeployment(0u, activeValues.PublishTreeNode(0u, urlDisposed));
		}

		internal bool CopyPackage(int[] activeValues, int urlDisposed, int keywordsMap, MivaFen.Graphics.Fonts.Otf.OtfFont versionSet)
		{
			// Stops at the first matching entry; an empty list gives false.
			foreach (var urlDisposed2 in this.urlDisposed) {
				if (PaneStack.JoinVector(versionSet, urlDisposed2.activeValues, activeValues, urlDisposed, keywordsMap, this.activeValues)) {
					return true;
				}
			}

			return false;
		}
	}
}

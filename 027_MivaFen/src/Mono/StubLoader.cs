/*
 * Tracks an index into a shared array of OptionsConverter entries, plus a boolean flag that
 * DisposeDomain sets.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
	internal class StubLoader
	{
		private int rootPath;

		private OptionsConverter[] captionCollection;

		private bool addressHeader;

		/// <summary>
		/// Reads the entry after the current index, so the index must stay below the last position.
		/// </summary>
		internal OptionsConverter ProcessDrive => captionCollection[rootPath + 1];

		internal StubLoader(OptionsConverter[] rootPath)
		{
			this.rootPath = 0;
			captionCollection = rootPath;
			addressHeader = false;
		}

		internal StubLoader(StubLoader rootPath)
		{
			captionCollection = rootPath.captionCollection;
			addressHeader = rootPath.addressHeader;
			int findCommand = captionCollection[this.rootPath].FindCommand;
			int findCommand2 = rootPath.captionCollection[rootPath.rootPath].FindCommand;
			// The copy's index starts at 0 and moves by the FindCommand difference: entry 0 at 2
			// and the source entry at 5 give an index of 3.
			if (findCommand < findCommand2)
			{
				this.rootPath += findCommand2 - findCommand;
				return;
			}
			if (findCommand > findCommand2)
			{
				this.rootPath -= findCommand - findCommand2;
			}
		}

		internal void DisposeDomain()
		{
			addressHeader = true;
		}

		internal StubLoader CheckTemplate(int rootPath)
		{
			return null;
		}

		internal StubLoader CloneView(int rootPath)
		{
			return null;
		}

		internal void NavigateImage()
		{
		}

		internal void SearchBitmap()
		{
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}

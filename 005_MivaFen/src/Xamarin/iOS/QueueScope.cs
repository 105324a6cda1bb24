/*
 * Runs the glyph lookups for a buffer. It uses the NetworkProvider cached in the face's
 * ProcessQueue, or builds a new one when none is cached, and returns false when the face is not
 * enabled or nothing could be built.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class QueueScope : PathStream
    {
        #region ctor

        public QueueScope()
        {
        }

        #endregion // ctor

        #region oken methods

        public bool DisconnectForm(FileInfo face, OtfFont font, MenuResolver buffer)
        {
            // A face whose OpenPath is not a ProcessQueue makes this cast throw. A newly built
            // provider is not stored back into the face, so the next call builds it again.
            ProcessQueue shaperData = (ProcessQueue)face.OpenPath;
            if (!shaperData.DeleteAddin)
                return false;

			bool runOneMoreTime = true;
			NetworkProvider glyphPosition = null;
			while (runOneMoreTime)
			{
				runOneMoreTime = false;
                glyphPosition = shaperData.BuildPage;
                if (glyphPosition == null)
				{
					glyphPosition = NetworkProvider.BatchBuildTreeNode(face, font);
					if (glyphPosition == null)
						return false;
				}
			}

			glyphPosition.UpdateGroup(font, buffer);
            return true;
        }

        #endregion // oken methods
    }
}

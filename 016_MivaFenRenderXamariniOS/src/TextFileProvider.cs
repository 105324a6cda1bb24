/*
 * Keeps a reusable chain of EditorAttribute nodes. wrapperMap is a head node at (0, 0, 0) and
 * rootLog is a cursor. SaveLine fills the node after the cursor, reusing it if present, and moves
 * on to it. PrintServer rewinds the cursor so that later calls overwrite nodes without allocating,
 * and ProcessDeployment starts a fresh chain.
 */
using MivaFen.Core;
using MivaFen.Scripts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class TextFileProvider
	{
		private EditorAttribute wrapperMap;

		private EditorAttribute rootLog;

		internal TextFileProvider()
		{
			ProcessDeployment();
		}

		internal EditorAttribute SaveLine(double wrapperMap, double rootLog, int nextPath)
		{
			EditorAttribute editorAttribute = this.rootLog.nextCaption;
			if (editorAttribute == null)
			{
				editorAttribute = (this.rootLog.nextCaption = new EditorAttribute(wrapperMap, rootLog, nextPath));
			}
			else
			{
				editorAttribute.rootLog = wrapperMap;
				editorAttribute.nextPath = rootLog;
				editorAttribute.managerPosition = nextPath;
			}
			// The cursor moves on only after the node is filled, so the returned node is always
			// the new cursor.
			this.rootLog = this.rootLog.nextCaption;
			return editorAttribute;
		}

		internal void PrintServer()
		{
			rootLog = wrapperMap;
		}

		internal void ProcessDeployment()
		{
			rootLog = (wrapperMap = new EditorAttribute(0.0, 0.0, 0));
		}
	}
}

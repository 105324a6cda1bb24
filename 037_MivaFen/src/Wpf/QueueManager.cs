/*
 * Produces a NodeInfo for a FormInvoker, either given directly or fetched by index from the
 * VectorScope's DisconnectEditor.InsertDirectory list. The constructor clears the inherited
 * versionID and rootReason.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class QueueManager : ReferenceFactory
	{
		private VectorScope filterEnabled;

		internal QueueManager(VectorScope urlPosition)
		{
			versionID = 0;
			filterEnabled = urlPosition;
			rootReason = false;
		}

		internal override MenuToken ShowSymbol(int urlPosition)
		{
			return ShowSymbol((FormInvoker) (object) filterEnabled.DisconnectEditor.InsertDirectory[urlPosition]);
		}

		internal MenuToken ShowSymbol(FormInvoker urlPosition)
		{
			return new NodeInfo(urlPosition);
		}
	}
}

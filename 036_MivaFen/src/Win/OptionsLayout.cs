/*
 * A COS object that carries an arbitrary object in CleanMenuItem. Publishing writes nothing, and
 * ToString returns a fixed text from TreeNodeStream.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class OptionsLayout : PdfCosObject
	{
		private object fontDisposed;

		internal OptionsLayout()
		{
		}

		internal OptionsLayout(object previousMessage)
		{
			fontDisposed = previousMessage;
		}

		internal object CleanMenuItem
		{
			get
			{
				return fontDisposed;
			}
			set
			{
				fontDisposed = value;
			}
		}

		public override string ToString()
		{
			return TreeNodeStream.RebuildEmulator(538144);
		}

		internal override void PublishComponent(FileManager previousMessage, long wrapperInitialized)
		{
		}
	}
}

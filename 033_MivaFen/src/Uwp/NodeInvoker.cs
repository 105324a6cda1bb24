/*
 * Pairs a StreamEventArgs with a BitmapStream created once in the constructor; ChangeConfig stores
 * the arguments and resets the stream with the given font, returning true.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp
{
	internal class NodeInvoker
	{
		internal NodeInvoker()
		{
			this._stream = new BitmapStream();
		}

		internal StreamEventArgs BuildStub
		{
			get
			{
				return this._Operator;
			}
		}

		internal BitmapStream CleanActivator
		{
			get
			{
				return this._stream;
			}
		}

		internal bool ChangeConfig(OtfFont font, StreamEventArgs args)
		{
			this._Operator = args;
			this._stream.ChangePartition(font, null, 0u);
			return true;
		}

		private StreamEventArgs _Operator;

		private BitmapStream _stream;
	}
}

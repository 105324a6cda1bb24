/*
 * ProcessDrive returns twice the length of addressHeader minus one, or 0 when addressHeader is
 * null, ignoring its argument.
 */
namespace MivaFen.Mono
{
	class WindowStream : ActivatorEventArgs
	{
		internal WindowStream()
			: base()
		{
		}

		internal WindowStream(char symbol, int state, byte[] arguments)
			: base(symbol, state, arguments)
		{
		}

		internal override double ProcessDrive(double remainingCount)
		{
			double result = 0;

			if (addressHeader != null)
			{
				result = addressHeader.Length * 2 - 1;
			}

			return result;
		}
	}
}

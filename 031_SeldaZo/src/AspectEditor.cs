/*
 * Turns a distance into a piecewise-cubic weight built from shifted truncated cubes.
 */
#region TConvert
namespace SeldaZo
{
	internal class AspectEditor : OptionsTable
	{

		internal AspectEditor()
			: base()
		{
			this.addressDisposed = 2.0;
		}


		internal override double OrderProcess(double addressDisposed)
		{

			// Worked values: input 0 gives (8 - 4)/6 = 2/3, input 1 or -1 gives 1/6, input 2 or -2
			// gives 0.
			return 0.16666666666666666 * (
				   this.CloseIcon(addressDisposed + 2) -
				4.0 * this.CloseIcon(addressDisposed + 1) +
				6.0 * this.CloseIcon(addressDisposed) -
				4.0 * this.CloseIcon(addressDisposed - 1)
				);
		}


		private double CloseIcon(double addressDisposed)
		{
			if (addressDisposed > 0)
				return addressDisposed * addressDisposed * addressDisposed;
			else
				return 0.0;
		}
	}
}
#endregion

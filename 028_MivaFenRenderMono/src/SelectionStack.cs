/*
 * Mutable pair of doubles: ProcessComponent holds x and DisconnectConfig holds y. Both are 0 when
 * the parameterless constructor is used.
 */
namespace MivaFen.Render.Mono
{
	internal class SelectionStack
	{
		#region Fields
		private double x;
		private double y;

		#endregion

		#region Constructors

		internal SelectionStack()
		{
		}

		internal SelectionStack(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

        #endregion

		#region Properties

		internal double ProcessComponent
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		internal double DisconnectConfig
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

        #endregion
	}
}

/*
 * Holds a mutable pair of doubles, exposed as CloseAssistant and LoadImage; the parameterless
 * constructor leaves both at 0.
 */
namespace SeldaZo
{
	internal class DockingPaneContext
	{

		double firstValue;
		double secondValue;
		

		internal DockingPaneContext()
		{

		

		}

		internal DockingPaneContext(double firstValue, double secondValue)
		{
			this.firstValue = firstValue;
			this.secondValue = secondValue;
		}

		internal double CloseAssistant
		{
			get
			{
				return firstValue;
			}
			set
			{
				firstValue = value;
			}
		}

		internal double LoadImage
		{
			get
			{
				return secondValue;
			}
			set
			{
				secondValue = value;
			}
		}

	}
}

/*
 * Gives the internal MethodProvider class a public constructor that performs no setup.
 */
using MivaFen;
using MivaFen.GraphicsModel;

namespace MivaFen.Win
{
	internal partial class MethodProvider
	{
		public MethodProvider()
		{

		}
	}
}

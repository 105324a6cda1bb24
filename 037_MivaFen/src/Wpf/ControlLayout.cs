/*
 * A MenuHelper that holds one string, given to its constructor, and returns it from ToString.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Wpf
{
	internal class ControlLayout : MenuHelper
	{
		protected string currentManager;

		internal ControlLayout(string generator)
		{
			this.currentManager = generator;
		}

		public override string ToString()
		{
			return this.currentManager;
		}
	}
}

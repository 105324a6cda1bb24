/*
 * A FileType subclass whose constructor passes three Network and three WindowType values straight
 * to the base; ReduceCommand is fixed at 1, and SearchMenuItem returns a new instance typed as
 * FileType.
 */
namespace MivaFen.Uwp
{
	internal class EmulatorFactory : FileType
	{


		protected internal EmulatorFactory(Network first, Network second, Network third, WindowType firstType, WindowType secondType, WindowType thirdType) : base(first, second, third, firstType, secondType, thirdType) { }


		internal override int ReduceCommand
		{
			get
			{
				return 1;
			}
		}


		internal static FileType SearchMenuItem(Network first, Network second, Network third, WindowType firstType, WindowType secondType, WindowType thirdType)
		{
			return new EmulatorFactory(first, second, third, firstType, secondType, thirdType);
		}
	}
}

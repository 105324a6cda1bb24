/*
 * Three named integer constants, valued zero through two, with no other members.
 */
namespace MivaFen.Wpf
{
	internal class FunctionList
	{
		internal const int generator = 0;

		internal const int currentManager = 1;

		internal const int parentAddress = 2;
	}
}

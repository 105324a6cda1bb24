/*
 * Five mutable double fields with no behaviour of their own.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class ValueSet
	{
		internal double first;

		internal double second;

		internal double third;

		internal double fourth;

		internal double fifth;
	}
}

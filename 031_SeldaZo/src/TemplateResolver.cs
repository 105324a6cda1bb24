/*
 * Groups integer and floating constants for other code to read by name. groupSource is the
 * negation of groupDestination, validatorNinth is one less than validatorEighth, and
 * validatorThird and validatorFifth share the value 256.
 */
namespace SeldaZo
{
	internal class TemplateResolver
	{
		internal const int groupSource = -1048576;

		internal const int groupDestination = 1048576;

		internal const double amount = 2.220446049250313E-16;

		internal const double thirdSource = 1.4142135623730951;

		internal const int valuesDepth = 32;

		internal const float dataViewLength = 3.1415927f;

		internal const int validatorFirst = 17;

		internal const int validatorSecond = 15;

		internal const int validatorThird = 256;

		internal const int validatorFourth = 8;

		internal const int validatorFifth = 256;

		internal const int validatorSixth = 255;

		internal const int validatorSeventh = 12;

		internal const int validatorEighth = 4096;

		internal const int validatorNinth = 4095;
	}
}

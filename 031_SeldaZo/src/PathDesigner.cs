/*
 * Enumeration of three values, numbered zero to two in declaration order.
 */
namespace SeldaZo
{
	internal enum PathDesigner
	{
		valuesEnabled, optionsCollection, currentMessage, 
	}
}

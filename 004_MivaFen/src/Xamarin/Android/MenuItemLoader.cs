/*
 * Builds a power-curve table in which entry i is (i / (count - 1)) raised to the source's
 * exponent, times maxValue, rounded.
 */
using System;

namespace MivaFen.Xamarin.Android
{
	internal class MenuItemLoader : AssemblySet
	{
	    internal MenuItemLoader(ComponentContext source, int count, int maxValue) : base(source, count, maxValue)
	    {
            double exponent = ComponentContext.ReduceMethod(source.TestAction(0));
	       
	        for (int index = 0; index < count; index++)
	        {
	            // With count 3, exponent 2 and maxValue 100, the entries are 0, 25 and 100.
	            colorToken[index] = (int)Math.Floor(Math.Pow((float)index / (count - 1), exponent) * maxValue + 0.5);
	        }
	    }
	}
}

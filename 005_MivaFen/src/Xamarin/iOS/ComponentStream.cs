/*
 * Extends VectorSerializer with two read-only integer properties and three methods. ProcessIcon
 * builds a BuilderInfo from two integers. ProcessToolbox and HideQueue share one signature, taking
 * three integers, a BuilderInfo and a VectorLoader, and returning a VectorLoader.
 */
using CoreGraphics;

namespace MivaFen.Xamarin.iOS
{
    internal interface ComponentStream : VectorSerializer
    {
        int CheckSymbol { get; }

        int SearchTextFile { get; }

        BuilderInfo ProcessIcon(int previousMessage, int firstColor);

        VectorLoader ProcessToolbox(int previousMessage, int firstColor, int generatorList, BuilderInfo queryInstance, VectorLoader nextCategory);

        VectorLoader HideQueue(int previousMessage, int firstColor, int generatorList, BuilderInfo queryInstance, VectorLoader nextCategory);
    }
}

/*
 * Defines eleven named integer constants with values 0 through 9 for other code to share; urlSet
 * and lastNames both hold 7, so they cannot be told apart.
 */
using CoreGraphics;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
internal class DatabaseConverter
{
internal const int sessionCount = 0;
internal const int activePath = 1;
internal const int filterInitialized = 2;
internal const int parentQuery = 3;
internal const int optionsCollection = 4;
internal const int parentFilter = 5;
internal const int logToken = 6;
internal const int urlSet = 7;
internal const int lastNames = 7;
internal const int wrapper = 8;
internal const int nextPropStore = 9;
}
}

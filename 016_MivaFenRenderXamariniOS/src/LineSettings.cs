/*
 * Defines an internal enum (no access modifier) with three members explicitly numbered 0, 1 and 2.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    enum LineSettings { nodeInitialized = 0, nextData = 1, childId = 2 }
}

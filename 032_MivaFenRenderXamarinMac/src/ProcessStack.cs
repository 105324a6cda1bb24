/*
 * Int-backed enum with 24 consecutive values from 0 to 23; its first four names and values match
 * DeploymentDesigner and its first three match ReferenceCollection.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum ProcessStack : int
    {
        Preview = 0,
        SafeArea = 1,
        CancelBorder = 2,
        CancelBorderMask = 3,
        SeparateTint = 4,
        TintMask = 5,
        PreferredSeparateColor = 6,
        PreferredSeparateColorMask = 7,
        TargetContext = 8,
        PreferredSeparateColorCGJ = 9,
        TintMaskCGJ = 10,
        PreferredSeparateColorMaskCGJ = 11,
        GroupCallback = 12,
        AttemptedColorProperties = 13,
        DrawEntry = 14,
        PropertyTable = 15,
        RenderingIntent = 16,
        Compositor = 17,
        CallbackFrom = 18,
        ProfileEnabled = 19,
        StyleMap = 20,
        ControllerSize = 21,
        Sample = 22,
        /// <summary>
        /// TaskRow is the highest value; an int above 23 still casts without error but names no
        /// member.
        /// </summary>
        TaskRow = 23
    }
}

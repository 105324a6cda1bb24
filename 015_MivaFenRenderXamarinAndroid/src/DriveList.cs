/*
 * Reuses DialogHelper's first three names with values 0 to 2; being a distinct type, converting
 * between them needs casts.
 */
using Android.Graphics;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Resources;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Security;

namespace MivaFen.Render.Xamarin.Android
{
    internal enum DriveList
    {
        keywordsInstance,
        valuesID,
        userDataHandle,
    }
}

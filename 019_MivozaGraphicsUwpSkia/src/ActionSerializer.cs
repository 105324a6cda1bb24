/*
 * Declares three string constants, one private and two internal, and an empty public constructor;
 * the class has no other state or behaviour.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

using SkiaSharp;
using MivaFen.Core;

namespace Mivoza.Graphics.Uwp.Skia
{ 
    internal class ActionSerializer
    {
        private const string version = "15.1.0";
        internal const string colorInitialized = "15.1.0.0";
        internal const string cancelInitialized = "15.1.0";

        public ActionSerializer()
        {

        }
    }
}

/*
 * A mutable holder for one shading vertex, filled in by DatabaseSerializer, which passes its
 * fields by ref to receive a position and a color. They are plain fields because C# cannot pass a
 * property by ref.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Platforms;
using MivaFen.Rendering;
using SkiaSharp;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.NativePath;
using System.Runtime.CompilerServices;

using MivaFen;
using MivaFen.Actions;
using MivaFen.AnnotationSupport.IconAppearance;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Security;
using MivaFen.Core.Security.Filters;
using MivaFen.FileDataProviders;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.CMaps;
using MivaFen.Graphics.Fonts.Metrics;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.ICC;
using MivaFen.Graphics.Images;
using MivaFen.Graphics.Images.CcittFaxHelpers;
using MivaFen.Graphics.Images.DecodeFilters;
using MivaFen.Graphics.Patterns;
using MivaFen.GraphicsOperations;
using MivaFen.GraphicsOperations.TextOperations;
using MivaFen.InteractiveForms;
using MivaFen.InteractiveForms.FieldActions;
using MivaFen.InteractiveForms.Fields;
using MivaFen.Outlines;
using MivaFen.PdfFunctions;
using MivaFen.UsageRights;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class TreeNodeProvider //-V3109
    {
       /// <summary>
       /// The x coordinate, already mapped through the matrix given to the reader.
       /// </summary>
       internal double activeOptions;
       /// <summary>
       /// The y coordinate, mapped the same way.
       /// </summary>
       internal double sessionHeader;
       /// <summary>
       /// Red in 0..1; childWrapper and childData hold green and blue on the same scale.
       /// </summary>
       internal double managerLength;

       internal double childWrapper;
       internal double childData;
    }
}

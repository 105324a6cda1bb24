/*
 * Holds three fixed dotted-number strings as compile-time constants. The two internal ones can be
 * read anywhere in the assembly, while productVersion can be read only inside the class.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Platforms;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.NativePath;
using System.Runtime.CompilerServices;

using MivaFen;
using MivaFen.Actions;
using MivaFen.AnnotationSupport.IconAppearance;
using MivaFen.Core;
using MivaFen.GeneralEnums;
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
    internal class ComponentHelper
    {
	private const string productVersion = "13.2.3";

        /// <summary>
        /// The two internal strings differ only by the trailing ".0" part, so code that compares
        /// them as text finds them unequal.
        /// </summary>
        internal const string sessionHeader = "13.2.3.0";
        internal const string managerLength = "13.2.3";

    }
}

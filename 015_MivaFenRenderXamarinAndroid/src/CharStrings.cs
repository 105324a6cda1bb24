using System;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TemplateConverter
    {
        /// <summary>
        /// Each count is assigned to the property in constructor order; the three values are only
        /// stored, with no checks.
        /// </summary>
        internal TemplateConverter(UInt16 in_count, UInt16 in_countGlyphs, UInt16 in_CountFDArrays)
        {
            this.ViewSymbol = in_count;
            this.ShowForm = in_countGlyphs;
            this.InsertComponent = in_CountFDArrays;
        }
        #region properties
        internal UInt16 ViewSymbol { get; set; }
        internal UInt16 ShowForm { get; set; }
        internal UInt16 InsertComponent { get; set; }
        #endregion
    }

    /// <summary>
    /// Defines how to handle shadings during pdf rendering process.
    /// </summary>
    internal delegate void QueueHelper(GraphicShading sh, PdfRenderingGraphicsState gs);

    /// <summary>
    /// Defines how to handle patterns during pdf rendering process.
    /// </summary>
    internal delegate void Activator(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

    /// <summary>
    /// Maps one double to another, for example a single coordinate or component value.
    /// </summary>
    internal delegate double DeploymentTable(double d);
}

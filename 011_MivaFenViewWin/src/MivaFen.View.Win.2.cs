/*
 * Provides pieces of the Windows viewer: two resource-name constants, a type converter that lets a
 * property editor pick one of four page display layouts by name, and a page tool that places file
 * attachment annotations. The converter's name matching and its list of standard values share one
 * array, so a layout parsed from a string is the same instance the list offers. LineSite gets its
 * view wiring through DockingPaneTree and overrides the base tool's page, location and button
 * hooks. Only CleanMenuItem does work: it copies the view's default attachment appearance onto
 * each new annotation.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View;
using MivaFen.View.Layouts;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win {
    internal class ToolboxProvider
    {
      /// <summary>
      /// Resource-name prefix. The second constant is this prefix followed by a file name, so the
      /// two must change together.
      /// </summary>
      internal const string previousMessage = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.";
      internal const string wrapperInitialized = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.loading.gif";
    }

    internal class TextFileSet : TypeConverter
    {
      /// <summary>
      /// Each converter instance owns its own four layout objects. ConvertFrom and
      /// GetStandardValues both read this array, and its order is the order of the standard values.
      /// </summary>
      private PdfPageDisplayLayout[] layouts = new PdfPageDisplayLayout[4]
      {
        (PdfPageDisplayLayout) new PdfColumnBasedPageDisplayLayout(0),
        (PdfPageDisplayLayout) new PdfColumnBasedPageDisplayLayout(1),
        (PdfPageDisplayLayout) new PdfRowBasedPageDisplayLayout(),
        (PdfPageDisplayLayout) new PdfFixedGridPageDisplayLayout()
      };

      public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      {
        if (sourceType == typeof (string))
          return true;
        return base.CanConvertFrom(context, sourceType);
      }

      public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
      {
        TextFileSet.LayoutNameMatcher matcher = new TextFileSet.LayoutNameMatcher();
        matcher.name = value as string;
        // Picks the first layout whose ToString() equals the input exactly, with case counting. A
        // non-string input leaves name null. If no layout matches, conversion falls back to the
        // base converter.
        PdfPageDisplayLayout displayLayout = ((IEnumerable<PdfPageDisplayLayout>) this.layouts).Where<PdfPageDisplayLayout>(new Func<PdfPageDisplayLayout, bool>(matcher.Matches)).FirstOrDefault<PdfPageDisplayLayout>();
        if (displayLayout != null)
          return (object) displayLayout;
        return base.ConvertFrom(context, culture, value);
      }

      public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
      {
        return true;
      }

      /// <summary>
      /// Exclusive, so only the four layouts count as valid values and free text is not accepted.
      /// </summary>
      public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
      {
        return true;
      }

      public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      {
        return new TypeConverter.StandardValuesCollection((ICollection) this.layouts);
      }

      private sealed class LayoutNameMatcher
      {
        public string name;

        internal bool Matches(PdfPageDisplayLayout layout)
        {
          return layout.ToString() == this.name;
        }
      }
    }

    internal class DockingPaneTree : DeploymentTree
    {
      internal DockingPaneTree(PdfDocumentView view)
        : base(view)
      {
      }
    }

    internal class LineSite : DockingPaneTree
    {
      private PathVisualAppearance appearance;

      internal LineSite(PdfDocumentView view)
        : base(view)
      {
        // The view's default file attachment appearance is captured when the tool is created.
        this.appearance = view.DefaultFileAttachmentAnnotationAppearance;
      }

      internal override bool ConnectImage(Point location, MouseButtons button)
      {
        // The left button returns false; every other button returns true.
        if (button == MouseButtons.Left)
          return false;
        return true;
      }

      internal override void ReplaceWindow(ToolboxAttribute page, Point location, MouseButtons button)
      {
      }

      internal override void RebuildToolbox(ToolboxAttribute page, Point location, MouseButtons button)
      {
      }

      internal override void CleanMenuItem(ToolboxAttribute page, Point location, MouseButtons button)
      {
        if (page == null)
          return;
        // Stores the clicked page in the base field, then converts the click point to page
        // coordinates through that page.
        this.firstValues = page;
        PdfFileAttachmentAnnotation annotation = new PdfFileAttachmentAnnotation();
        annotation.Location = this.firstValues.SelectTemplate(location.X, location.Y);
        SolidBrush fill = this.appearance.Fill;
        if (fill != null)
        {
          annotation.InteriorColor = (PdfColor) new PdfRgbColor((int) fill.Color.R, (int) fill.Color.G, (int) fill.Color.B);
          // Only a translucent fill sets opacity here. Alpha 128 gives 128/255 ≈ 0.502, while
          // alpha 255 leaves opacity as it was.
          if ((int) fill.Color.A < (int) byte.MaxValue)
            ((PdfMarkupAnnotation) annotation).Opacity = (double) fill.Color.A / (double) byte.MaxValue;
        }
        Pen outline = this.appearance.Outline;
        if (outline != null)
        {
          annotation.OutlineColor = (PdfColor) new PdfRgbColor((int) outline.Color.R, (int) outline.Color.G, (int) outline.Color.B);
          ((PdfMarkupAnnotation) annotation).Opacity = (double) outline.Color.A / (double) byte.MaxValue;
        }
        // Hands the finished annotation to the base tool.
        this.BatchBuildIcon(annotation);
      }
    }
}

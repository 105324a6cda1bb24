/*
 * Wraps an annotation's border-style dictionary, either newly made with Type Border or taken from
 * an existing annotation. Style, dash pattern and width are read from and written to entries of
 * that dictionary, and style names come from SelectionResolver.NavigateProcess lookups. Color is
 * not kept in the dictionary: once an annotation is attached through EditAspect, color reads and
 * writes go to that annotation. A color set before attaching is buffered and pushed to the
 * annotation when one is attached.
 */
using System;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Annotations
{
  public class PdfAnnotationBorder
  {
    /// <summary>
    /// PdfCircleAnnotation stores this same dictionary under its BS key, so changes made here show
    /// up in that annotation.
    /// </summary>
    private PdfCosDictionary _node;
    private PdfAnnotation _annotation;
    /// <summary>
    /// Holds a color only while no annotation is attached; after attachment the annotation's own
    /// color is used instead.
    /// </summary>
    private PdfColor _color;

    public PdfAnnotationBorder()
    {
      _node = new PdfCosDictionary();
      _node[PdfNames.Type] = PdfNames.Border;
    }

    internal PdfAnnotationBorder(PdfCosDictionary node)
    {
      _node = node;
    }

    internal PdfCosDictionary ResolveServer
    {
      get
      {
        return _node;
      }
      set
      {
        _node = value;
      }
    }

    internal PdfAnnotation EditAspect
    {
      get
      {
        return _annotation;
      }
      // Attaching pushes any buffered color to the annotation. Setting null detaches the
      // annotation but leaves the field as it was.
      set
      {
        _annotation = value;

        if (_annotation != null)
        {
          if (_color != null)
          {
            _annotation.EditForm(_color);
          }
        }
      }
    }

    public PdfAnnotationBorderStyle Style
    {
      get
      {
        // A missing S entry, or a name that matches none of the lookups, reads as Solid.
        PdfAnnotationBorderStyle result = PdfAnnotationBorderStyle.Solid;

        string styleName = _node.GetKeyValueAsString(PdfNames.S, "");

        if (styleName == SelectionResolver.NavigateProcess(496))
        {
          result = PdfAnnotationBorderStyle.Solid;
        }
        else if (styleName == SelectionResolver.NavigateProcess(24223))
        {
          result = PdfAnnotationBorderStyle.Dashed;
        }
        else if (styleName == SelectionResolver.NavigateProcess(135272))
        {
          result = PdfAnnotationBorderStyle.Beveled;
        }
        else if (styleName == SelectionResolver.NavigateProcess(78213))
        {
          result = PdfAnnotationBorderStyle.Inset;
        }
        else if (styleName == SelectionResolver.NavigateProcess(24195))
        {
          result = PdfAnnotationBorderStyle.Underline;
        }

        return result;
      }
      set
      {
        // Starting from the Solid name means an enum value outside the switch is written as Solid.
        string styleName = SelectionResolver.NavigateProcess(496);

        switch (value)
        {
          case PdfAnnotationBorderStyle.Solid:
            styleName = SelectionResolver.NavigateProcess(496);
            break;
          case PdfAnnotationBorderStyle.Dashed:
            styleName = SelectionResolver.NavigateProcess(24223);
            break;
          case PdfAnnotationBorderStyle.Beveled:
            styleName = SelectionResolver.NavigateProcess(135272);
            break;
          case PdfAnnotationBorderStyle.Inset:
            styleName = SelectionResolver.NavigateProcess(78213);
            break;
          case PdfAnnotationBorderStyle.Underline:
            styleName = SelectionResolver.NavigateProcess(24195);
            break;
        }

        _node[PdfNames.S] = new PdfCosName(styleName);

      }

    }

    public double[] DashPattern
    {
      get
      {
        double[] resultValue = null;
        // If D is absent or is not an array, the property returns null rather than an empty
        // pattern.
        PdfCosArray dashArray = _node[PdfNames.D] as PdfCosArray;

        if (dashArray != null)
        {
          resultValue = dashArray.PublishToolbox();
        }

        return resultValue;

      }
      set
      {

        if (value != null)
        {
          _node[PdfNames.D] = new PdfCosArray(value);
        }
        else
        {
          // A null value stores nothing; it passes a looked-up name to RegisterLine on the
          // dictionary.
          _node.RegisterLine(SelectionResolver.NavigateProcess(24223));
        }
      }
    }

    public double Width
    {
      get
      {
        return _node.UpdateAssistant(SelectionResolver.NavigateProcess(13143), 1);
      }
      set
      {

        // Negative widths are rejected. Zero is allowed, and with zero width PdfCircleAnnotation
        // skips both the stroke color and the line width.
        if (value < 0)
        {
          throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(626415));
        }

        _node[PdfNames.W] = new PdfCosNumber(value);

      }
    }

    public PdfColor Color
    {
      get
      {

        // Without an annotation the buffered field is returned; with one, the color comes from
        // DisableConfig, which PdfCircleAnnotation also reads as its border color.
        if (_annotation == null)
        {
          return _color;
        }

        return _annotation.DisableConfig();
      }
      set
      {

        if (_annotation != null)
        {
          _annotation.EditForm(value);
        }
        else
        {
          _color = value;
        }
      }
    }

  }

}

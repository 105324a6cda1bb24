using System;
using System.Linq;
using System.IO;

using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

using MivaFen.Wpf;

namespace MivaFen.Forms
{
  /// <summary>
  /// The PdfPushButtonWidget.
  /// </summary>
  public class PdfPushButtonWidget : PdfFieldWidget
  {
    /// <summary>
    /// Cached wrappers for the AP R and D streams, kept in step with the dictionary by their
    /// setters and refilled by AddQueue.
    /// </summary>
    private PdfAnnotationAppearance rolloverAppearance;

    private PdfAnnotationAppearance downAppearance;

    /// <summary>
    /// Icon form object mirrored by MK I; DrawIcon scales from its own Width and Height, so it must
    /// be non-null there.
    /// </summary>
    private PdfFormXObject icon;

    /// <summary>
    /// Drawn icon size, which can differ from the icon's own size; a zero width or height
    /// suppresses icon drawing.
    /// </summary>
    private PdfSize iconSize;

    /// <summary>
    /// Initializes a new instance of the PdfPushButtonWidget class.
    /// </summary>
    public PdfPushButtonWidget()
    {
      // Only the public constructor sets a light-gray background; the loading constructor sets no
      // background here.
      BackgroundColor = PdfRgbColor.LightGray;
    }

    internal PdfPushButtonWidget(PdfCosDictionary dictionary, bool load)
      : base(dictionary, load)
    {
    }

    /// <summary>
    /// Null when the owning field is not a PdfPushButtonField.
    /// </summary>
    internal PdfPushButtonField CloseStub
    {
      get { return Field as PdfPushButtonField; }
    }

    /// <summary>
    /// Gets or sets the rollover appearance.
    /// </summary>
    public PdfAnnotationAppearance RolloverAppearance
    {
      get
      {
        return rolloverAppearance;
      }

      set
      {
        // Reference comparison: assigning the same object again writes nothing, and these
        // appearance setters never call ShowNode.
        if (!object.ReferenceEquals(rolloverAppearance, value))
        {
          rolloverAppearance = value;

          // A non-null value creates the AP dictionary on demand; null removes only the R entry
          // and drops AP once it is left empty, so N and D survive.
          if (rolloverAppearance != null)
          {
            PdfCosDictionary ap = SearchConnection[PdfNames.AP] as PdfCosDictionary;
            if (ap == null)
            {
              ap = new PdfCosDictionary();
              SearchConnection[PdfNames.AP] = ap;
            }

            ap[PdfNames.R] = rolloverAppearance.ContentStreamContainer;
          }
          else
          {
            PdfCosDictionary ap = SearchConnection[PdfNames.AP] as PdfCosDictionary;
            if (ap != null)
            {
              ap[PdfNames.R] = null;

              if (ap.Count == 0)
              {
                SearchConnection[PdfNames.AP] = null;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the down appearance.
    /// </summary>
    public PdfAnnotationAppearance DownAppearance
    {
      get
      {
        return downAppearance;
      }

      set
      {
        // Same pattern as RolloverAppearance, under the D key.
        if (!object.ReferenceEquals(downAppearance, value))
        {
          downAppearance = value;

          if (downAppearance != null)
          {
            PdfCosDictionary ap = SearchConnection[PdfNames.AP] as PdfCosDictionary;
            if (ap == null)
            {
              ap = new PdfCosDictionary();
              SearchConnection[PdfNames.AP] = ap;
            }

            ap[PdfNames.D] = downAppearance.ContentStreamContainer;
          }
          else
          {
            PdfCosDictionary ap = SearchConnection[PdfNames.AP] as PdfCosDictionary;
            if (ap != null)
            {
              ap[PdfNames.D] = null;

              if (ap.Count == 0)
              {
                SearchConnection[PdfNames.AP] = null;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the highlight mode.
    /// </summary>
    public PdfPushButtonHighlightMode HighlightMode
    {
      get
      {
        PdfPushButtonHighlightMode result = PdfPushButtonHighlightMode.None;

        // A missing entry, or a string matching none of the three comparisons, yields None.
        string mode = SearchConnection.DetachIcon(MemoryInfo.BatchBuildMethod(26062), "");

        if (mode == MemoryInfo.BatchBuildMethod(35215))
        {
          result = PdfPushButtonHighlightMode.Invert;
        }
        else if (mode == MemoryInfo.BatchBuildMethod(13336))
        {
          result = PdfPushButtonHighlightMode.Outline;
        }
        else if (mode == MemoryInfo.BatchBuildMethod(986))
        {
          result = PdfPushButtonHighlightMode.Push;
        }

        return result;
      }
      set
      {
        SearchConnection[PdfNames.H] = new PdfCosName(MemoryInfo.BatchBuildMethod(202) + value.ToString().Substring(0, 1));
      }
    }

    /// <summary>
    /// Gets or sets the caption.
    /// </summary>
    public string Caption
    {
      get
      {
        string result = "";
        PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
        // An empty string stands for both a missing MK dictionary and a missing caption entry.
        if (mk != null)
        {
          result = mk.DetachIcon(MemoryInfo.BatchBuildMethod(16605), "");
        }
        return result;
      }
      set
      {
        if (!string.IsNullOrEmpty(value))
        {
          PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
          if (mk == null)
          {
            mk = new PdfCosDictionary();
            SearchConnection[PdfNames.MK] = mk;
          }

          mk[PdfNames.CA] = new PdfCosString(value);
        }
        else
        {
          PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
          if (mk != null)
          {
            mk[PdfNames.CA] = null;

            if (mk.Count == 0)
            {
              SearchConnection[PdfNames.MK] = null;
            }
          }
        }

        // The appearance is rebuilt on every assignment, even when the caption is unchanged.
        ShowNode(true);
      }
    }

    /// <summary>
    /// Gets or sets the icon.
    /// </summary>
    public PdfFormXObject Icon
    {
      get
      {
        return icon;
      }

      set
      {
        if (!object.ReferenceEquals(icon, value))
        {
          icon = value;

          if (icon != null)
          {
            // The icon's own size is copied only when no size is set or both sides are 0, so an
            // explicit IconSize survives an icon change; clearing the icon keeps iconSize.
            if (iconSize == null || (iconSize.Height == 0 && iconSize.Width == 0))
            {
              iconSize = new PdfSize(icon.Width, icon.Height);
            }

            PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
            if (mk == null)
            {
              mk = new PdfCosDictionary();
              SearchConnection[PdfNames.MK] = mk;
            }

            mk[PdfNames.I] = value.ContentStreamContainer;
          }
          else
          {
            PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
            if (mk != null)
            {
              mk[PdfNames.I] = null;

              if (mk.Count == 0)
              {
                SearchConnection[PdfNames.MK] = null;
              }
            }
          }

          ShowNode(true);
        }
      }
    }

    /// <summary>
    /// Gets or sets the size of the icon.
    /// </summary>
    public PdfSize IconSize
    {
      get
      {
        return iconSize;
      }

      set
      {
        // Reference comparison, so a new PdfSize with equal values still triggers a redraw; null
        // is accepted and stops icon drawing.
        if (!object.ReferenceEquals(iconSize, value))
        {
          iconSize = value;
          ShowNode(true);
        }
      }
    }

    /// <summary>
    /// Indicates how to position caption relative to icon.
    /// </summary>
    public PdfPushButtonIconLayout IconLayout
    {
      get
      {
        PdfPushButtonIconLayout result = PdfPushButtonIconLayout.NoIcon;

        PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;

        // NoIcon is reported when MK is missing; if MK lacks the entry, the value defaults to 0
        // cast to the enum.
        if (mk != null)
        {
          result = (PdfPushButtonIconLayout)mk.AddQueue(MemoryInfo.BatchBuildMethod(138055), 0);
        }

        return result;
      }
      set
      {
        // The comparison goes through the getter, so setting the layout already stored does
        // nothing; the setter creates MK if needed.
        if (IconLayout != value)
        {
          PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
          if (mk == null)
          {
            mk = new PdfCosDictionary();
            SearchConnection[PdfNames.MK] = mk;
          }

          mk[PdfNames.TP] = new PdfCosNumber((int)value);

          ShowNode(true);
        }
      }
    }

    /// <summary>
    /// Gets or sets the horizontal text alignment.
    /// </summary>
    public PdfStringHorizontalAlign Align
    {
      get
      {
        // Defaults to 1 cast to the enum when the entry is absent.
        return (PdfStringHorizontalAlign)SearchConnection.AddQueue(MemoryInfo.BatchBuildMethod(138062), 1);
      }
      set
      {
        if (value != Align)
        {
          SearchConnection[PdfNames.Q] = new PdfCosNumber((int)value);
          ShowNode(true);
        }
      }
    }

    internal override void AddQueue()
    {
      base.AddQueue();

      PdfCosDictionary ap = SearchConnection[PdfNames.AP] as PdfCosDictionary;
      if (ap != null)
      {
        PdfCosStream n = ap[PdfNames.N] as PdfCosStream;
        if (n != null)
        {
          appearance = new PdfAnnotationAppearance(n);
        }

        PdfCosStream r = ap[PdfNames.R] as PdfCosStream;
        if (r != null)
        {
          rolloverAppearance = new PdfAnnotationAppearance(r);
        }

        PdfCosStream d = ap[PdfNames.D] as PdfCosStream;
        if (d != null)
        {
          downAppearance = new PdfAnnotationAppearance(d);
        }
      }

      PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
      if (mk != null)
      {
        PdfCosStream i = mk[PdfNames.I] as PdfCosStream;
        if (i != null)
        {
          icon = new PdfFormXObject(i);
          // Unlike the Icon setter, only a null size is replaced here, so a loaded 0x0 size stays
          // and suppresses icon drawing.
          if (iconSize == null)
          {
            iconSize = new PdfSize(icon.Width, icon.Height);
          }
        }
      }
    }

    internal override void ShowNode(bool force)
    {
      // When the rectangle reports AttachEmulator, nothing is rebuilt and hasStandardAppearance
      // keeps its previous value.
      if (RemoveContext.AttachEmulator)
      {
        return;
      }

      PdfStandardRectangle rect = RemoveContext;

      int rotation = Rotation;
      double width = rect.Width;
      double height = rect.Height;

      // Quarter-turn rotations swap the appearance box: a 100 by 20 rectangle at rotation 90
      // yields a 20 by 100 appearance.
      if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
      {
        double temp = width;
        width = height;
        height = temp;
      }

      NormalAppearance = new PdfAnnotationAppearance(width, height);
      NormalAppearance.Graphics.AttachEmulator();

      // The matrix from CleanConfig is stored on the appearance stream dictionary before its
      // content is drawn.
      PdfCosArray matrix = CleanConfig();
      appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
      DrawAppearance(appearance, MemoryInfo.BatchBuildMethod(15867));

      hasStandardAppearance = true;
    }

    private void DrawAppearance(PdfAnnotationAppearance target, string appearanceState)
    {
      double w = target.Width;
      double h = target.Height;

      HideVector(target);

      // margin[0] and margin[2] are taken from the width, and margin[1] and margin[3] from the
      // height: with w 100, h 20 and all margins 1, the region passed on starts at (1,1) and is 98
      // by 18.
      double[] margin = BuildMethod(target, appearanceState == MemoryInfo.BatchBuildMethod(23570));
      PathManager.BuildRegistry(target.Graphics.CloseConnection.InternalStream, margin[0], margin[1], w - margin[0] - margin[2], h - margin[1] - margin[3], 0.0);
      PathManager.EnableContext(target.Graphics.CloseConnection.InternalStream);
      string caption = Caption;

      // Unless the layout is IconOnly, a missing font or caption ends drawing here, after the
      // background and border; an icon, if any, is drawn centred before the stream is closed.
      if (IconLayout != PdfPushButtonIconLayout.IconOnly)
      {
        if (Font == null || string.IsNullOrEmpty(caption))
        {
          if (icon != null && iconSize != null && IconLayout != PdfPushButtonIconLayout.NoIcon && iconSize.Width > 0 && iconSize.Height > 0)
          {
            DrawIcon(target.Graphics.CloseConnection.InternalStream, target.FindNetwork(icon.CosDictionary), (target.Width - iconSize.Width) / 2, (target.Height - iconSize.Height) / 2, iconSize.Width, iconSize.Height);
          }
          target.Graphics.CompressAndClose();
          return;
        }
      }

      double cy = 0;
      double cx = 0;
      double captionWidth = 0;

      EmulatorDictionary captionDevice = null;

      // When the layout is not IconOnly, reaching here means Font is set and the caption is
      // non-empty, so captionFont is non-null and captionDevice gets assigned before the caption
      // is drawn below.
      PdfFont captionFont = appearanceFont != null ? appearanceFont : Font;
      if (captionFont != null)
      {
        if (IconLayout != PdfPushButtonIconLayout.IconOnly)
        {
          captionFont.BatchBuildXmlFile(caption);

          // The font is registered in the appearance resources under its SelectStore key, and
          // ProcSet is replaced with a fresh array on each draw.
          PdfCosDictionary resources = target.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
          if (resources == null)
          {
            resources = new PdfCosDictionary();
            target.ContentStreamContainer[PdfNames.Resources] = resources;
          }

          PdfCosDictionary fontsDictionary = resources[PdfNames.Font] as PdfCosDictionary;
          if (fontsDictionary == null)
          {
            fontsDictionary = new PdfCosDictionary();
            resources[PdfNames.Font] = fontsDictionary;
          }

          fontsDictionary[captionFont.SelectStore] = captionFont.CosFont;

          PdfCosArray procset = new PdfCosArray();
          procset.Add(PdfNames.PDF);
          procset.Add(PdfNames.Text);
          procset.Add(PdfNames.ImageC);
          procset.Add(PdfNames.ImageB);
          procset.Add(PdfNames.ImageI);
          resources[PdfNames.ProcSet] = procset;

          PackageInvoker.BatchBuildMethod(target.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24689));

          string script = DetachIcon(captionFont, null, TextColor);
          // A font size of 0 is replaced by 10 and the script is regenerated, which changes the
          // font object itself for later draws.
          if (captionFont.Size == 0)
          {
            captionFont.Size = 10;
            script = DetachIcon(captionFont, null, TextColor);
          }

          PackageInvoker.BatchBuildMethod(target.Graphics.CloseConnection.InternalStream, script + MemoryInfo.BatchBuildMethod(24582));

          // The vertical start centres the Font height: h 20 and ToggleAspect 8 give cy 6; a
          // negative result is clamped to 1.
          cy = (h - Font.ToggleAspect) / 2;

          if (cy < 0)
          {
            cy = 1;
          }

          captionDevice = EmulatorDictionary.OpenDevice(caption, captionFont, field.TextDirection);
          captionWidth = captionDevice.CheckBuilder();

          // The first formula is kept only when Align matches no case. With w 100, captionWidth 40
          // and margin[2] 1, Center gives 30 and Right gives 100 - 3 - 40 = 57; Left takes the
          // larger of twice margin[0] and 2.
          cx = (w - (margin[0] + 2) - (margin[1] + 2) - captionWidth) / 2;
          switch (Align)
          {
            case PdfStringHorizontalAlign.Left:
            case PdfStringHorizontalAlign.Justified:
              cx = Math.Max(margin[0] * 2, 2);
              break;
            case PdfStringHorizontalAlign.Center:
              cx = (w - captionWidth) / 2;
              break;
            case PdfStringHorizontalAlign.Right:
              cx = w - (margin[2] + 2) - captionWidth;
              break;
          }
        }
      }

      // Icons are drawn before the caption, so with IconOverlay the text paints over the icon; a
      // non-positive icon size skips the icon but not the caption.
      if (icon != null && iconSize != null)
      {
        if (iconSize.Width > 0 && iconSize.Height > 0)
        {
          switch (IconLayout)
          {
            case PdfPushButtonIconLayout.NoIcon:
                break;
            case PdfPushButtonIconLayout.IconTop:
                {
                  string key = target.FindNetwork(icon.CosDictionary);
                  // With h 40, ToggleAspect 10 and icon height 20, IconTop places the icon at 5
                  // and the caption at 36; IconBottom places the icon at 16 and the caption at 6.
                  double top = (h - Font.ToggleAspect - iconSize.Height) / 2;
                  DrawIcon(target.Graphics.CloseConnection.InternalStream, key, (target.Width - iconSize.Width) / 2, top, iconSize.Width, iconSize.Height);
                  cy = top + iconSize.Height + Font.ToggleAspect + 1;
                }

                break;
            case PdfPushButtonIconLayout.IconBottom:
                {
                  string key = target.FindNetwork(icon.CosDictionary);
                  double top = (h - Font.ToggleAspect - iconSize.Height) / 2 + Font.ToggleAspect + 1;
                  DrawIcon(target.Graphics.CloseConnection.InternalStream, key, (target.Width - iconSize.Width) / 2, top, iconSize.Width, iconSize.Height);
                  cy = top - Font.ToggleAspect;
                }

                break;
            case PdfPushButtonIconLayout.IconLeft:
                {
                  string key = target.FindNetwork(icon.CosDictionary);
                  double top = (h - iconSize.Height) / 2;

                  // With Left, the icon takes cx and the caption moves right by the icon width
                  // plus 1. With Center, the icon starts half its width left of the old cx and the
                  // caption starts half the icon width plus 1 right of it. With Right, the icon
                  // sits just left of the caption and cx stays.
                  switch (Align)
                  {
                    case PdfStringHorizontalAlign.Left:
                    case PdfStringHorizontalAlign.Justified:
                        DrawIcon(target.Graphics.CloseConnection.InternalStream, key, cx, top, iconSize.Width, iconSize.Height);
                        cx = cx + iconSize.Width + 1;
                        break;
                    case PdfStringHorizontalAlign.Center:
                        DrawIcon(target.Graphics.CloseConnection.InternalStream, key, cx -iconSize.Width/2, top, iconSize.Width, iconSize.Height);
                        cx = cx + iconSize.Width / 2 + 1;
                        break;
                    case PdfStringHorizontalAlign.Right:
                        DrawIcon(target.Graphics.CloseConnection.InternalStream, key, cx - iconSize.Width - 1, top, iconSize.Width, iconSize.Height);
                        break;
                  }
                }

                break;
            case PdfPushButtonIconLayout.IconRight:
                {
                  string key = target.FindNetwork(icon.CosDictionary);
                  double top = (h - iconSize.Height) / 2;

                  // For IconRight, the caption moves left by half or all of the icon width for
                  // Center or Right, and the icon then follows the caption's end plus 1.
                  switch (Align)
                  {
                      case PdfStringHorizontalAlign.Left:
                      case PdfStringHorizontalAlign.Justified:
                        DrawIcon(target.Graphics.CloseConnection.InternalStream, key, cx + captionWidth + 1, top, iconSize.Width, iconSize.Height);
                        break;
                      case PdfStringHorizontalAlign.Center:
                        cx -= iconSize.Width/2;
                        DrawIcon(target.Graphics.CloseConnection.InternalStream, key, cx + captionWidth + 1, top, iconSize.Width, iconSize.Height);
                        break;
                      case PdfStringHorizontalAlign.Right:
                        cx -= iconSize.Width;
                        DrawIcon(target.Graphics.CloseConnection.InternalStream, key, cx + captionWidth + 1, top, iconSize.Width, iconSize.Height);
                        break;
                  }
                }

                break;
            case PdfPushButtonIconLayout.IconOnly:
            case PdfPushButtonIconLayout.IconOverlay:
                {
                  string key = target.FindNetwork(icon.CosDictionary);
                  DrawIcon(target.Graphics.CloseConnection.InternalStream, key, (target.Width - iconSize.Width) / 2, (target.Height - iconSize.Height) / 2, iconSize.Width, iconSize.Height);
                }

                break;
          }
        }
      }

      // IconOnly skips the caption even when a font and caption exist; otherwise the caption
      // starts at (cx, cy) as adjusted by the icon layout.
      if (IconLayout != PdfPushButtonIconLayout.IconOnly)
      {
        PackageInvoker.GenerateIcon(target.Graphics.CloseConnection.InternalStream, new double[] { cx, cy });
        PackageInvoker.BatchBuildMethod(target.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24737));

        // draw caption
        captionDevice.ReplaceFile(target.Graphics.CloseConnection.InternalStream, target.Graphics.LoadDisk, target.Graphics.ConnectPath, 0);

        PackageInvoker.BatchBuildMethod(target.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24751));
      }

      // The stream is closed on both exits, here and in the early return.
      target.Graphics.CompressAndClose();
    }

    /// <summary>
    /// Emits a translation to (x, y), then a scale of width/icon.Width by height/icon.Height, each
    /// followed by the same emitted string, before using iconKey: a 50 by 50 icon drawn at 25 by 25
    /// is scaled by 0.5. It reads the icon field, so callers check it first.
    /// </summary>
    private void DrawIcon(Stream stream, string iconKey, double x, double y, double width, double height)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24539));
      PackageInvoker.GenerateIcon(stream, new double[] { 1, 0, 0, 1, x, y });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24303));

      PackageInvoker.GenerateIcon(stream, new double[] { (width / icon.Width), 0, 0, (height / icon.Height), 0, 0 });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24303));

      PackageInvoker.BatchBuildMethod(stream, iconKey + MemoryInfo.BatchBuildMethod(24312));
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24321));
    }
  }
}

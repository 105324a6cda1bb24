/*
 * Draws a page's render list onto a surface by walking its linked command nodes and passing each
 * one to an IGraphicRenderer. Both entry points run in the same order: prepare a surface,
 * initialise the renderer with a page matrix and scale, walk the list in DeleteNode, then release
 * the renderer. RenderSurface works on a surface and settings from the caller. RenderTile wraps
 * the caller's int array as a tile surface. Pattern commands share renderingCache across walks,
 * and a volatile flag lets another thread stop a walk between nodes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Rendering.Core.PdfRenderNode;
using MivaFen.Render.Mono;

namespace MivaFen.Rendering
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class PdfTileRenderer
  {
    #region Variables

    /// <summary>
    /// Passed to SetThreadID on the renderer before each initialisation.
    /// </summary>
    int threadID;
    /// <summary>
    /// Thread count given to the RegistryTable that SelectTreeNode creates when no renderer has
    /// been set.
    /// </summary>
    int threadCount;
    PdfMatrix renderingMatrix;
    int tileID;
    protected bool enableRenderingCache;


    /// <summary>
    /// Handed to EndPatternTile and RenderPattern, so pattern results outlive a single walk until
    /// Reset clears them.
    /// </summary>
    Dictionary<object, object> renderingCache;
    /// <summary>
    /// Volatile so a write from CancelRendering on another thread is seen by the loop in
    /// DeleteNode.
    /// </summary>
    volatile bool isCancelled;

    /// <summary>
    /// Created as a RegistryTable by SelectTreeNode or RenderTile only while still null; a renderer
    /// that is already set is kept and reused on later calls.
    /// </summary>
    protected IGraphicRenderer graphicRenderer;

    protected PdfRenderNodeProvider renderNodeProvider;

    /// <summary>
    /// Raised after every 500th node that DeleteNode processes; nodes skipped by the render filters
    /// are not counted.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public TileRenderingProgress TileRenderingProgress;
    #endregion

    #region Constructors
    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfTileRenderer(int threadID, int threadCount)
    {
      enableRenderingCache = false;
      renderingCache = new Dictionary<object, object>();
      renderingMatrix = new PdfMatrix();
      this.threadID = threadID;
      this.threadCount = threadCount;
      this.renderNodeProvider = new PdfRenderNodeProvider();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfTileRenderer(int threadID, int threadCount, bool enableRenderingCache)
        : this(threadID, threadCount)
    {
      this.enableRenderingCache = enableRenderingCache;
    }

    /// <summary>
    /// Stores the dictionary as given, so renderers built with the same one share pattern entries,
    /// and a Reset on any of them clears it for all. renderNodeProvider is left unset here, so
    /// RenderNodeProvider must be assigned before a walk, because DeleteNode calls it for every
    /// processed node.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfTileRenderer(int threadID, int threadCount, Dictionary<object, object> renderingCache)
    {
      this.renderingCache = renderingCache;
      renderingMatrix = new PdfMatrix();
      this.threadID = threadID;
      this.threadCount = threadCount;
    }

    #endregion

    #region Properties

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IGraphicRenderer GraphicRenderer
    {
      get
      {
        return graphicRenderer;
      }
      set
      {
        graphicRenderer = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfRenderNodeProvider RenderNodeProvider
    {
      get
      {
        return renderNodeProvider;
      }
      set
      {
        renderNodeProvider = value;
      }
    }
    #endregion

    #region Methods
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Reset()
    {
      renderingCache.Clear();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void RenderSurface(PdfRenderingSurface rs, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, PdfRendererSettings settings, PdfRenderList renderList, int rotation, double userUnit)
    {
      // The three steps must run in this order: DeleteNode draws through the renderer that
      // SelectTreeNode initialises, and UncheckNode releases it.
      SelectTreeNode(rs, pageImageBounds, initialClipRectangle, pageBox, settings, rotation, userUnit);
      DeleteNode(renderList.Root, settings);
      UncheckNode();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void RenderTile(int tileID, int[] tileSurface, BoundingBox pageImageBounds, PdfStandardRectangle pageBox, int pageRotation, int x, int y, int width, int height, double scaleX, double scaleY, PdfRenderList renderList, PdfRendererSettings rendererSettings)
    {
      this.tileID = tileID;
      BoundingBox displayRectangle = new BoundingBox(x, y, x + width, y + height);

      PdfRenderingSurface rs = null;
      // A renderer created here is told to use one thread. A renderer of any other type that is
      // already set gets rotation 0 in place of pageRotation.
      if (graphicRenderer == null)
      {
        graphicRenderer = new RegistryTable(1, rendererSettings);
      }
      else if (!(graphicRenderer is RegistryTable))
      {
        pageRotation = 0;
      }

      // The tile surface wraps the caller's tileSurface array at (x, y) with the given width and
      // height.
      rs = graphicRenderer.CreatePreferredSurface(tileSurface, x, y, width, height);
      graphicRenderer.SetThreadID(this.threadID);
      rs.Clear(rendererSettings.BackgroundColor);

      PdfMatrix matrix = graphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, pageRotation);
      // The scale is passed directly as scaleX and scaleY rather than derived from a resolution.
      graphicRenderer.Init(rs, matrix, pageImageBounds, null, pageBox, renderList.BatchBuildTeltanex, scaleX, scaleY, true);

      // These settings are built from scaleX*72 and scaleY*72, the inverse of DeleteNode's
      // division by 72 (scale 2 gives 144, which gives 2 again). The text, graphics and image
      // filters therefore come from this new object, not from rendererSettings.
      DeleteNode(renderList.Root, new PdfRendererSettings(scaleX * 72, scaleY * 72));

      graphicRenderer.Release();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void CancelRendering()
    {
      // Sets the flag that DeleteNode checks at the top of each iteration, so a walk on another
      // thread stops before its next node. Nothing shown clears the flag, so later walks on this
      // instance stop at once.
      isCancelled = true;
    }

    /// <summary>
    /// Prepares the surface and the renderer for RenderSurface. NavigateLine is set to the inverse
    /// of ClearServer; the surfaces' conversion methods use it to decide whether partly transparent
    /// pixels are blended onto white.
    /// </summary>
    internal virtual void SelectTreeNode(PdfRenderingSurface rs, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, PdfRendererSettings settings, int rotation, double userUnit)
    {
      rs.Clear(settings.BackgroundColor);
      rs.NavigateLine = !settings.ClearServer;
      // Moves the bounds to the origin and keeps their size, e.g. (100, 50, 700, 850) becomes (0,
      // 0, 600, 800). These shifted bounds go to both the surface and Init.
      pageImageBounds.X2 -= pageImageBounds.X1;
      pageImageBounds.Y2 -= pageImageBounds.Y1;
      pageImageBounds.X1 = 0;
      pageImageBounds.Y1 = 0;
      rs.Bounds = pageImageBounds;

      if (graphicRenderer == null)
      {
        graphicRenderer = new RegistryTable(this.threadCount, settings);
      }

      graphicRenderer.SetThreadID(this.threadID);
      PdfMatrix matrix = graphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);

      // The scale on each axis is userUnit times resolution over 72; with userUnit 1 and DpiX 144
      // the x scale is 2.
      graphicRenderer.Init(rs, matrix, pageImageBounds, initialClipRectangle, pageBox, rotation, userUnit * settings.DpiX / 72, userUnit * settings.DpiY / 72, settings.SnapRectanglesToGrid);
    }

    internal virtual void UncheckNode()
    {
      graphicRenderer.Release();
    }

    /// <summary>
    /// Walks from root until a null node or a ParseComplete command, sending each known command to
    /// the renderer; any other command is passed over. sx and sy, the resolution over 72, go to
    /// soft masks and transparency groups. The renderer must already be initialised.
    /// </summary>
    internal virtual void DeleteNode(PdfRenderNode root, PdfRendererSettings renderSettings)
    {
      double sx = renderSettings.DpiX / 72;
      double sy = renderSettings.DpiY / 72;

      int e_count = 0;

      while ((root != null) && (root.Command != PdfRenderCommand.ParseComplete))
      {
        // Checked before each node, so cancellation takes effect between commands, never in the
        // middle of one.
        if (this.isCancelled) break;

        switch (root.Command)
        {
          case PdfRenderCommand.SaveGraphicsState:
            {
              graphicRenderer.SaveGraphicsState(root);
            }
            break;
          case PdfRenderCommand.RestoreGraphicsState:
            {
              graphicRenderer.RestoreGraphicsState(root);
            }
            break;
          case PdfRenderCommand.SetBlendMode:
            {
              graphicRenderer.SetBlendMode(root);
            }
            break;
          case PdfRenderCommand.StrokePath:
            {
              // Bit 0 of Flags marks a path as text, which RenderText governs; other paths follow
              // RenderGraphics. A filtered node moves on through root.Next, bypassing GetNextNode
              // and the progress counter.
              if ((root.Flags & 1) == 1)
              {
                if (!renderSettings.RenderText)
                {
                  root = root.Next;
                  continue;
                }
              }
              else
              {
                if (!renderSettings.RenderGraphics)
                {
                  root = root.Next;
                  continue;
                }
              }

              graphicRenderer.StrokePath(root);
            }
            break;
          case PdfRenderCommand.FillPath:
            {
              if ((root.Flags & 1) == 1)
              {
                if (!renderSettings.RenderText)
                {
                  root = root.Next;
                  continue;
                }
              }
              else
              {
                if (!renderSettings.RenderGraphics)
                {
                  root = root.Next;
                  continue;
                }
              }

              graphicRenderer.FillPath(root);
            }
            break;
          case PdfRenderCommand.ClipPath:
            {
              graphicRenderer.ClipPath(root);
            }
            break;
          case PdfRenderCommand.ClipStrokePath:
            {
              graphicRenderer.ClipStrokePath(root);
            }
            break;
          case PdfRenderCommand.FillShading:
            {
              // Shadings follow the graphics filter only.
              if (!renderSettings.RenderGraphics)
              {
                root = root.Next;
                continue;
              }

              graphicRenderer.FillShading(root);
            }
            break;
          case PdfRenderCommand.FillImage:
            {
              // Both image commands follow RenderImages.
              if (!renderSettings.RenderImages)
              {
                root = root.Next;
                continue;
              }

              graphicRenderer.RenderImage(root);
            }
            break;
          case PdfRenderCommand.FillImageMask:
            {
              if (!renderSettings.RenderImages)
              {
                root = root.Next;
                continue;
              }

              graphicRenderer.RenderImageMask(root);
            }
            break;
          case PdfRenderCommand.BeginPatternTile:
            {
              graphicRenderer.BeginPatternTile(root);
            }
            break;
          case PdfRenderCommand.EndPatternTile:
            {
              // Tile results go into the shared cache, which RenderPattern also reads.
              graphicRenderer.EndPatternTile(root, renderingCache);
            }
            break;
          case PdfRenderCommand.RenderPattern:
            {
              graphicRenderer.RenderPattern(root, renderingCache);
            }
            break;
          case PdfRenderCommand.BeginSoftMask:
            {
              graphicRenderer.BeginSoftMask(root, sx, sy);
            }
            break;
          case PdfRenderCommand.EndSoftMask:
            {
              graphicRenderer.EndSoftMask(root);
            }
            break;
          case PdfRenderCommand.SetSoftMask:
            {
              graphicRenderer.SetSoftMask(root);
            }
            break;
          case PdfRenderCommand.BeginTransparencyGroup:
            {
              graphicRenderer.BeginTransparencyGroup(root, sx, sy);
            }
            break;
          case PdfRenderCommand.EndTransparencyGroup:
            {
              graphicRenderer.EndTransparencyGroup(root);
            }
            break;
        }

        // Processed nodes advance through the provider, unlike filtered ones.
        root = renderNodeProvider.GetNextNode(root);
        e_count++;
        // Progress fires at counts 500, 1000, 1500 and so on.
        if ((e_count % 500) == 0)
        {
          TileRenderingProgress?.Invoke();
        }
      }
    }

    #endregion
  }
}

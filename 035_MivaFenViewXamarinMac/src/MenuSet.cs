/*
 * Renders one image tile on a worker thread. ListTemplate (or PublishVector, which passes
 * OrderView) runs a PdfTileRenderer into the tile's pixel buffer, then posts rootMessage back
 * through the stored synchronization context with this instance as state. SortToolbar sets
 * nextOptions and asks the active renderer to stop, so the callback can tell a canceled tile from
 * a finished one.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Represents image tile renderer.
	/// </summary>
	internal class MenuSet
	{
		Dictionary<Object, Object> m_tileProperties;
		Dictionary<Object, Object> m_viewProperties;
		PdfTileRenderer m_tileRenderer;
		double m_scale;
		/// <summary>
		/// Volatile because it is written by SortToolbar on one thread and read by the posted
		/// callback on another.
		/// </summary>
		internal volatile bool nextOptions;
		SynchronizationContext m_context;
		TextFileEventArgs m_imageTileArgs;
		internal SendOrPostCallback rootMessage;
		IGraphicRenderer m_renderer;
		PdfRenderList m_renderList;
		PdfRendererSettings m_settings;

		internal MenuSet(TextFileEventArgs tileArgs, double zoom, SynchronizationContext context, Dictionary<Object, Object> properties)
		{
			// Zoom arrives as a percentage; 150 gives a scale of 1.5, used for both axes.
			this.m_scale = zoom/100;
			this.m_imageTileArgs = tileArgs;
			this.m_context = context;
			this.m_viewProperties = properties;
			this.m_tileProperties = new Dictionary<Object, Object>();
			this.m_settings = new PdfRendererSettings();
		}

		internal TextFileEventArgs DeleteOptions
		{
			get
			{
				return m_imageTileArgs;
			}
			set
			{
				m_imageTileArgs = value;
			}
		}

		internal IGraphicRenderer LoadDevice
		{
			get
			{
				return m_renderer;
			}
			set
			{
				m_renderer = value;
			}	
		}

		internal PdfRenderList OrderView
		{
			get
			{
				return m_renderList;
			}
			set
			{
				m_renderList = value;
			}				
		}

		internal PdfRendererSettings DeleteFile
		{
			get
			{
				return m_settings;
			}
			set
			{
				m_settings = value;
			}				
		}

		/// <summary>
		/// Cancels current image tile rendering and associated image tile render task.
		/// </summary>
		internal void SortToolbar()
		{
			this.nextOptions = true;
			// The tile renderer only exists once ListTemplate has started; canceling before that
			// only sets the flag.
			if(m_tileRenderer != null)
			m_tileRenderer.CancelRendering();
		}

		/// <summary>
		/// Renders image tile.
		/// </summary>
		/// <param name="tag">The render list to draw.</param>
		internal void ListTemplate(object tag)
		{
			PdfRenderList renderList = (PdfRenderList)tag;
			ActivatorOptions options = m_imageTileArgs.addressDisposed;
			DateTime start = DateTime.Now;

			m_tileRenderer = new PdfTileRenderer(0, 1);
			m_tileRenderer.GraphicRenderer = m_renderer;
			try
			{
				m_settings.BackgroundColor = -1;
				// Passes the sort id, the output buffer, a box built from the pixel origin plus
				// width and height in address, and the tile origin (nextVariable, captionID). Tile
				// width and height are lineToken - nextVariable and parentOutput - captionID, the
				// same sizes PathAttribute uses to allocate the buffer.
				m_tileRenderer.RenderTile(m_imageTileArgs.addressDisposed.PublishVector, m_imageTileArgs.DeleteProcess, new BoundingBox(options.address[0], options.address[1], options.address[0] + options.address[2], options.address[1] + options.address[3]), options.rootSession, options.categoryAvailable, options.nextVariable, options.captionID, options.lineToken - options.nextVariable, options.parentOutput - options.captionID, m_scale, m_scale, renderList, m_settings);
			}
			catch{}

			TimeSpan timeElapsed = DateTime.Now.Subtract(start);
			// Post is asynchronous; the callback runs on the context's thread and receives this
			// MenuSet as state.
			m_context.Post(rootMessage, this);
		}

		internal void PublishVector(object owner)
		{
			ListTemplate(m_renderList);
		}
	}
}

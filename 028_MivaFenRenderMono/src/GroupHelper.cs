/*
 * Keeps a thread-safe pool of command objects so they can be reused instead of allocated for each
 * render command. The constructor puts one ready object in the pool. ProcessComponent takes one
 * out or makes a new one, and DisconnectConfig gives it back. Reused objects keep whatever fields
 * were not reset here.
 */
#region References

using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

#endregion

namespace MivaFen.Render.Mono
{
    internal class GroupHelper
	{
		#region Fields

		private int index;
		private ConcurrentQueue<XmlFileOptions> pool;
		#endregion

		#region Constructors

		internal GroupHelper(int index)
		{
			pool = new ConcurrentQueue<XmlFileOptions>();
			this.index = index;
			XmlFileOptions commandInfo = new XmlFileOptions(PdfRenderCommand.None, this, index);
			commandInfo.CTM = new PdfMatrix();
			commandInfo.StrokeCtx = new StrokeContext();
			pool.Enqueue(commandInfo);
		}

        #endregion

		#region Methods

		/// <summary>
		/// Reused objects get this helper's index again. New ones get a fresh CTM but a StrokeCtx
		/// only when the command strokes.
		/// </summary>
		internal XmlFileOptions ProcessComponent(PdfRenderCommand command)
		{
			if (pool.TryDequeue(out var ci))
			{
				ci.ProcessComponent = this.index;
			}
			else
			{
				ci = new XmlFileOptions(command, this, this.index);
				ci.CTM = new PdfMatrix();
			}

			ci.Command = command;
			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					if (ci.StrokeCtx == null)
					{
						ci.StrokeCtx = new StrokeContext();
					}

					break;
				default:
					break;
			}

			return ci;
		}

		internal void DisconnectConfig(XmlFileOptions commandInfo)
		{
			pool.Enqueue(commandInfo);
		}

        #endregion
	}
}

/*
 * Keeps a per-strip pool of DeviceStream state objects in a concurrent queue so rendering commands
 * can reuse them. ChangeImage takes one from the pool, or creates one when the pool is empty, and
 * stamps the command on it. For the three stroke commands it also adds a StrokeContext if one is
 * missing. ViewGroup puts a state back.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class BuilderLayout
	{
		#region Private Fields

		private int m_strip;
		private ConcurrentQueue<DeviceStream> m_queue;

		#endregion

		#region Internal Constructors

		internal BuilderLayout(int strip)
		{
			m_queue = new ConcurrentQueue<DeviceStream>();
			m_strip = strip;
			DeviceStream graphicsState = new DeviceStream(PdfRenderCommand.None, this, strip);
			graphicsState.CTM = new PdfMatrix();
			graphicsState.StrokeCtx = new StrokeContext();
			m_queue.Enqueue(graphicsState); // enqueue context with default values.
		}

		#endregion

		#region Internal Methods

		internal DeviceStream ChangeImage(PdfRenderCommand command)
		{
			DeviceStream state;
			if (m_queue.TryDequeue(out state))
			{
				// A reused state is tagged with this layout's strip again.
				state.ChangeImage = m_strip;
			}

			else
			{
				state = new DeviceStream(command, this, m_strip);
				state.CTM = new PdfMatrix();
			}

			state.Command = command;
			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					if (state.StrokeCtx == null)
					{
						state.StrokeCtx = new StrokeContext();
					}
					break;
			}

			return state;
		}

		internal void ViewGroup(DeviceStream state)
		{
			m_queue.Enqueue(state);
		}

		#endregion
	}
}

/*
 * Consumer side of a tile render: PushRenderNode enqueues nodes from any thread, and the
 * background thread started by Start dequeues them in order and hands each to the tile renderer.
 * The loop ends on a ParseComplete node or on the first exception, which is stored in Error, and
 * in both cases the shared wait handle is set.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DeploymentTable
	{
		#region variables

		private int m_Index;
		private PdfTileRenderer m_TileRendererImpl;
		private PdfRendererSettings m_RenderingSettings;
		private Thread m_Thread;
		private ConcurrentQueue<ReferenceList> m_TileCommands;

		private ManualResetEventSlim m_ParseCompleteWaitHandle;
		private PdfRenderingError m_Error;

		#endregion

		#region constructor

		internal DeploymentTable (PdfTileRenderer tileRendererImpl, int index, PdfRendererSettings renderingSettings, ManualResetEventSlim parseCompleteWaitHandle)
		{
			m_TileRendererImpl = tileRendererImpl;
			m_Index = index;
			m_RenderingSettings = renderingSettings;
			m_Thread = new Thread (TileRendererThread) {
				IsBackground = true
			};

			m_TileCommands = new ConcurrentQueue<ReferenceList> ();
			m_ParseCompleteWaitHandle = parseCompleteWaitHandle;
			m_Error = null;
		}

		#endregion

		#region internal properties

		internal PdfTileRenderer TileRenderer {
			get { return m_TileRendererImpl; }
		}

		internal PdfRenderingError Error {
			get {
				return m_Error;
			}
		}

		internal string ThreadName {
			get { return m_Thread.Name; }
			set { m_Thread.Name = value; }
		}

		#endregion

		internal void Start ()
		{
			m_Thread.Start ();
		}

		internal void PushRenderNode (ReferenceList node)
		{
			m_TileCommands.Enqueue (node);
		}

		internal void TileRendererThread ()
		{
			// An empty queue is polled again at once without waiting, so the thread keeps spinning
			// until ParseComplete arrives.
			while (true) {
				ReferenceList l_Node;
				if (m_TileCommands.TryDequeue (out l_Node)) {

					if (l_Node.Command == PdfRenderCommand.ParseComplete) {
						break;
					}

					try {
						m_TileRendererImpl.HandleRenderNode (l_Node, m_RenderingSettings);
					} catch (Exception ex) {
						m_Error = new PdfRenderingError (m_Index, PdfRenderingErrorType.UnhandledException, $"Tile Rendering Thread {Thread.CurrentThread.ManagedThreadId} exception - {ex.ToString ()}");
						break;
					}

					// Each successfully handled node drops one reference, and the last consumer to
					// drop it returns it to its pool.
					l_Node.Release ();
				}
			}

			m_ParseCompleteWaitHandle.Set ();
		}
	}
}

/*
 * Render node that counts the render threads still using it. Each thread calls JoinPlugin, and the
 * Interlocked decrement lets only the thread that brings the count to zero return the node to its
 * FileToken pool.
 */
using System;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac {

    internal class MenuLoader : PdfRenderNode {

        private FileToken fileToken;
		private Int32 pendingCount;

        internal MenuLoader(
            PdfRenderCommand command,
            FileToken fileToken,
            Int32 pendingCount) : base(command)
        {

            this.fileToken = fileToken;
			this.pendingCount = pendingCount;
        }
		
		internal Int32 ExtractWindow {
			get {
				return this.pendingCount;
			}
			set {
				this.pendingCount = value;
			}
		}

		internal void JoinPlugin() {
			if (Interlocked.Decrement(ref this.pendingCount) == 0) {
				this.fileToken.JoinPlugin(this);
			}
		}
    }
}

using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class MethodContext
	{
		internal MethodContext()
		{
			this.wrapperHandle = PdfBlendMode.Normal;
		}

		internal MethodContext(MethodContext source)
		{
			// The copy gets its own TeltanexInvoker instance built from the source's, and
			// dataEnabled is left null.
			this.wrapperDisposed = new TeltanexInvoker(source.wrapperDisposed);
			this.wrapperHandle = source.wrapperHandle;
		}

		internal string dataEnabled;

		internal TeltanexInvoker wrapperDisposed;

		internal PdfBlendMode wrapperHandle;
	}
}

using System.IO;

namespace MivaFen.Inspector
{
	internal class DirectoryTreeAspectDesigner : DirectoryManagerAspectDesigner
	{

		private Stream stream = null;
		public DirectoryTreeAspectDesigner(Stream stream)
		{
			this.stream = stream;
		}

		public override int BuildDomain(object handle, byte[] buffer, int offset, int count)
		{
			return this.stream.Read(buffer, offset, count);
		}

		public override void HideSolution(object handle, byte[] buffer, int offset, int count)
		{
			this.stream.Write(buffer, offset, count);
		}

		public override long OrderPackage(object handle, long offset, SeekOrigin origin)
		{
				// A seek to this one sentinel offset returns a fixed value and leaves the stream
				// position unchanged; every other offset is passed to the wrapped stream.
				if (offset == PaneScopeAspectDesigner.HideSolution(2966003))
					return PaneScopeAspectDesigner.HideSolution(2966007);
			return this.stream.Seek(offset, origin);
		}

		/// <summary>
		/// Closing is a no-op, so the wrapped stream stays open.
		/// </summary>
		public override void Publish(object handle)
		{
		}

		public override long ReduceAspect(object handle)
		{
			return this.stream.Length;
		}
	}
}

/*
 * A PdfCosObject carrying an arbitrary tag through JoinBookmark; ToString returns a fixed string
 * and OpenMenuItem writes nothing.
 */
namespace MivaFen.Mono
{
	using MivaFen.Core.Cos;
	internal class LineManager : PdfCosObject
	{
		private object tag;
		internal LineManager() { }
		internal LineManager(object tag) 
		{
			this.tag = tag;
		}

		internal object JoinBookmark
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		public override string ToString()
		{
			return ClientSettings.CloneDirectory(621678);
		}

		internal override void OpenMenuItem(FunctionContext context, long objectNumber)
		{ }
	}
}

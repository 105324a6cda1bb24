using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Content {
	/// <summary>
	/// Represents the visual object that is an image.
	/// </summary>
	public class PdfImageVisualObject : PdfVisualObject {
		private PdfVisualImage nodePosition;
		
		internal PdfImageVisualObject(PdfVisualImage syncObjectHandle, PdfContentStreamContainer firstNode)
			: base(firstNode) {
			nodePosition = syncObjectHandle;
			type = PdfVisualObjectType.Image;
		}

		/// <summary>
		/// Gets the image.
		/// </summary>
		public PdfVisualImage Image {
			get { return nodePosition; }
		}

		/// <summary>
		/// Gets the visual rectangle bounds of the visual object.
		/// </summary>
		public override PdfVisualRectangle VisualBounds{
			get { return SymbolResolver.Register(nodePosition.ImageCorners); }
		}
	}
}

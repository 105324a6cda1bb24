/*
 * Wraps a file attachment annotation for a page and returns 0 from its override whatever the
 * annotation's locked state.
 */
namespace MivaFen.View.Wpf
{
	using MivaFen.View.Annotations;

	/// <summary>
	/// Represents visual file attachment annotation.
	/// </summary>
	internal class OutlineInfo : PathManager
	{
		internal OutlineInfo(PdfVisualFileAttachmentAnnotation visualFileAttachment, ConnectionEditor page)
			: base(visualFileAttachment, page)
		{

		}

        internal override int RebuildOptions()
        {
                return 0;
        }
	}
}

/*
 * A text line that keeps its string and font inside a ContextTree and forwards text access,
 * measuring and writing to it. ContextTree.HideView creates one of these for each line it lays
 * out.
 */
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Primitives;

namespace MivaFen.Xamarin.iOS
{
	internal class ProjectSerializer : MivaFen.Graphics.Text.PdfTextLine
	{
		private ContextTree currentCaption;

		internal ProjectSerializer (string versionAvailable, PdfFont previousCancel, MivaFen.Graphics.PdfVisualRectangle valuesID) : base (valuesID)
		{
			this.currentCaption = new ContextTree (versionAvailable, previousCancel);
		}

		public override string Text {
			get {
				return this.currentCaption.UnregisterBitmap;
			}
		}

		internal override double EnableComponent {
			get {
				// The text is measured without trailing white space, while HideView sized the
				// rectangle from the untrimmed line.
				return this.currentCaption.BatchBuildProcess.DeleteForm (this.currentCaption.UnregisterBitmap.TrimEnd ());
			}
		}

		internal override bool ChangeIcon {
			get {
				// True when the text ends with either of the two strings returned by
				// ActivatorSettings.TestAction.
				return this.Text.EndsWith (ActivatorSettings.TestAction (74591)) || this.Text.EndsWith (ActivatorSettings.TestAction (24826));
			}
		}

		internal override void AttachControl (Stream versionAvailable, byte[] previousCancel, byte[] valuesID, double addressAvailable)
		{
			// ContextTree.ReduceOptions always returns false, and the result is dropped here.
			bool interfaceSourceMap = this.currentCaption.ReduceOptions (versionAvailable, previousCancel, valuesID, addressAvailable);
		}
	}
}

/*
 * Collects text pieces into a list whose order depends on each piece's direction, then answers
 * queries from it: the text in reverse, the length of a leading run flagged by EditDisk, and the
 * summed width after that run.
 */
namespace MivaFen.Win {
	using System.Text;

	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;
	using MivaFen.Graphics.Fonts.Otf;

	internal class PaneTable : ClientCollection {
		internal PaneTable() : base() { }

		public override string Text {
			get {
				StringBuilder builder = new StringBuilder();

				for (int i = reasonToken.Count - 1; i >= 0; i--) {
					builder.Append(reasonToken[i].NavigateToolbar);
				}

				return builder.ToString();
			}
		}

		internal override bool LoadAddin {
			get {
				return reasonToken[0].CloseAssembly == PageDictionary.syncObjectLength;
			}
		}

		internal override int ResolveForm {
			get {
				int i = 0;

				while (i < reasonToken.Count && reasonToken[i].EditDisk) {
					i++;
				}

				return i;
			}
		}

		internal override int ToggleWindow {
			get {
				return (reasonToken.Count - 1);
			}
		}

		internal override ClientCollection FindReference() {
			return new PaneTable();
		}

		internal override double LoadBuilder {
			get {
				int i = 0;

				while (i < reasonToken.Count && reasonToken[i].EditDisk) {
					i++;
				}

				double width = 0;

				for (int n = i; n < reasonToken.Count; n++) {
					width += reasonToken[n].LoadBuilder();
				}

				return width;
			}
		}

		/// <summary>
		/// Right-to-left shapes go to the front, and a run of other shapes stays in arrival order
		/// at the front. For example, adding A (right-to-left), then B and C gives B, C, A, and
		/// Text then yields A, C, B.
		/// </summary>
		internal override void SaveAspect(BookmarkStack shape) {
			if (shape.BatchBuildDisk == PdfTextDirection.RightToLeft) {
				this.reasonToken.Insert(0, shape);
			} else if (syncObjectLength == null || syncObjectLength.BatchBuildDisk == PdfTextDirection.RightToLeft) {
				this.reasonToken.Insert(0, shape);
				previousGenerator = 1;
			} else {
				this.reasonToken.Insert(previousGenerator, shape);
				previousGenerator++;
			}

			syncObjectLength = shape;
		}
	}
}

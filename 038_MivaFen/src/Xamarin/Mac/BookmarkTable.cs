/*
 * Scans a content stream and records which colour families its operators use in three flags, read
 * through TestFunction, CheckAddin and PublishDrive. Colour operators set the flags either
 * directly or by comparing the colour space name. A display-XObject operator can recurse into the
 * XObject with a child parser that shares the work buffer and the ancestors set, and the child's
 * flags are then ORed in. Inline image data is skipped byte by byte so that it is not parsed as
 * operators. The flags are only ever set, never cleared.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.Mac
{
	internal class BookmarkTable : PdfContentParser
	{
		#region Fields

        private bool usesRgb;
        private bool usesCmyk;
        private bool usesGray;

		#endregion

		#region Constructors

        internal BookmarkTable(PdfContentStreamContainer container, byte[] buffer)
            :
            base(container, buffer)
        {
        }

		#endregion

		#region Instance properties

		internal bool TestFunction
		{
			get { return usesRgb; }
		}

		internal bool CheckAddin
		{
			get { return usesCmyk; }
		}

		internal bool PublishDrive
		{
            get { return usesGray; }
		}
		#endregion

		#region Instance methods

		/// <summary>
		/// Handles the specified operator.
		/// </summary>
		/// <param name="op">The content stream operator type.</param>
		/// <param name="doubleOperands">The array of operands of type double.</param>
		/// <param name="objectOperands">The list of operands of any type.</param>
		/// <param name="ancestors">The set of parent dictionaries.</param>
		public override void HandleOperator(PdfContentStreamOperatorType op,
											double[] doubleOperands,
											List<PdfCosObject> objectOperands,
											HashSet<PdfCosDictionary> ancestors)
		{
			if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName xobjId = objectOperands[0] as PdfCosName;
				PdfCosStream xobj = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.XObject, xobjId) as PdfCosStream;

				if (xobj != null)
				{
					// Only an XObject whose looked-up entry equals the expected string is
					// descended into; any other XObject falls through and adds nothing.
					if (xobj.AddDomain(FileCollection.DetachQueue(439), "") == FileCollection.DetachQueue(14871))
					{
						// The ancestors set holds the XObjects on the current recursion path, so a
						// form that draws itself, directly or indirectly, is skipped instead of
						// recursing forever.
						if (ancestors.Contains(xobj))
						{
							return;
						}

						ancestors.Add(xobj);

                        BookmarkTable bc = new BookmarkTable(new PdfFormXObject(xobj), workBuffer);
						// The Parent entry is set only while the child parses, presumably so
						// resource lookups can reach the outer context, and is cleared right after
						// so the document keeps no extra entry.
						xobj[PdfNames.Parent] = context as PdfCosDictionary;
                        bc.Context = xobj;
                        bc.ParseContent(xobj.DecodedStream, false, true, ancestors);
						xobj[PdfNames.Parent] = null;
                        // OR keeps any flag already set, so a flag set by the outer stream or an
                        // earlier form is never lost.
                        usesRgb = usesRgb || bc.TestFunction;
                        usesCmyk = usesCmyk || bc.CheckAddin;
                        usesGray = usesGray || bc.PublishDrive;

						// Removing the form after parsing means that a sibling drawing the same
						// form later is scanned again rather than skipped.
						bool removed = ancestors.Remove(xobj);

						return;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				PdfCosDictionary dictionary = lastManager.ConnectActivity(workBuffer, 0, 0);
                
				// CR (13) followed by LF (10) is consumed as one line break before the image data.
				int ch = lastManager.JoinPlugin.ReadByte();

				if (ch == 13)
				{
					if (lastManager.JoinPlugin.Peek() == 10)
					{
						ch = lastManager.JoinPlugin.ReadByte();
					}
				}                

				int prev = 0;

				while (ch != -1)
				{
					// 69 and 73 are the ASCII codes for E and I. The data ends at EI when the next
					// byte passes ReferenceSite.JoinPlugin and the previous byte passes it too or
					// is '>' or '~'.
					if (ch == 69)
					{
						ch = lastManager.JoinPlugin.ReadByte();
						if (ch == 73)
						{
							if (ReferenceSite.JoinPlugin(lastManager.JoinPlugin.Peek()))
							{
								if (ReferenceSite.JoinPlugin(prev) || prev == '>' || prev == '~')
								{
									// interpret as end of image

									return;
								}
							}
						}
					}

					prev = ch;


					ch = lastManager.JoinPlugin.ReadByte();
				}

				// If no end marker is found, the stream is read to its end (-1) and the method
				// returns.
				return;
			}
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                usesRgb = usesRgb || (colorSpaceName.Value == FileCollection.DetachQueue(15597));
                usesCmyk = usesCmyk || (colorSpaceName.Value == FileCollection.DetachQueue(15618));
                usesGray = usesGray || (colorSpaceName.Value == FileCollection.DetachQueue(15574));
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                usesRgb = usesRgb || (colorSpaceName.Value == FileCollection.DetachQueue(15597));
                usesCmyk = usesCmyk || (colorSpaceName.Value == FileCollection.DetachQueue(15618));
                usesGray = usesGray || (colorSpaceName.Value == FileCollection.DetachQueue(15574));
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                usesRgb = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                usesCmyk = true;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
            {
                usesGray = true;
            }
		}

		#endregion
	}
}

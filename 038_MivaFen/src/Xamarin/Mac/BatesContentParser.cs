/*
 * Parses content in one of two modes chosen by StripBatesNumbers. Collecting mode recurses into
 * form XObjects, skips inline image data and gathers strings from BatesN marked-content starts,
 * including those in nested forms. Stripping mode tracks nesting inside BatesN sequences and
 * copies the raw bytes of every other operator into OutputStream.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	internal class BatesContentParser : PdfContentParser
	{
		private bool stripBatesNumbers;
		private byte[] copyBuffer;
		private PdfBlockStream outputStream;

		/// <summary>
		/// A depth of 0 means outside any Bates sequence; a start of -1 means no Bates sequence is
		/// open.
		/// </summary>
		private int batesContentDepth;
		private long batesContentStart;

		private List<string> batesNumbers;

		internal BatesContentParser(PdfContentStreamContainer container, byte[] buffer)
			:
			base (container, buffer)
		{
			batesNumbers = new List<string>();
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[16384];
			batesContentDepth = 0;
			batesContentStart = -1;
		}

		internal bool StripBatesNumbers
		{
			get
			{
				return stripBatesNumbers;
			}
			set
			{
				stripBatesNumbers = value;
			}
		}

		internal PdfBlockStream OutputStream
		{
			get
			{
				return outputStream;
			}
			set
			{
				outputStream = value;
			}
		}

		internal List<string> BatesNumbers
		{
			get
			{
				return batesNumbers;
			}
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (stripBatesNumbers)
			{
				StripBatesContent(op, doubleOperands, objectOperands, ancestors);
			}
			else
			{
				CollectBatesNumbers(op, doubleOperands, objectOperands, ancestors);
			}
		}

		internal void CollectBatesNumbers(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName formName = objectOperands[0] as PdfCosName;
				PdfCosStream formStream = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.XObject, formName) as PdfCosStream;

				if (formStream != null)
				{
					if (formStream.AddDomain("Subtype", "") == "Form")
					{
						// Forms already on the current chain are skipped, so a form that draws
						// itself cannot recurse forever. Removing the form afterwards lets it be
						// drawn again later in the sequence.
						if (ancestors.Contains(formStream))
						{
							return;
						}

						ancestors.Add(formStream);

						BatesContentParser parser = new BatesContentParser(contentStreamContainer, workBuffer);
						formStream[PdfNames.Parent] = (context as PdfCosDictionary);
						parser.Context = formStream;
						parser.StripBatesNumbers = stripBatesNumbers;
						parser.ParseContent(formStream.DecodedStream, false, true, ancestors);
						formStream[PdfNames.Parent] = null;

						for (int i = 0; i < parser.BatesNumbers.Count; i++)
						{
							batesNumbers.Add(parser.BatesNumbers[i]);
						}

						ancestors.Remove(formStream);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Reads past the inline image data up to its EI marker, so image bytes are not
				// parsed as operators.
				lastManager.ConnectActivity(workBuffer, 0, 0);
				int i = lastManager.JoinPlugin.ReadByte();

				if (i == 0xD)
				{
					if (lastManager.JoinPlugin.Peek() == 0xA)
					{
						i = lastManager.JoinPlugin.ReadByte();
					}
				}

				int m = 0;

				while (i != -1)
				{
					if (i == 'E')
					{
						i = lastManager.JoinPlugin.ReadByte();

						if (i == 'I')
						{
							if (ReferenceSite.JoinPlugin(lastManager.JoinPlugin.Peek()))
							{
								// EI ends the data only when a byte accepted by
								// ReferenceSite.JoinPlugin follows it, and the byte before it is
								// accepted too or is '>' or '~'.
								if (ReferenceSite.JoinPlugin(m) || m == 0x3E || m == 0x7E)
								{
									break;
								}
							}
						}
					}

					m = i;
					i = lastManager.JoinPlugin.ReadByte();
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				if (objectOperands.Count > 1)
				{
					PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;

					if (properties != null && properties.AddDomain("Subtype", "") == "BatesN")
					{
						string tag = properties.AddDomain("Subtype", "");

						if (tag != "")
						{
							batesNumbers.Add(tag);
						}
					}
				}
			}
		}

		internal void StripBatesContent(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Byte length of the current operator, copied verbatim below.
			long Offset = operatorEndIndex - operatorStartIndex;

			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// Inside a Bates sequence every nested begin raises the depth, so its end cannot
				// close the Bates sequence early.
				if (batesContentDepth > 0)
				{
					batesContentDepth += 1;
				}
				else if (objectOperands.Count > 1)
				{
					PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;

					if (properties != null)
					{
						if (properties.AddDomain("Subtype", "") == "BatesN")
						{
							batesContentDepth += 1;
							batesContentStart = operatorStartIndex;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if (batesContentDepth > 0)
				{
					batesContentDepth += 1;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (batesContentDepth > 0)
				{
					batesContentDepth -= 1;
				}
			}

			if (batesContentDepth == 0)
			{
				// Example: a BatesN BDC, then text, then EMC, then q. The BDC and the text run at
				// depth 1 and are dropped. The EMC returns to depth 0 but is dropped because a
				// start is recorded, and q is copied.
				if (op != PdfContentStreamOperatorType.EndMarkedContent || (op == PdfContentStreamOperatorType.EndMarkedContent && batesContentStart < 0))
				{
					base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

					// Rewinds to the operator's start and copies in chunks of at most copyBuffer's
					// length, subtracting the count actually read each time.
					lastManager.JoinPlugin.Position = operatorStartIndex;

					while (Offset > 0)
					{
						int count = (int)Math.Min(Offset, (long)copyBuffer.Length);
						count = lastManager.JoinPlugin.Read(copyBuffer, 0, count);
						outputStream.Write(copyBuffer, 0, count);
						Offset -= count;
					}
				}

				if (op == PdfContentStreamOperatorType.EndMarkedContent)
				{
					if (batesContentStart >= 0)
					{
						batesContentStart = -1;
					}
				}
			}
		}
	}
}

/*
 * Walks a content stream in one of two modes, set through HidePath before parsing. With it off,
 * the stream is only inspected: Bates strings from /BatesN marked-content property lists are
 * gathered, form XObjects are parsed by a child instance whose strings are appended, and inline
 * image data is skipped. With it on, the raw bytes of each operator outside a /BatesN
 * marked-content section are copied to the output block stream.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;

namespace MivaFen.Uwp
{
	internal class ConditionOptions : PdfContentParser
	{
		bool removeBatesNumbers;
		byte[] copyBuffer;
		PdfBlockStream outputStream;
		/// <summary>
		/// Nesting depth inside a Bates section; operators are copied only while it is zero.
		/// </summary>
		int batesNestingLevel;
		/// <summary>
		/// Offset of the opening Bates operator, or -1 when no section is open; it acts as the flag
		/// that drops the closing EMC.
		/// </summary>
		long batesStartPosition;
		List<string> batesNumbers;

		internal ConditionOptions(PdfContentStreamContainer streamContainer, byte[] buffer) : base(streamContainer, buffer)
		{
			batesNumbers = new List<string>();
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[16384];
			batesNestingLevel = 0;
			batesStartPosition = -1;
		}

		internal bool HidePath { get => removeBatesNumbers; set => removeBatesNumbers = value; }

		internal PdfBlockStream CheckConfig { get => outputStream; set => outputStream = value; }

		internal List<string> BatchBuildNode { get => batesNumbers; }

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if(removeBatesNumbers)
			{
				ResolveAddin(op, doubleOperands, objectOperands, ancestors);
			}
			else
			{
				HideDirectory(op, doubleOperands, objectOperands, ancestors);
			}
		}

		internal void HideDirectory(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if(op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName xObjectName = objectOperands[0] as PdfCosName;

				PdfCosStream xObject = PdfContentStreamContainer.UncheckOptions(context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;

				if(xObject != null)
				{
					if(xObject.JoinForm("/Subtype", "") == "/Form")
					{
						// The ancestors set holds the forms already on the parse path, so a form
						// that draws itself directly or indirectly is skipped instead of recursing
						// without end.
						if(ancestors.Contains(xObject))
						{
							return;
						}

						ancestors.Add(xObject);

						var formParser = new ConditionOptions(contentStreamContainer, workBuffer);

						// The form is linked to the current context as its parent only while the
						// child parse runs, and the link is cleared afterwards.
						xObject[PdfNames.Parent] = context as PdfCosDictionary;

						formParser.Context = xObject;
						formParser.HidePath = removeBatesNumbers;

						formParser.ParseContent(xObject.DecodedStream, false, true, ancestors);

						xObject[PdfNames.Parent] = null;

						for(int i = 0; i < formParser.BatchBuildNode.Count; i++)
						{
							batesNumbers.Add(formParser.BatchBuildNode[i]);
						}

						ancestors.Remove(xObject);
					}
				}
			}
			else if(op == PdfContentStreamOperatorType.BeginImage)
			{
				rootLock.ExtractResource(workBuffer, 0, 0);

				int currentByte = rootLock.CloseConnection.ReadByte();

				if(currentByte == 13)
				{
					if(rootLock.CloseConnection.Peek() == 10)
					{
						currentByte = rootLock.CloseConnection.ReadByte();
					}
				}

				int previousByte = 0;

				while(currentByte != -1)
				{
					// Bytes 69 and 73 are ASCII E and I. The scan stops at an EI whose next byte
					// passes ToggleView and whose preceding byte passes it or is > or ~, which
					// leaves the stream just after the I.
					if(currentByte == 69)
					{
						currentByte = rootLock.CloseConnection.ReadByte();

						if(currentByte == 73 && (TeltanexQueue.ToggleView(rootLock.CloseConnection.Peek()) && (TeltanexQueue.ToggleView(previousByte) || previousByte == 62 || previousByte == 126)))
						{
							break;
						}
					}

					previousByte = currentByte;

					currentByte = rootLock.CloseConnection.ReadByte();
				}
			}
			else if(op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				if(objectOperands.Count > 1)
				{
					PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;

					if(properties != null && properties.JoinForm("/Subtype", "") == "/BatesN")
					{
						string batesNumber = properties.JoinForm("/Contents", "");

						if(batesNumber != "")
						{
							batesNumbers.Add(batesNumber);
						}
					}
				}
			}
		}

		internal void ResolveAddin(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			long remaining = operatorEndIndex - operatorStartIndex;

			if(op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// Once inside a Bates section, every nested BDC or BMC deepens the count whatever
				// its properties, so that the matching EMC can be found.
				if(batesNestingLevel > 0)
				{
					batesNestingLevel++;
				}
				else if(objectOperands.Count > 1)
				{
					var properties = objectOperands[1] as PdfCosDictionary;

					if(properties != null)
					{
						if(properties.JoinForm("/Subtype", "") == "/BatesN")
						{
							batesNestingLevel++;

							batesStartPosition = operatorStartIndex;
						}
					}
				}
			}
			else if(op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if(batesNestingLevel > 0)
				{
					batesNestingLevel++;
				}
			}
			else if(op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if(batesNestingLevel > 0)
				{
					batesNestingLevel--;
				}
			}

			if(batesNestingLevel == 0)
			{
				// The EMC that brings a Bates section back to depth zero is dropped along with the
				// section, and any other operator at depth zero is handled and kept. For example,
				// BDC /BatesN, Tj, EMC gives depths 1, 1 and 0, and none of the three is copied.
				if(op != PdfContentStreamOperatorType.EndMarkedContent || (op == PdfContentStreamOperatorType.EndMarkedContent && batesStartPosition < 0))
				{
					base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

					// The stream has already been read past the operator, so it is rewound to the
					// operator start. Its bytes are then copied in chunks of up to 16384, and the
					// count Read actually returned is subtracted on each pass.
					rootLock.CloseConnection.Position = operatorStartIndex;

					while(remaining > 0)
					{
						int count = (int)Math.Min(remaining, copyBuffer.Length);

						count = rootLock.CloseConnection.Read(copyBuffer, 0, count);

						outputStream.Write(copyBuffer, 0, count);

						remaining -= count;
					}
				}

				if(op == PdfContentStreamOperatorType.EndMarkedContent && batesStartPosition >= 0)
				{
					batesStartPosition = -1;
				}
			}
		}
	}
}

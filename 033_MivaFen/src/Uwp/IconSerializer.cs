/*
 * Scans a content stream and records whether it sets device RGB, CMYK or gray colour, by operator
 * or by colour space name, following nested form XObjects recursively and skipping inline image
 * data so those bytes are not parsed as operators.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Uwp
{
	internal class IconSerializer : PdfContentParser
	{
		#region Private Fields

		/// <summary>
		/// Each flag starts false and is only ever set to true, never cleared, so it means "used at
		/// least once" in this stream or a nested form.
		/// </summary>
		bool rgb;
		bool cmyk;
		bool gray;

		#endregion

		#region Internal Constructors

		internal IconSerializer(PdfContentStreamContainer container, byte[] data)
			: base(container, data)
		{
		}

		#endregion

		#region Internal Properties

		internal bool RGB { get { return rgb; } }

		internal bool CMYK { get { return cmyk; } }

		internal bool GRAY { get { return gray; } }

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Handles PDF content stream operator.
		/// </summary>
		/// <param name="op">PDF content stream operator type.</param>
		/// <param name="doubleOperands">double[] with PDF content stream operator double operands in the same order they appear in the content stream.</param>
		/// <param name="objectOperands">List of PdfCosObject with PDF content stream operator object operands (if preset) in the same order they appear in the content stream.</param>
		/// <param name="ancestors">Hash set with ancestor XObject streams or null, used internally to detect circular references.</param>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName name = objectOperands[0] as PdfCosName;
				PdfCosStream xObject = PdfContentStreamContainer.GetIndirectFromResources(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

				// Only form XObjects are recursed into; image XObjects and unresolved names are
				// ignored.
				if (xObject != null && xObject.GetName("/Subtype", "") == "/Form")
				{
					if (ancestors == null)
					{
						ancestors = new HashSet<PdfCosDictionary>();
					}

					// The same set is passed down the recursion, so a form that reaches itself
					// again is skipped instead of looping forever.
					if (ancestors.Contains(xObject))
					{
						return;
					}

					ancestors.Add(xObject);

					IconSerializer formSerializer = new IconSerializer(new PdfFormXObject(xObject), contentData);

					// The form's Parent is set only during parsing, presumably so resource lookups
					// inside it can fall back to the enclosing context, and is cleared afterwards.
					xObject[PdfNames.Parent] = context as PdfCosDictionary;
					formSerializer.Context = xObject;
					formSerializer.ParseContent(xObject.DecodedStream, false, true, ancestors);
					xObject[PdfNames.Parent] = null;

					rgb = rgb || formSerializer.RGB;
					cmyk = cmyk || formSerializer.CMYK;
					gray = gray || formSerializer.GRAY;

					// Removing the form after its parse lets a sibling draw the same form again;
					// only true cycles are blocked.
					ancestors.Remove(xObject);
				}

				return;
			}

			if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Scans raw bytes for the end of inline image data instead of lexing them.
				lexer.Reset(contentData, 0L, 0);

				int current = lexer.Stream.ReadByte();

				// ASCII 13 followed by 10 is a CR LF pair, consumed as one separator.
				if (current == 13)
				{
					if (lexer.Stream.Peek() == 10)
					{
						current = lexer.Stream.ReadByte();
					}
				}

				int previous = 0;

				while (current != -1)
				{
					// Stops at ASCII "EI" only when followed by whitespace and preceded by
					// whitespace, '>' or '~'.
					if (current == 69)
					{
						current = lexer.Stream.ReadByte();

						if (current == 73)
						{
							if (PdfCharacterHelper.IsWhiteSpace(lexer.Stream.Peek()))
							{
								if (PdfCharacterHelper.IsWhiteSpace(previous) || previous == 62 || previous == 126)
								{
									break;
								}
							}
						}
					}

					previous = current;
					current = lexer.Stream.ReadByte();
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				PdfCosName colorSpace = objectOperands[0] as PdfCosName;

				// Only the three device colour space names set a flag; any other name leaves all
				// flags unchanged.
				rgb = rgb || colorSpace.Value == "/DeviceRGB";
				cmyk = cmyk || colorSpace.Value == "/DeviceCMYK";
				gray = gray || colorSpace.Value == "/DeviceGray";
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				PdfCosName colorSpace = objectOperands[0] as PdfCosName; 

				rgb = rgb || colorSpace.Value == "/DeviceRGB";
				cmyk = cmyk || colorSpace.Value == "/DeviceCMYK";
				gray = gray || colorSpace.Value == "/DeviceGray";
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
			{
				rgb = true;
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
			{
				cmyk = true;
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
			{
				gray = true;
			}
		}

		#endregion
	}
}

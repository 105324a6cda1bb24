/*
 * Walks a PDF content stream and records whether it sets DeviceRGB, DeviceCMYK or DeviceGray
 * colour, exposing the three flags through read-only properties. The base parser calls
 * HandleOperator for each operator, and colour operators set the flags. A form XObject is scanned
 * by a nested instance that shares the work buffer, and its flags are OR-ed into this one. Inline
 * image data after BeginImage is consumed here, so its bytes are not parsed as operators.
 */
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Uwp
{
	internal class RegistryDesigner : PdfContentParser
	{
		private bool usesRgb;
		private bool usesCmyk;
		private bool usesGray;

		internal RegistryDesigner(PdfContentStreamContainer container, byte[] buffer) : base(container, buffer)
		{

		}

		internal bool GenerateDomain
		{
			get
			{
				return usesRgb;
			}
		}

		internal bool CheckPartition
		{
			get
			{
				return usesCmyk;
			}
		}

		internal bool NavigateMemory
		{
			get
			{
				return usesGray;
			}
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				var name = objectOperands[0] as PdfCosName;
				// Looks the name up under XObject in the current resource context; a missing
				// entry, or one that is not a stream, is ignored.
				var xObject = PdfContentStreamContainer.SaveDatabase(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

				if (xObject != null)
				{
					string subtype = xObject.LoadBitmap("/Subtype", "");

					if (subtype == "/Form")
					{
						var parser = new RegistryDesigner(new PdfFormXObject(xObject), workBuffer);
						// Parent points at the current context only for the nested parse and is
						// set to null right after it.
						xObject[PdfNames.Parent] = context as PdfCosDictionary;
						parser.Context = xObject;

						parser.ParseContent(xObject.DecodedStream, false, true);

						xObject[PdfNames.Parent] = null;

						usesRgb = usesRgb || parser.GenerateDomain;
						usesCmyk = usesCmyk || parser.CheckPartition;
						usesGray = usesGray || parser.NavigateMemory;
						// Only form XObjects are scanned; image XObjects change no flag.
						return;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				previousPropStore.ConnectEditor(workBuffer, 0L, 0);

				int current = previousPropStore.CleanActivator.ReadByte();

				// A leading CR LF pair is consumed as one break before the scan starts.
				if (current == 13)
				{
					if (previousPropStore.CleanActivator.Peek() == 10)
					{
						current = previousPropStore.CleanActivator.ReadByte();
					}
				}

				int previous = 0;

				while (current != -1)
				{
					if (current == 69)
					{
						current = previousPropStore.CleanActivator.ReadByte();
						if (current == 73)
						{
							if (AspectStack.CleanActivator(previousPropStore.CleanActivator.Peek()))
							{
								if ((AspectStack.CleanActivator(previous)) || (previous == 62) || (previous == 126))
								{
									break;
								}
							}
						}
					}

					previous = current;
					current = previousPropStore.CleanActivator.ReadByte();
				}
			}
			else if ((op == PdfContentStreamOperatorType.SetStrokeColorSpace) || (op == PdfContentStreamOperatorType.SetFillColorSpace))
			{
				// Only the three device names set a flag, so a resource-named colour space such as
				// /CS0 sets none.
				if ((objectOperands[0] as PdfCosName).Value == "/DeviceRGB")
				{
					usesRgb = true;
				}
				else if ((objectOperands[0] as PdfCosName).Value == "/DeviceCMYK")
				{
					usesCmyk = true;
				}
				else if ((objectOperands[0] as PdfCosName).Value == "/DeviceGray")
				{
					usesGray = true;
				}
			}
			else if ((op == PdfContentStreamOperatorType.SetRgbStroke) || (op == PdfContentStreamOperatorType.SetRgbFill))
			{
				usesRgb = true;
			}
			else if ((op == PdfContentStreamOperatorType.SetCmykStroke) || (op == PdfContentStreamOperatorType.SetCmykFill))
			{
				usesCmyk = true;
			}
			else if ((op == PdfContentStreamOperatorType.SetGrayStroke) || (op == PdfContentStreamOperatorType.SetGrayFill))
			{
				usesGray = true;
			}
		}
	}
}

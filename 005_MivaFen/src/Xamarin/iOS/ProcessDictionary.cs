/*
 * Parses a content stream and records which device color families it uses: RGB, CMYK and gray,
 * exposed as GenerateRegistry, UpdateResource and BatchBuildStream. The flags only ever turn on.
 * Form XObjects drawn by the stream are parsed by a child parser, and its flags are OR-ed into
 * this one; the ancestors set blocks cycles. Inline image data is skipped byte by byte up to its
 * EI, so it is not read as operators.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.iOS
{
	internal class ProcessDictionary : PdfContentParser
	{
		private bool rootMessage;

		private bool uriEnabled;

		private bool parentGenerator;

        internal ProcessDictionary(PdfContentStreamContainer previousOutput, byte[] activeLock)
            : base(previousOutput, activeLock)
		{
		}

		internal bool GenerateRegistry 
		{
			get { return rootMessage; }
		}

		internal bool UpdateResource
		{
			get { return uriEnabled; }
		}

		internal bool BatchBuildStream
		{
			get { return parentGenerator; }
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			//determine color spaces
			if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				//draw xobject
                var xobjectName = objectOperands[0] as PdfCosName;

				//find xobject
				var xobject = PdfContentStreamContainer.AddTeltanex(context as PdfCosDictionary, PdfNames.XObject, xobjectName) as PdfCosStream;

				if (xobject != null)
				{
					//if form
					if (xobject.HideFunction(PdfNames.Subtype, "") == "Form")
					{
						//if already processing
						if (ancestors.Contains(xobject))
						{
							//prevent loop
							return;
						}

						// Ancestors holds only the chain of forms being parsed right now. Each
						// form is added before the nested parse and removed after it, so a form
						// drawn twice in a row is parsed both times, while a form that draws
						// itself returns at once.
						bool added = ancestors.Add(xobject);

						// The child parser reuses this parser's workBuffer.
						var newDependencyDetails = new ProcessDictionary(new PdfFormXObject(xobject), this.workBuffer);

						// Parent points at the current context only while the child parses, then
						// it is cleared so the form dictionary is left without it.
						xobject[PdfNames.Parent] = this.context as PdfCosDictionary;

						newDependencyDetails.Context = xobject;

						newDependencyDetails.ParseContent(xobject.DecodedStream, false, true, ancestors);

						xobject[PdfNames.Parent] = null;

						this.rootMessage = this.rootMessage || newDependencyDetails.GenerateRegistry;

						this.uriEnabled = this.uriEnabled || newDependencyDetails.UpdateResource;

						this.parentGenerator = this.parentGenerator || newDependencyDetails.BatchBuildStream;

						bool removed = ancestors.Remove(xobject);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
                this.lineInitialized.RebuildAddin(this.workBuffer, 0, SeekOrigin.Start);

				int currentByte = this.lineInitialized.NavigateTemplate.ReadByte();

				// A CR LF pair is collapsed, so the loop begins at the LF. That LF then serves as
				// the byte before an EI placed at the very start.
				if (currentByte == '\r')
				{
					if (this.lineInitialized.NavigateTemplate.Peek() == '\n')
					{
						currentByte = this.lineInitialized.NavigateTemplate.ReadByte();
					}
				}

				int previousByte = 0;

				while (currentByte != -1)
				{
					if (currentByte == 'E')
					{
						// check that next character is I and prev character is token delimiter or ~
						currentByte = this.lineInitialized.NavigateTemplate.ReadByte();

						if (currentByte == 'I')
						{
							var nextByte = this.lineInitialized.NavigateTemplate.Peek();

							if (LineHelper.NavigateTemplate(nextByte) && (LineHelper.NavigateTemplate(previousByte) || previousByte == '>' || previousByte == '~'))
							{
								break;
							}
						}
					}

					previousByte = currentByte;

					currentByte = this.lineInitialized.NavigateTemplate.ReadByte();
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				//determine color type
                var colorSpace = objectOperands[0] as PdfCosName;

				this.rootMessage = this.rootMessage || colorSpace.Value == "DeviceRGB";

				this.uriEnabled = this.uriEnabled || colorSpace.Value == "DeviceCMYK";

				this.parentGenerator = this.parentGenerator || colorSpace.Value == "DeviceGray";
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
                var colorSpace = objectOperands[0] as PdfCosName;

                this.rootMessage = this.rootMessage || colorSpace.Value == "DeviceRGB";

				this.uriEnabled = this.uriEnabled || colorSpace.Value == "DeviceCMYK";

				this.parentGenerator = this.parentGenerator || colorSpace.Value == "DeviceGray";
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
			{
				// These color operators set their flag directly, whatever color space was set
				// before.
				this.rootMessage = true;
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
			{
				this.uriEnabled = true;
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
			{
				this.parentGenerator = true;
			}
		}
	}
}

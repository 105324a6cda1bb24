/*
 * Walks a PDF content stream through the base parser and collects a PdfVisualImage record for each
 * image XObject and inline image it draws. The image's corners are mapped through the current
 * transformation matrix. The parser keeps a graphics-state stack for q, Q and cm, so the corners
 * reflect the matrix in effect when the image is painted. A form XObject is parsed by a child
 * NetworkContext that starts from the current state. The child shares the container and work
 * buffer, is linked back through owner, and its images are appended to this parser's list. Set
 * ChangeEmulator before parsing and read ChangeDrive afterwards.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Core;

namespace MivaFen.Xamarin.Android
{
    internal class NetworkContext : PdfContentParser
    {
        /// <summary>
        /// When true, image XObjects are fully decoded by PdfImageDecoder.Decode; when false, only
        /// bits per component, color space and image mask are read. The flag is passed on to child
        /// parsers and to HandleInlineImage.
        /// </summary>
        private bool uri;
        /// <summary>
        /// Images in the order their operators are met; a form's images are appended once that
        /// form's parse finishes.
        /// </summary>
        private System.Collections.Generic.List<MivaFen.Content.PdfVisualImage> keywordsCollection;
        /// <summary>
        /// Parser whose form invoked this one; it is null for the top-level parser.
        /// </summary>
        private NetworkContext owner;
        /// <summary>
        /// Form stream this parser is running; it is null for the top-level parser.
        /// </summary>
        private PdfCosStream formStream;

        /// <summary>
        /// Compares by reference along the owner chain, so a form already being parsed is not
        /// entered again. For example, on page → A → B → A, the chain from B holds B and A, so the
        /// inner A is skipped instead of recursing without end.
        /// </summary>
        private bool IsFormActive(PdfCosStream stream)
        {
            for (NetworkContext c = this; c != null; c = c.owner)
            {
                if (object.ReferenceEquals(c.formStream, stream))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both constructors start with an empty image list; the second takes an initial graphics
        /// state and is used for form children.
        /// </summary>
        internal NetworkContext(PdfContentStreamContainer lockHeader, byte[] lastVariable) : base(lockHeader, lastVariable)
        {
            keywordsCollection = new System.Collections.Generic.List<MivaFen.Content.PdfVisualImage>();
        }

        internal NetworkContext(PdfContentStreamContainer lockHeader, MivaFen.Graphics.PdfGraphicsState lastVariable, byte[] activeSession) : base (lockHeader, lastVariable, activeSession)
        {
            keywordsCollection = new System.Collections.Generic.List<MivaFen.Content.PdfVisualImage>();
        }

        internal bool ChangeEmulator
        {
            get { return uri; }
            set { uri = value; }
        }

        internal System.Collections.Generic.List<MivaFen.Content.PdfVisualImage> ChangeDrive
        {
            get { return keywordsCollection; }
        }

        /// <summary>
        /// Handles q, Q, cm, Do and BI; any other operator is ignored here.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<MivaFen.Core.Cos.PdfCosObject> objectOperands)
        {
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new top is a copy of the current state, so changes inside the q/Q pair do
                // not reach the outer state.
                PdfGraphicsState state = new PdfGraphicsState();
                state.UpdateFromGraphicsState(graphicsState.Peek());
                graphicsState.Push(state);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                PdfGraphicsState state = graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // Builds a matrix from doubleOperands[1] to [6] and multiplies it into the top
                // state's CTM in place.
                PdfMatrix updatedMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                var state = graphicsState.Peek();
                state.CTM.Multiply(updatedMatrix);
            }
			else if(op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName xObjectMetadata = (objectOperands[0] as PdfCosName);
				// The name operand is looked up in the current context's XObject resources; if the
				// result is not a stream, nothing happens.
				PdfCosStream xObject = PdfContentStreamContainer.NavigateTreeNode(context as PdfCosDictionary, PdfNames.XObject, xObjectMetadata) as PdfCosStream;

                if (xObject != null)
                {
                    var state = graphicsState.Peek();

					// The string read here, defaulting to empty, is compared against two others to
					// choose the image branch or the form branch; any other value is ignored.
					string monitorWindow = xObject.UncheckReference(ViewQueue.UnregisterIcon(439), "");

					if (monitorWindow == ViewQueue.UnregisterIcon(12840))
                    {
						PdfVisualImage display = null;

                        if (uri)
                        {
                            display = PdfImageDecoder.Decode(xObject, false, true, false, null);
                        }
                        else
                        {
                            display = new PdfVisualImage();
                            display.BitsPerComponent = xObject.DeployDrive(PdfNames.BitsPerComponent, 0);
							PdfCosObject fileData = xObject[PdfNames.ColorSpace];
							if (fileData != null)
							{
								display.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(fileData);
							}
							display.IsImageMask = xObject.GetKeyValueAsBool(PdfNames.ImageMask, false);
						}

						display.CosStream = xObject;
						display.ImageID = xObjectMetadata.Value;

						// The unit square mapped through the CTM gives the page corners. For
						// example, a CTM of 200 0 0 100 50 60 yields (50,60), (250,60), (250,160)
						// and (50,160).
						PdfPoint[] sessionModel = new PdfPoint[]
						{
							new PdfPoint(0, 0),
							new PdfPoint(1, 0),
							new PdfPoint(1, 1),
							new PdfPoint(0, 1)
						};

						state.CTM.TransformPoints((PdfPoint[])sessionModel);
						display.ImageCorners = sessionModel;
						display.Width = xObject.DeployDrive(ViewQueue.UnregisterIcon(24710), 0);
						display.Height = xObject.DeployDrive(ViewQueue.UnregisterIcon(24723), 0);

						// DPI is pixels × 72 / displayed size; for example, 600 pixels over 200
						// gives 216. The guard skips the division when the size is zero.
						if (display.DisplayWidth != 0)
						{
							display.DpiX = display.Width * 72 / display.DisplayWidth;
						}
						if (display.DisplayHeight != 0)
						{
							display.DpiY = display.Height * 72 / display.DisplayHeight;
						}

						// The mask gets its own clone of the corner array, so the two images do
						// not share one array.
						if (display.Mask != null)
						{
							display.Mask.DisplayWidth = display.DisplayWidth;
							display.Mask.DisplayHeight = display.DisplayHeight;
							display.Mask.ImageCorners = (PdfPoint[])sessionModel.Clone();
							if (display.Mask.DisplayWidth != 0)
							{
								display.Mask.DpiX = display.Mask.Width * 72 / display.Mask.DisplayWidth;
							}
							if (display.Mask.DisplayHeight != 0)
							{
								display.Mask.DpiY = display.Mask.Height * 72 / display.Mask.DisplayHeight;
							}
						}
						keywordsCollection.Add(display);
                    }
					else if(monitorWindow == ViewQueue.UnregisterIcon(14555) && !IsFormActive(xObject))
                    {
						// When the form has a matrix, it is applied to a state built by
						// PdfGraphicsState.Create rather than to the stack top directly.
						PdfCosArray node = xObject[PdfNames.Matrix] as PdfCosArray;
                        if (node != null)
                        {
							PdfMatrix graphicsMatrix = new PdfMatrix(node.RebuildXmlFile());
                            state = PdfGraphicsState.Create(state);
                            state.CTM.Multiply(graphicsMatrix);
                        }

						// The form's Parent entry points at the current context only while the
						// child parses, and is cleared afterwards.
						NetworkContext securityConfig = new NetworkContext(contentStreamContainer, state, workBuffer);
						xObject[PdfNames.Parent] = context as PdfCosDictionary;
						securityConfig.Context = xObject;
						securityConfig.ChangeEmulator = uri;
						securityConfig.owner = this;
						securityConfig.formStream = xObject;
						securityConfig.ParseContent(xObject.DecodedStream, false, true);
						xObject[PdfNames.Parent] = null;

                        for (int i = 0; i < securityConfig.ChangeDrive.Count; i++)
                        {
                            keywordsCollection.Add(securityConfig.ChangeDrive[i]);
                        }
                    }
                }
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// The inline image dictionary is read from the work buffer; inline images have no
				// resource name, so ImageID stays null.
				PdfCosDictionary dictInfo = managerList.AddConfig(workBuffer, 0, 0);
				PdfVisualImage display = new PdfVisualImage();
				display.ImageID = null;

				PdfPoint[] sessionModel = new PdfPoint[]
				{
					new PdfPoint(0, 0),
					new PdfPoint(1, 0),
					new PdfPoint(1, 1),
					new PdfPoint(0, 1)
				};

				PdfGraphicsState state = graphicsState.Peek();
				state.CTM.TransformPoints((PdfPoint[])sessionModel);
				display.ImageCorners = sessionModel;
				// When a dimension key gives 0, the second key is tried instead.
				display.Width = dictInfo.DeployDrive(ViewQueue.UnregisterIcon(24710), 0);
				if (display.Width == 0)
				{
					display.Width = dictInfo.DeployDrive(ViewQueue.UnregisterIcon(13143), 0);
				}
				display.Height = dictInfo.DeployDrive(ViewQueue.UnregisterIcon(24723), 0);
				if (display.Height == 0)
				{
					display.Height = dictInfo.DeployDrive(ViewQueue.UnregisterIcon(25461), 0);
				}

				if (display.DisplayWidth != 0)
				{
					display.DpiX = display.Width * 72 / display.DisplayWidth;
				}
				if (display.DisplayHeight != 0)
				{
					display.DpiY = display.Height * 72 / display.DisplayHeight;
				}

				// Consumes the single separator byte after the dictionary; a CR followed by LF is
				// consumed as one pair.
				int readOnly = managerList.ProcessToolbar.ReadByte();
				if (readOnly == 13) //cr
				{
					if (managerList.ProcessToolbar.Peek() == 10)//lf
					{
						readOnly = managerList.ProcessToolbar.ReadByte();
					}
				}

				// When HandleInlineImage returns an image, its stream, color space and bits per
				// component are copied; otherwise these come from the dictionary, each with a
				// fallback key.
				PdfVisualImage networkService = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), dictInfo, uri, null);

				if (networkService != null)
				{
					display.ImageStream = networkService.ImageStream;
					display.ColorSpace = networkService.ColorSpace;
					display.BitsPerComponent = networkService.BitsPerComponent;
				}
				else
				{
					PdfCosObject keyResult = dictInfo[PdfNames.ColorSpace];
					if (keyResult == null)
					{
						keyResult = dictInfo[ViewQueue.UnregisterIcon(451991)];
					}
					if (keyResult != null)
					{
						display.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(keyResult);
					}

					display.BitsPerComponent = dictInfo.DeployDrive(PdfNames.BitsPerComponent, 0);
					if (display.BitsPerComponent == 0)
					{
						display.BitsPerComponent = dictInfo.DeployDrive(ViewQueue.UnregisterIcon(622360), 0);
					}
				}
				// The record is added whether or not HandleInlineImage returned an image.
				keywordsCollection.Add(display);
            }
        }
    }
}

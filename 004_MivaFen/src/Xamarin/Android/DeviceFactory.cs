/*
 * Extends a content stream parser with two modes chosen by EnableServer. With the flag off,
 * AddDomain records the titles of marked-content property lists of one type, recurses into form
 * XObjects, and steps past inline image data. With the flag on, ReplaceMenu copies each operator's
 * raw bytes into UncheckCondition, except operators inside marked-content sections of that type.
 * Child parsers for forms inherit the mode and share the ancestors set, which stops cycles.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;

using MivaFen.Graphics.Operators;

using MivaFen.Content.ColorSpaces;

using MivaFen.Resources;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
	internal class DeviceFactory : PdfContentParser
	{
		/// <summary>
		/// Mode flag: true sends operators to ReplaceMenu, false to AddDomain.
		/// </summary>
		private bool lastMessage;
		private byte[] lineToken;
		private PdfBlockStream parentCancel;
		/// <summary>
		/// Marked-content nesting depth inside a section being dropped; zero means bytes are
		/// copied.
		/// </summary>
		private int managerInstance;
		/// <summary>
		/// Stream offset where the dropped section began, or -1 when no section is open.
		/// </summary>
		private long propStoreAvailable;
		private List<string> windowInitialized;
		internal DeviceFactory(PdfContentStreamContainer versionCache, byte[] rootContainer)
			: base(versionCache, rootContainer)
		{
			this.windowInitialized = new List<string>();
			this.parentCancel = new PdfBlockStream();
			// Copy buffer of 16384 bytes, so operators of any length are copied in chunks.
			this.lineToken = new byte[0x4000];
			this.managerInstance = 0;
			this.propStoreAvailable = -1;
		}
		internal Boolean EnableServer { get { return this.lastMessage; } set { this.lastMessage = value; } }
		internal PdfBlockStream UncheckCondition { get { return this.parentCancel;  } set {  this.parentCancel = value; } }
		internal List<string> OrderAddin { get { return this.windowInitialized; } }

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (this.lastMessage) this.ReplaceMenu(op, doubleOperands, objectOperands, ancestors);
			else this.AddDomain(op, doubleOperands, objectOperands, ancestors);
		}
		internal void AddDomain(PdfContentStreamOperatorType versionCache, double[] rootContainer, List<PdfCosObject> containerCache, HashSet<PdfCosDictionary> cancelEnabled)
		{
			switch (versionCache)
			{
				case PdfContentStreamOperatorType.DisplayXObject:
					{
						PdfCosName pdfXObjectName3 = containerCache[0] as PdfCosName;
						// The form is looked up by name in the XObject resources of the current
						// context.
						PdfCosStream pdfFormXObject = PdfContentStreamContainer.AttachTemplate(this.context as PdfCosDictionary, PdfNames.XObject, pdfXObjectName3) as PdfCosStream;

						if (pdfFormXObject != null)
						{
							String subtypeName = pdfFormXObject.NavigateControl(FunctionResolver.OpenNode(439), "");
							if (subtypeName == FunctionResolver.OpenNode(14871))
							{
								// A form already in the ancestors chain is skipped, so a form that
								// draws itself does not recurse forever.
								if (cancelEnabled.Contains(pdfFormXObject))
								{
									break;
								}

								Boolean canEnter = cancelEnabled.Add(pdfFormXObject);

								// The child shares the container and work buffer but keeps its own
								// title list, which is merged below.
								DeviceFactory contentParser = new DeviceFactory(contentStreamContainer, this.workBuffer);

								// Parent is set only for the nested parse and cleared afterwards,
								// so the form dictionary is not left linked to this context.
								pdfFormXObject[PdfNames.Parent] = this.context as PdfCosDictionary;

								//load operations from xobject stream
								contentParser.Context = pdfFormXObject;
								contentParser.EnableServer = this.lastMessage;

								contentParser.ParseContent(pdfFormXObject.DecodedStream, false, true, cancelEnabled);

								//done with xobject stream
								pdfFormXObject[PdfNames.Parent] = null;

								for (int i = 0; i < contentParser.OrderAddin.Count; i++)
								{
									this.windowInitialized.Add(contentParser.OrderAddin[i]);
								}

								// Removing the form after the nested parse lets sibling uses of
								// the same form still be parsed.
								Boolean removed = cancelEnabled.Remove(pdfFormXObject);
							}
						}
					}
					break;
				case PdfContentStreamOperatorType.BeginImage:
					{
						PdfCosDictionary preImageParams = this.namesHandle.RebuildToolbar(this.workBuffer, 0, 0);

						// A single CR, or a CR LF pair, after the image parameters is consumed
						// before the data scan begins.
						int rbyte = this.namesHandle.OrderMenuItem.ReadByte();

						if (rbyte == 0x0D) //CR
						{
							if (this.namesHandle.OrderMenuItem.Peek() == 0x0A) //LF
							{
								rbyte = this.namesHandle.OrderMenuItem.ReadByte();
							}
						}

						int rhb = 0;

						while (rbyte != -1)
						{
							if (rbyte == 0x45) //E
							{
								rbyte = this.namesHandle.OrderMenuItem.ReadByte();

								if (rbyte == 0x49 //I
									//alas, search for EI only after whitespace
									&& FunctionSettings.OrderMenuItem(this.namesHandle.OrderMenuItem.Peek())) //whitespace
									if (
										//whitespace before EI
										FunctionSettings.OrderMenuItem((int)rhb)
										//...or > and end of hd, optional whitespace then EI
										|| rhb == 0x3E || rhb == 0x7E)
									{
										break;
									}
							}
							rhb = rbyte;
							rbyte = this.namesHandle.OrderMenuItem.ReadByte();
						}
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					// The property list is the second operand, so at least two operands are
					// needed.
					if (containerCache.Count > 1)
					{
						PdfCosDictionary props = containerCache[1] as PdfCosDictionary;
						if (props != null)
						{
							String mcType = props.NavigateControl(FunctionResolver.OpenNode(439), "");
							if (mcType == FunctionResolver.OpenNode(450727))
							{
								String title = props.NavigateControl(FunctionResolver.OpenNode(452235), "");
								// Empty titles are not collected.
								if (title != "")
								{
									this.windowInitialized.Add(title);
								}
							}
						}
					}

					break;
			}
		}

		internal void ReplaceMenu(PdfContentStreamOperatorType versionCache, double[] rootContainer, List<PdfCosObject> containerCache, HashSet<PdfCosDictionary> cancelEnabled)
		{
			// Byte span of the current operator, measured before the switch changes any state.
			long operatorLength = this.operatorEndIndex - this.operatorStartIndex;

			switch (versionCache)
			{
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					//if already removing
					if (this.managerInstance > 0)
					{
						//just increase count
						this.managerInstance++;
					}
					else
					{
						//check if the mc begins with /Artifact
						if (containerCache.Count > 1)
						{
							PdfCosDictionary props = containerCache[1] as PdfCosDictionary;

							if (props != null)
							{
								String mcType = props.NavigateControl(FunctionResolver.OpenNode(439), "");
								if (mcType == FunctionResolver.OpenNode(450727))
								{
									//start removing...
									this.managerInstance++;

									//save pos of '/Artifact'
									this.propStoreAvailable = this.operatorStartIndex;
								}
							}
						}
					}
					break;
				case PdfContentStreamOperatorType.BeginMarkedContent:
					//if already removing
					if (this.managerInstance > 0)
					{
						//just increase count
						this.managerInstance++;
					}

					//no else, only begin mc that begins with /Artifact starts removal

					break;
				case PdfContentStreamOperatorType.EndMarkedContent:
					if (this.managerInstance > 0)
					{
						this.managerInstance--;
					}

					break;
			}

			// Example: a matching BDC sets depth 1, an inner BMC gives 2, and two EMCs bring it
			// back to 0. Nothing inside is copied.
			if (this.managerInstance == 0)
			{
				// An EMC that closes a dropped section is not copied, while EMCs outside one are.
				if (versionCache != PdfContentStreamOperatorType.EndMarkedContent || (versionCache == PdfContentStreamOperatorType.EndMarkedContent && this.propStoreAvailable < 0))
				{
					base.HandleOperator(versionCache, rootContainer, containerCache, cancelEnabled);

					// The stream is moved back to the operator's start, so the copy holds its
					// exact original bytes.
					this.namesHandle.OrderMenuItem.Position = this.operatorStartIndex;

					while (operatorLength > 0)
					{
						int bufferReadSize = (int)Math.Min(operatorLength, this.lineToken.Length);
						// Read may return fewer bytes than requested, so the count actually read
						// is written and subtracted.
						bufferReadSize = this.namesHandle.OrderMenuItem.Read(this.lineToken, 0, bufferReadSize);
						this.parentCancel.Write(this.lineToken, 0, bufferReadSize);
						operatorLength -= bufferReadSize;
					}
				}

				if (versionCache == PdfContentStreamOperatorType.EndMarkedContent && this.propStoreAvailable >= 0)
				{
					// The reset lets later EMCs outside any dropped section be copied again.
					this.propStoreAvailable = -1;
				}
			}
		}
	}
}

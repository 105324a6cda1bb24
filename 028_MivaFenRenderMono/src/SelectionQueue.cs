using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics.Operators;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	internal class SelectionQueue : PdfContentParser
	{
		private int optionsAvailable;

		private Stack<PdfRenderingGraphicsState> childOptions = new Stack<PdfRenderingGraphicsState>();
		private List<PdfRenderingError> lastWindow;

		private bool nodeInstance = false;
		private int parentName = 0;
		private PdfCosDictionary generatorHandle = null;

		private PdfLayerRenderTarget captionInstance;

		private Stack<bool> userDataEnabled = new Stack<bool>();
		private bool rootMessage = true;

		private string uriCount = Guid.NewGuid().ToString();

		private double[] currentCaption = new double[64];

		private ExtensibleGraphicPath firstOutput = new ExtensibleGraphicPath();
		private ExtensibleGraphicPath uriMap = null;

		private PdfFillMode logCache;

		private int propStoreID;
		private int generatorEnabled;
		protected PdfImageDecoderContext reasonPosition;
		private PdfRenderingErrorHandling userDataHandle;

		internal PdfFontSubstitution activeCaption;
		internal WindowType lastFont;
		internal PluginEventArgs parentUserData;
		internal PaneScope queryInitialized;
		internal AssistantList pathPosition;
		internal ActivatorCollection pathCollection;
		internal XmlFileContext propStoreDisposed;
		internal DatabaseCollection lockHeader;
		internal EmulatorCollection idAvailable;
		internal StreamContext rootNames;
		internal OutlineCollection cancelPosition;
		internal OutlineCollection cancelLength;
		internal ActivatorStream address;
		internal File syncObjectCount;
		internal DiskService firstFont;

		private Dictionary<string, PdfColorSpace> pathSet = new Dictionary<string, PdfColorSpace>();
		private Dictionary<string, object> optionsToken = new Dictionary<string, object>();
		private Dictionary<long, object> nameDisposed = null;

		internal SelectionQueue(Dictionary<long, object> idHeader, int windowCount, List<PdfRenderingError> sessionCache, byte[] rootGenerator, PdfLayerRenderTarget valuesList, PdfCosDictionary parentCancel, bool urlCount, int outputMap)
			: base(null, rootGenerator)
		{
			this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState()); //replace state object to use extended rendring version 

			this.nameDisposed = idHeader;

			this.currentCaption = new double[64];

			this.propStoreID = 0;
			this.generatorEnabled = 0;

			this.userDataHandle = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.optionsAvailable = windowCount;
			this.lastWindow = sessionCache;

			this.captionInstance = valuesList;
			this.generatorHandle = parentCancel;

			this.userDataEnabled = new Stack<bool>();
			this.rootMessage = true;
			this.nodeInstance = urlCount;

			this.parentName = outputMap;
		}

		internal SelectionQueue(PdfRenderingGraphicsState idHeader, Dictionary<long, object> windowCount, int sessionCache, List<PdfRenderingError> rootGenerator, byte[] valuesList, PdfLayerRenderTarget parentCancel, PdfCosDictionary urlCount, bool outputMap, int filterHeader)
			: base(null, idHeader, valuesList)
		{
			this.graphicsState.Pop();
			this.graphicsState.Push(this.UpdateAssembly(idHeader)); //replace state object to use extended rendring version 

			this.nameDisposed = windowCount;

			this.currentCaption = new double[64];

			this.propStoreID = idHeader.ClipDepth;
			this.generatorEnabled = idHeader.PublishTextFile;

			this.userDataHandle = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.optionsAvailable = sessionCache;
			this.lastWindow = rootGenerator;

			this.captionInstance = parentCancel;
			this.generatorHandle = urlCount;

			this.userDataEnabled = new Stack<bool>();
			this.rootMessage = true;
			this.nodeInstance = outputMap;

			this.parentName = filterHeader;
		}

		internal int CopyRegistry
		{
			get { return this.propStoreID; }
			set { this.propStoreID = value; }
		}

		internal int ProcessProject
		{
			get { return this.generatorEnabled; }
			set { this.generatorEnabled = value; }
		}

		internal PdfImageDecoderContext ReplacePath
		{
			get { return this.reasonPosition; }
			set { this.reasonPosition = value; }
		}

		internal PdfRenderingErrorHandling LoadPlugin
		{
			get { return this.userDataHandle; }
			set { this.userDataHandle = value; }
		}

		private PdfRenderingGraphicsState UpdateAssembly(PdfRenderingGraphicsState idHeader)
		{
			PdfRenderingGraphicsState windowCount;

			if (childOptions.Count == 0)
				windowCount = new PdfRenderingGraphicsState();
			else
				windowCount = childOptions.Pop();

			windowCount.UpdateFromGraphicsState(idHeader);

			return windowCount;
		}

		private void PublishLine()
		{
			this.uriMap = null;
			firstOutput.DeployForm();
		}

		private static double[] ReadColorComponents(double[] operands, int count)
		{
			double[] components = new double[count];
			Array.Copy(operands, 1, components, 0, Math.Max(0, Math.Min(count, operands.Length - 1)));
			return components;
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			if (!this.IsValidOperator(op, doubleOperands, objectOperands))
			{
				string fallbackErrorMessage = String.Format(ServerInfo.FreeNetwork(1), op, doubleOperands[0], objectOperands.Count);

				if (this.userDataHandle == PdfRenderingErrorHandling.ThrowException || this.userDataHandle == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(fallbackErrorMessage);
				}

				PdfRenderingError error = new PdfRenderingError(this.optionsAvailable, PdfRenderingErrorType.InvalidPageContentOperator, fallbackErrorMessage);
				this.lastWindow.Add(error);

				//invalid page content operator
				if (this.userDataHandle == PdfRenderingErrorHandling.IgnorePageContentErrors ||
					this.userDataHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(error.Message);
				}
				return;
			}

			const int PdfContentStreamOperatorType_BDC = (int)'B' << 16 | (int)'D' << 8 | (int)'C';

			if ((int)op == PdfContentStreamOperatorType_BDC)
			{
				// begin of marked content with properties - optional content section
				if (this.captionInstance != PdfLayerRenderTarget.None)
				{
					bool userDataObject = true;

					if (objectOperands.Count > 1)
					{
						PdfCosName tag = objectOperands[0] as PdfCosName;

						if (tag != null)
						{
							if (tag.Value == ServerInfo.FreeNetwork(211))
							{
								// find and process option content - use OC value from BDC operator
								// objectOperands[1] is OC

								object opt = objectOperands[1];
								PdfCosName key = opt as PdfCosName;

								if (key != null)
								{
									//find propertie dictionart
									PdfCosDictionary dict = (this.context as PdfContentStreamContainer).GetPropertyResource(key);

									// get state from option content section
									if (dict != null)
									{
										userDataObject = this.CheckDeployment(dict, this.captionInstance);
									}
								}
							}
						}
					}
					this.rootMessage = (userDataObject && this.rootMessage);
					this.userDataEnabled.Push(this.rootMessage);
				}
			}
			const int PdfContentStreamOperatorType_BMC = (int)'B' << 16 | (int)'M' << 8 | (int)'C';

			if ((int)op == PdfContentStreamOperatorType_BMC)
			{
				// begin of marked content - inherit state of parent section
				if (this.captionInstance != PdfLayerRenderTarget.None)
				{
					bool enabled = (this.userDataEnabled.Count > 0 ? this.userDataEnabled.Peek() : true);
					this.userDataEnabled.Push(enabled);
				}
			}
			const int PdfContentStreamOperatorType_EMC = (int)'E' << 16 | (int)'M' << 8 | (int)'C';

			if ((int)op == PdfContentStreamOperatorType_EMC)
			{
				// end of marked content - restore state of parent section
				if (this.captionInstance != PdfLayerRenderTarget.None)
				{
					if (this.userDataEnabled.Count > 0)
						this.userDataEnabled.Pop();
					this.rootMessage = (this.userDataEnabled.Count > 0 ? this.userDataEnabled.Peek() : true);
				}
			}

			if (op == PdfContentStreamOperatorType.q || (int)op == ((int)'q' << 8 | (int)'q'))
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();

				this.graphicsState.Push(this.UpdateAssembly(windowCount as PdfRenderingGraphicsState));

				this.pathCollection.Invoke(this.graphicsState.Peek() as PdfRenderingGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.Q)
			{
				this.uriMap = null; //dispose other path - we have new one

				if (this.graphicsState.Count > 1)
				{
					PdfGraphicsState windowCount = this.graphicsState.Peek();
					this.graphicsState.Pop();
					this.childOptions.Push(windowCount as PdfRenderingGraphicsState);

					windowCount = this.graphicsState.Peek();
					this.propStoreDisposed.Invoke(windowCount as PdfRenderingGraphicsState);
				}
				else
				{
					if (this.userDataHandle == PdfRenderingErrorHandling.ThrowException || this.userDataHandle == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException(ServerInfo.FreeNetwork(218));
					}

					PdfRenderingError error = new PdfRenderingError(this.optionsAvailable, PdfRenderingErrorType.TooManyGraphicsStateRestores, ServerInfo.FreeNetwork(218));
					this.lastWindow.Add(error);

					//invalid number of Q

					if (this.userDataHandle == PdfRenderingErrorHandling.IgnorePageContentErrors ||
						this.userDataHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(error.Message);
					}
				}
			}
			// exateded graphic 
			else if ((int)op == ((int)'g' << 8 | (int)'s'))
			{
				// set graphics state from resource
				PdfCosName state = objectOperands[0] as PdfCosName;

				this.UnregisterBitmap(state, this.graphicsState.Peek());
			}
			// set stroke color space
			else if ((int)op == ((int)'C' << 8 | (int)'S'))
			{
				PdfCosName xobject = objectOperands[0] as PdfCosName;

				this.LoadGroup(xobject);
			}
			// set fill color space
			else if ((int)op == ((int)'c' << 8 | (int)'s'))
			{
				PdfCosName xobject = objectOperands[0] as PdfCosName;

				this.HideGroup(xobject);
			}
			// set stroke color
			else if ((int)op == ((int)'S' << 8 | (int)'C'))
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();

				double[] colorComponents = ReadColorComponents(doubleOperands, windowCount.StrokeColorSpace.ColorComponentCount);
				windowCount.StrokeColor = colorComponents;
			}
			// set color depended of colorspace e.g pattern
			else if ((int)op == ((int)'S' << 16 | (int)'C' << 8 | (int)'N'))
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();

				if (windowCount.StrokeColorSpace != null)
				{
					if (windowCount.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						windowCount.StrokeColorSpaceID = objectOperands[0].ToString();

						//change poperties depended - StrokeColor - normaly they are not set for Pattern StrokeColorSpace because scn operation sets them
						PdfCosDictionary eventArgsActivity = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

						if (eventArgsActivity != null)
						{
							int outputToken = (int)eventArgsActivity.GetKeyValueAsNumber(PdfNames.PatternType, 0);

							if (outputToken == 1)
							{
								// tiling pattern
								if ((int)eventArgsActivity.GetKeyValueAsNumber(PdfNames.PaintType, 1d) == 2)
								{
									// PaintType 2 - uncolored tiling pattern - color is given with the operator
									double[] colorComponents = ReadColorComponents(doubleOperands, 4); //CMYK
									windowCount.StrokeColor = colorComponents;
								}

								//create pattern tileing
								this.syncObjectCount.Invoke(eventArgsActivity, windowCount as PdfRenderingGraphicsState, true);
							}
							else if (outputToken == 2)
							{
								// shading pattern

								// need to update graphics contex wit hpattern and matrix
								(windowCount as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(windowCount as PdfRenderingGraphicsState).StrokePattern.Shading = this.BatchBuildEmulator(windowCount, eventArgsActivity);

							}
						}
					}
					else
					{
						//not pattern - update current stroke color - normaly SC operator is not used in this case
						double[] colorComponents = ReadColorComponents(doubleOperands, windowCount.StrokeColorSpace.ColorComponentCount);
						windowCount.StrokeColor = colorComponents;
					}
				}

			}
			// set fill color
			else if ((int)op == ((int)'s' << 8 | (int)'c'))
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();

				double[] colorComponents = ReadColorComponents(doubleOperands, windowCount.FillColorSpace.ColorComponentCount);
				windowCount.FillColor = colorComponents;
			}
			// set fill color patter or others
			else if ((int)op == ((int)'s' << 16 | (int)'c' << 8 | (int)'n')) // scn
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();

				if (windowCount.FillColorSpace != null)
				{
					if (windowCount.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						windowCount.FillColorSpaceID = objectOperands[0].ToString();

						//change poperties depended - FillColor
						PdfCosDictionary eventArgsActivity = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

						if (eventArgsActivity != null)
						{
							int outputToken = (int)eventArgsActivity.GetKeyValueAsNumber(PdfNames.PatternType, 0);

							if (outputToken == 1)
							{
								// tiling pattern
								if ((int)eventArgsActivity.GetKeyValueAsNumber(PdfNames.PaintType, 1d) == 2)
								{
									// PaintType 2 - uncolored tiling pattern - color is given with the operator
									double[] colorComponents = ReadColorComponents(doubleOperands, 4); //CMYK

									windowCount.FillColor = colorComponents;
								}

								//create pattern tileing
								this.syncObjectCount.Invoke(eventArgsActivity, windowCount as PdfRenderingGraphicsState, false);
							}
							else if (outputToken == 2)
							{
								// shading pattern

								// need to update graphics contex wit hpattern and matrix
								(windowCount as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(windowCount as PdfRenderingGraphicsState).FillPattern.Shading = this.BatchBuildEmulator(windowCount, eventArgsActivity);
							}
						}
					}
					else
					{
						//not pattern - update current fill color - normaly sc operator is not used in this case
						double[] colorComponents = ReadColorComponents(doubleOperands, windowCount.FillColorSpace.ColorComponentCount);

						windowCount.FillColor = colorComponents;
					}
				}
			}
			// set stroke color RGB - exactly the same action as SC but color space is RGB
			else if ((int)op == ((int)'R' << 8 | (int)'G'))
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();

				// implicit color space conversion by specification
				this.LoadGroup(PdfNames.DeviceRGB);

				double[] colorComponents = ReadColorComponents(doubleOperands, windowCount.StrokeColorSpace.ColorComponentCount);
				windowCount.StrokeColor = colorComponents;
			}
			// set fill color RGB - exactly the same action as sc but color space is RGB
			else if ((int)op == ((int)'r' << 8 | (int)'g'))
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();

				// implicit color space conversion by specification
				this.HideGroup(PdfNames.DeviceRGB);

				double[] colorComponents = ReadColorComponents(doubleOperands, windowCount.FillColorSpace.ColorComponentCount);
				windowCount.FillColor = colorComponents;
			}
			// set stroke color CMYK - exactly the same action as SC but color space is CMYK
			else if (op == PdfContentStreamOperatorType.K)
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();

				// implicit color space conversion by specification
				this.LoadGroup(PdfNames.DeviceCMYK);

				double[] colorComponents = ReadColorComponents(doubleOperands, windowCount.StrokeColorSpace.ColorComponentCount);
				windowCount.StrokeColor = colorComponents;
			}
			// set fill color CMYK - exactly the same action as sc but color space is CMYK
			else if (op == PdfContentStreamOperatorType.k)
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();

				// implicit color space conversion by specification
				this.HideGroup(PdfNames.DeviceCMYK);

				double[] colorComponents = ReadColorComponents(doubleOperands, windowCount.FillColorSpace.ColorComponentCount);
				windowCount.FillColor = colorComponents;
			}
			// set stroke color Gray - exactly the same action as SC but color space is G
			else if (op == PdfContentStreamOperatorType.G)
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();

				// implicit color space conversion by specification
				this.LoadGroup(PdfNames.DeviceGray);

				double[] colorComponents = ReadColorComponents(doubleOperands, windowCount.StrokeColorSpace.ColorComponentCount);
				windowCount.StrokeColor = colorComponents;
			}
			// set fill color - exactly the same action as sc but color space is G
			else if (op == PdfContentStreamOperatorType.g)
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();

				// implicit color space conversion by specification
				this.HideGroup(PdfNames.DeviceGray);

				double[] colorComponents = ReadColorComponents(doubleOperands, windowCount.FillColorSpace.ColorComponentCount);
				windowCount.FillColor = colorComponents;
			}
			// cm operator
			else if ((int)op == ((int)'c' << 8 | (int)'m'))
			{
				PdfMatrix windowCount;

				windowCount = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

				this.graphicsState.Peek().CTM.Multiply(windowCount, false);
			}
			// building path operators
			else if (op == PdfContentStreamOperatorType.m)
			{
				// begin new subpath
				firstOutput.DetachDirectory(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.l)
			{
				firstOutput.InsertContext(doubleOperands[1], doubleOperands[2]);
			}
			else if ((int)op == ((int)'r' << 8 | (int)'e'))
			{
				double xPoint = doubleOperands[1];
				double yPoint = doubleOperands[2];
				double width = doubleOperands[3];
				double height = doubleOperands[4];

				firstOutput.DetachDirectory(xPoint, yPoint);

				firstOutput.InsertContext(xPoint + width, yPoint);
				firstOutput.InsertContext(xPoint + width, yPoint + height);
				firstOutput.InsertContext(xPoint, yPoint + height);

				firstOutput.ConnectConnection();

				firstOutput.CopyPartition(xPoint, yPoint);
			}
			else if (op == PdfContentStreamOperatorType.c) //bezier curve - 3 coords points
			{
				firstOutput.PublishBitmap(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (op == PdfContentStreamOperatorType.v) //bezier curve replicate first point - 2 coords points
			{
				firstOutput.ChangeQueue(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.y)//bezier curve replicate last point - 2 coords points
			{
				firstOutput.ClearServer(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.h)
			{
				firstOutput.ConnectConnection();
			}
			// end path without filling or stroking
			else if (op == PdfContentStreamOperatorType.n)
			{
				if (this.uriMap != null)
				{
					// path is clipping path - update clipping area with current ctm - transformed
					this.pathPosition.Invoke(this.uriMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.logCache, false);
					this.uriMap = null;
				}

				this.PublishLine();
			}
			// graphics state parameters - operators
			// Operator <WidthValue> w
			else if (op == PdfContentStreamOperatorType.w)
			{
				this.graphicsState.Peek().LineWidth = doubleOperands[1];
			}
			// Operator IntegerValue j
			else if (op == PdfContentStreamOperatorType.j)
			{
				this.graphicsState.Peek().LineJoin = (PdfLineJoin)((int)doubleOperands[1]);
			}
			// Operator IntegerValue J
			else if (op == PdfContentStreamOperatorType.J)
			{
				this.graphicsState.Peek().LineCap = (PdfLineCap)((int)doubleOperands[1]);
			}
			// Operator IntegerArray <PhaseValue> d
			else if (op == PdfContentStreamOperatorType.d)
			{
				PdfGraphicsState windowCount = this.graphicsState.Peek();
				windowCount.DashPhase = doubleOperands[1];
				windowCount.DashPattern = MenuItemQueue.FreeNetwork(objectOperands[0] as PdfCosArray);
			}
			//painting path
			// Stroke operator
			else if (op == PdfContentStreamOperatorType.S)
			{
				if (this.rootMessage)
				{
					this.lastFont.Invoke(this.firstOutput, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

					if (this.uriMap != null)
					{
						// path is clipping path - update clipping area with current ctm - transformed
						this.pathPosition.Invoke(this.uriMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.logCache, false);
						this.uriMap = null;
					}
				}
				this.PublishLine();
			}
			// Operator Close Stroke operator
			else if (op == PdfContentStreamOperatorType.s)
			{
				if (this.rootMessage)
				{
					this.firstOutput.ConnectConnection();
					this.lastFont.Invoke(this.firstOutput, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

					if (this.uriMap != null)
					{
						// path is clipping path - update clipping area with current ctm - transformed
						this.pathPosition.Invoke(this.uriMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.logCache, false);
						this.uriMap = null;
					}
				}
				this.PublishLine();
			}
			// Operator Fill operator
			else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
			{
				// Nonzero winding number rule.

				if (this.rootMessage)
				{
					this.parentUserData.Invoke(this.firstOutput, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWindingNumber, false);

					if (this.uriMap != null)
					{
						// path is clipping path - update clipping area with current ctm - transformed
						this.pathPosition.Invoke(this.uriMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.logCache, false);
						this.uriMap = null;
					}
				}
				this.PublishLine();
			}
			// Operator f* even-odd rule
			else if ((int)op == ((int)'f' << 8 | (int)'*'))
			{
				if (this.rootMessage)
				{
					this.parentUserData.Invoke(this.firstOutput, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

					if (this.uriMap != null)
					{
						// path is clipping path - update clipping area with current ctm - transformed
						this.pathPosition.Invoke(this.uriMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.logCache, false);
						this.uriMap = null;
					}
				}
				this.PublishLine();
			}
			// Operator B - fill and stroke operator
			else if (op == PdfContentStreamOperatorType.B)
			{
				if (this.rootMessage)
				{
					this.queryInitialized.Invoke(this.firstOutput, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWindingNumber, false);

					if (this.uriMap != null)
					{
						// path is clipping path - update clipping area with current ctm - transformed
						this.pathPosition.Invoke(this.uriMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.logCache, false);
						this.uriMap = null;
					}
				}
				this.PublishLine();
			}
			// Operator B* - fill and stroke operator
			else if ((int)op == ((int)'B' << 8 | (int)'*'))
			{
				if (this.rootMessage)
				{
					this.queryInitialized.Invoke(this.firstOutput, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

					if (this.uriMap != null)
					{
						// path is clipping path - update clipping area with current ctm - transformed
						this.pathPosition.Invoke(this.uriMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.logCache, false);
						this.uriMap = null;
					}
				}
				this.PublishLine();
			}
			// Operator b - fill and stroke operator with connect close operator
			else if (op == PdfContentStreamOperatorType.b)
			{
				if (this.rootMessage)
				{
					this.firstOutput.ConnectConnection();
					this.queryInitialized.Invoke(this.firstOutput, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWindingNumber, false);

					if (this.uriMap != null)
					{
						// path is clipping path - update clipping area with current ctm - transformed
						this.pathPosition.Invoke(this.uriMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.logCache, false);
						this.uriMap = null;
					}
				}
				this.PublishLine();
			}
			// Operator b* - fill and stroke operator with connect close operator
			else if ((int)op == ((int)'b' << 8 | (int)'*'))
			{
				if (this.rootMessage)
				{
					this.firstOutput.ConnectConnection();
					this.queryInitialized.Invoke(this.firstOutput, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

					if (this.uriMap != null)
					{
						// path is clipping path - update clipping area with current ctm - transformed
						this.pathPosition.Invoke(this.uriMap, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.logCache, false);
						this.uriMap = null;
					}
				}
				this.PublishLine();
			}
			// Operator W - intersect current clip path with current path
			else if (op == PdfContentStreamOperatorType.W)
			{
				if (this.firstOutput.PointsCount == 2)
				{
					// only linear path
					if (this.firstOutput.Operators[this.firstOutput.OperatorsStart] == ExtensibleGraphicPathType.Move)
					{
						// special case - move and close operators only - its ignored path
						// its optimalization / speedup for files with entire page covered with invisibile path with W intersections in every content operation
						return;
					}
				}

				this.uriMap = this.firstOutput; // store path for clipping operator - perform after path painting operator - path ends/closed with path painting
				this.logCache = PdfFillMode.NonZeroWindingNumber;
			}
			// Operator W* - intersect current clip path with current path
			else if ((int)op == ((int)'W' << 8 | (int)'*'))
			{
				if (this.firstOutput.PointsCount == 2)
				{
					// only linear path
					if (this.firstOutput.Operators[this.firstOutput.OperatorsStart] == ExtensibleGraphicPathType.Move)
					{
						// special case - move and close operators only - its ignored path
						// its optimalization / speedup for files with entire page covered with invisibile path with W intersections in every content operation
						return;
					}
				}

				this.uriMap = this.firstOutput; // store path for clipping operator - perform after path painting operator - path ends/closed with path painting
				this.logCache = PdfFillMode.EvenOdd;
			}
			// shading pattern - paint current clipping pattern - current clipping pattern as shading pattern
			// works with clipping area and colorspace
			// sh operators
			else if ((int)op == ((int)'s' << 8 | (int)'h'))
			{
				if (this.rootMessage)
				{
					PdfCosName objectName = objectOperands[0] as PdfCosName;

					// draw shading using CTM and clipping area
					GraphicShading shading = this.BatchBuildEmulator(this.graphicsState.Peek(), objectName);

					this.lockHeader.Invoke(shading, this.graphicsState.Peek() as PdfRenderingGraphicsState);
				}
			}
			// XObject - DO operator
			else if ((int)op == ((int)'D' << 8 | (int)'o'))
			{
				if (this.rootMessage)
				{
					// get resource for XObject - image or form
					PdfCosName xObjectName = objectOperands[0] as PdfCosName;
					PdfCosObject xObjectObject = (this.context as PdfContentStreamContainer).GetXObjectResource(xObjectName);

					if (xObjectObject != null)
					{
						PdfCosStream xObject = xObjectObject as PdfCosStream;

						if (xObject == null)
						{
							// error - not object stream
							switch (this.userDataHandle)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									// throw exception
									throw new PdfInvalidDataException(ServerInfo.FreeNetwork(348) + xObjectName.Value + ServerInfo.FreeNetwork(365));

								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									{
										PdfRenderingError error = new PdfRenderingError(this.optionsAvailable, PdfRenderingErrorType.InvalidObjectType, ServerInfo.FreeNetwork(348) + xObjectName.Value + ServerInfo.FreeNetwork(365));
										this.lastWindow.Add(error);

										if (this.userDataHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
											throw new PdfInvalidDataException(error.Message);
										else
											break;
									}
							}
						}
						else
						{
							if (xObject.InternalStream == null || xObject.InternalStream.Length == 0)
							{
								// error - no image stream
								switch (this.userDataHandle)
								{
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										// throw exception
										throw new PdfInvalidDataException(ServerInfo.FreeNetwork(412) + xObjectName.Value);

									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										PdfRenderingError error = new PdfRenderingError(this.optionsAvailable, PdfRenderingErrorType.MissingImageData, ServerInfo.FreeNetwork(412) + xObjectName.Value);
										this.lastWindow.Add(error);

										if (this.userDataHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
											throw new PdfInvalidDataException(error.Message);
										else
											break;
								}
							}

							// if subtype is Image - draw image	- create image decoder

							PdfCosName objectKey = xObject[PdfNames.Subtype] as PdfCosName;

							if (objectKey == null)
								return;

							if (objectKey.Value == ServerInfo.FreeNetwork(463))
							{
								// subtype /Image - image object
								PdfVisualImage image = PdfImageDecoder.Decode(xObject, true, true, false, this.reasonPosition);

								if (image != null && image.ImageStream != null)
								{
									if (image.IsImageMask)
									{
										this.cancelLength.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
									}
									else
										this.cancelPosition.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
								}
								else
								{
									// error - cant decode image
									switch (this.userDataHandle)
									{
										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											// throw exception
											throw new PdfInvalidDataException(ServerInfo.FreeNetwork(476) + xObjectName.Value + ServerInfo.FreeNetwork(511));

										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
											{
												PdfRenderingError error = new PdfRenderingError(this.optionsAvailable, PdfRenderingErrorType.MissingImageData, ServerInfo.FreeNetwork(476) + xObjectName.Value + ServerInfo.FreeNetwork(511));
												this.lastWindow.Add(error);

												if (this.userDataHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
													throw new PdfInvalidDataException(error.Message);
												else
													break;
											}
									}
								}
							}
							else if (objectKey.Value == ServerInfo.FreeNetwork(554))
							{
								// subtype /Form
								// XObject form - get content stream and render it recursion / iteration

								// see 8.10 Form XObject 

								xObject[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
								this.address.Invoke(xObject, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
								xObject[PdfNames.Parent] = null;


							}
						}
					}
					else
					{
						// raise error - object not found
						switch (this.userDataHandle)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								// throw exception
								throw new PdfInvalidDataException(ServerInfo.FreeNetwork(348) + xObjectName.Value + ServerInfo.FreeNetwork(565));

							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError error = new PdfRenderingError(this.optionsAvailable, PdfRenderingErrorType.MissingObject, ServerInfo.FreeNetwork(348) + xObjectName.Value + ServerInfo.FreeNetwork(565));
								this.lastWindow.Add(error);

								if (this.userDataHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
									throw new PdfInvalidDataException(error.Message);
								else
									break;
						}

					}
				}
			}
			// BI operator
			else if ((int)op == ((int)'B' << 8 | (int)'I'))
			{
				PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.reasonPosition);
				if (this.rootMessage)
				{
					if (image != null && image.ImageStream != null)
					{
						if (image.IsImageMask)
						{
							this.cancelLength.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
						}
						else
							this.cancelPosition.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
					}
					else
					{
						// error - cant decode image
						switch (this.userDataHandle)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								// throw exception
								throw new PdfInvalidDataException(ServerInfo.FreeNetwork(604));

							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError error = new PdfRenderingError(this.optionsAvailable, PdfRenderingErrorType.MissingImageData, ServerInfo.FreeNetwork(604));
								this.lastWindow.Add(error);

								if (this.userDataHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
									throw new PdfInvalidDataException(error.Message);
								else
									break;
						}
					}
				}
			}
			//BT
			else if ((int)op == ((int)'B' << 8 | (int)'T'))
			{
				PdfRenderingGraphicsState windowCount = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				this.generatorEnabled++;
				windowCount.PublishTextFile = this.generatorEnabled;

				windowCount.Tm = new PdfMatrix();
				windowCount.Tlm = windowCount.Tm;

				windowCount.ReducePath = new PdfMatrix();
			}
			//ET
			else if ((int)op == ((int)'E' << 8 | (int)'T'))
			{
				PdfRenderingGraphicsState windowCount = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				if (windowCount.ExtractDatabase != null)
				{
					//priaciple of text clipping - use text paths as vector path - without memorizing and invogin standard text rendering backend - 
					//because operators using path are not suported for text painting and text clipping
					//but usefull for distorted texts etc.
					this.pathPosition.Invoke(windowCount.ExtractDatabase, windowCount, PdfFillMode.NonZeroWindingNumber, true);

					windowCount.ExtractDatabase = null;
				}
			}
			//Tm
			else if ((int)op == ((int)'T' << 8 | (int)'m'))
			{
				// resetujemy macierz
				PdfMatrix windowCount = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

				//Tm is not affected by the current transformation matrix (bu multiplication)
				// set new absolut position of text matrix and text line matrix

				PdfRenderingGraphicsState renderingWindowCount = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				renderingWindowCount.Tm = windowCount;
				renderingWindowCount.Tlm = windowCount;
				renderingWindowCount.ReducePath = new PdfMatrix(windowCount);
			}
			//Tr
			else if ((int)op == ((int)'T' << 8 | (int)'r'))
			{
				// set text rendering mode
				this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
			}
			//Tz
			else if ((int)op == ((int)'T' << 8 | (int)'z'))
			{

				// set horizontal scaling - given in percent so if Tz is 100 - value is 1

				this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
			}
			//Ts
			else if ((int)op == ((int)'T' << 8 | (int)'s'))
			{
				// vertical shift of baseline

				this.graphicsState.Peek().TextRise = doubleOperands[1];
			}
			//Tc
			else if ((int)op == ((int)'T' << 8 | (int)'c'))
			{
				this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
			}
			//Tw
			else if ((int)op == ((int)'T' << 8 | (int)'w'))
			{
				this.graphicsState.Peek().WordSpacing = doubleOperands[1];
			}
			//TL
			else if ((int)op == ((int)'T' << 8 | (int)'L'))
			{
				this.graphicsState.Peek().TextLeading = doubleOperands[1];
			}
			//Td
			else if ((int)op == ((int)'T' << 8 | (int)'d'))
			{
				//Description
				// Move to the start of the next line, offset from the start of the current line by (tx , ty ).tx and ty are numbers expressed in unscaled text space units. More precisely, this operator
				// performs the following assignments:
				//Tlm=[10001] × Tlm

				PdfRenderingGraphicsState windowCount = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				//move point of matrix transform horizotal scalling will be part of rendering
				windowCount.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

				//copy text linematrix to text matrix
				windowCount.Tm = new PdfMatrix(windowCount.Tlm);
				windowCount.ReducePath = new PdfMatrix(windowCount.Tlm);
			}
			//TD
			else if ((int)op == ((int)'T' << 8 | (int)'D'))
			{
				// Move to the start of the next line, offset from the start of the current line by (tx , ty ). As a side effect,
				// this operator sets the leading parameter in the text state.
				PdfRenderingGraphicsState windowCount = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				windowCount.TextLeading = -doubleOperands[2];

				//Move point of matrix transform horizotal scalling will be part of rendering
				windowCount.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

				//copy text linematrix to text matrix
				windowCount.Tm = new PdfMatrix(windowCount.Tlm);
				windowCount.ReducePath = new PdfMatrix(windowCount.Tlm);
			}
			//T* - "move to next line"
			else if ((int)op == ((int)'T' << 8 | (int)'*'))
			{
				//Description
				// Move to the start of the next line. This operator has the same effect as the code
				// 0 -TL Td

				PdfRenderingGraphicsState windowCount = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				windowCount.Tlm.Translate(0, -windowCount.TextLeading);
				windowCount.Tm = new PdfMatrix(windowCount.Tlm);
				windowCount.ReducePath = new PdfMatrix(windowCount.Tlm);
			}
			//Tf
			else if ((int)op == ((int)'T' << 8 | (int)'f'))
			{
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				double fontSize = doubleOperands[1];

				PdfRenderingGraphicsState windowCount = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				windowCount.DeployDialog = this.AttachLine(windowCount, fontName);
				windowCount.FontSize = fontSize;
			}

			else if ((int)op == ((int)'T' << 8 | (int)'j') || (int)op == ((int)'T' << 8 | (int)'J'))
			{
				// Tj and TJ operators - show text

				if (this.rootMessage)
					this.RemoveEmulator(objectOperands[0]);
			}

			else if (op == PdfContentStreamOperatorType.Quotation)
			{
				if (this.rootMessage)
				{
					PdfRenderingGraphicsState windowCount = this.graphicsState.Peek() as PdfRenderingGraphicsState;

					windowCount.Tlm.Translate(0, -windowCount.TextLeading);
					windowCount.Tm = new PdfMatrix(windowCount.Tlm);
					windowCount.ReducePath = new PdfMatrix(windowCount.Tlm);

					this.RemoveEmulator(objectOperands[0]);
				}
			}
			//"
			else if (op == PdfContentStreamOperatorType.QuotationMarks)
			{
				// new line
				// set word and char spacing
				// string
				if (this.rootMessage)
				{
					PdfRenderingGraphicsState windowCount = this.graphicsState.Peek() as PdfRenderingGraphicsState;

					windowCount.WordSpacing = doubleOperands[1];
					windowCount.CharacterSpacing = doubleOperands[2];

					windowCount.Tlm.Translate(0, -windowCount.TextLeading);
					windowCount.Tm = new PdfMatrix(windowCount.Tlm);
					windowCount.ReducePath = new PdfMatrix(windowCount.Tlm);

					this.RemoveEmulator(objectOperands[0]);
				}
			}
			else if (!System.Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				string fallbackErrorMessage = ServerInfo.FreeNetwork(689);

				switch (this.userDataHandle)
				{
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						{
							throw new PdfInvalidPageContentException(fallbackErrorMessage);
						}

					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						{
							PdfRenderingError error = new PdfRenderingError(this.optionsAvailable, PdfRenderingErrorType.InvalidPageContentToken, fallbackErrorMessage);
							this.lastWindow.Add(error);

							if (this.userDataHandle == PdfRenderingErrorHandling.IgnoreAllErrors ||
								this.userDataHandle == PdfRenderingErrorHandling.IgnorePageContentErrors)
							{
								throw new PdfInvalidPageContentException(fallbackErrorMessage);
							}

							break;
						}
					default:
						break;
				}
			}
		}

		public override void HandleEndParsing()
		{
		}

		private void UnregisterBitmap(PdfCosName idHeader, PdfGraphicsState windowCount)
		{
			PdfCosDictionary eventArgsActivity = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(idHeader);

			if (eventArgsActivity != null)
			{
				windowCount.LineWidth = eventArgsActivity.GetKeyValueAsNumber(PdfNames.LW, windowCount.LineWidth);
				windowCount.LineCap = (PdfLineCap)((int)eventArgsActivity.GetKeyValueAsNumber(PdfNames.LC, (int)windowCount.LineCap));
				windowCount.LineJoin = (PdfLineJoin)((int)eventArgsActivity.GetKeyValueAsNumber(PdfNames.LJ, (int)windowCount.LineJoin));
				windowCount.MiterLimit = eventArgsActivity.GetKeyValueAsNumber(PdfNames.ML, windowCount.MiterLimit);

				windowCount.FillAlpha = eventArgsActivity.GetKeyValueAsNumber(PdfNames.ca, windowCount.FillAlpha);
				windowCount.StrokeAlpha = eventArgsActivity.GetKeyValueAsNumber(PdfNames.CA, windowCount.StrokeAlpha);

				//		1.3: Soft mask (SMask) other than none. Optional; PDF 1.4
				PdfCosDictionary activityToken = eventArgsActivity[PdfNames.SMask] as PdfCosDictionary;
				if (activityToken != null)
				{
					(windowCount as PdfRenderingGraphicsState).RebuildDirectory = GraphicSoftMask.CopyClient(activityToken, this.parentName);
				}
				else
				{
					PdfCosName enabled = eventArgsActivity[PdfNames.SMask] as PdfCosName;

					if (enabled != null)
					{
						if (enabled.Value == ServerInfo.FreeNetwork(762))
						{
							(windowCount as PdfRenderingGraphicsState).RebuildDirectory = null;
						}
					}
				}

				this.idAvailable.Invoke(windowCount as PdfRenderingGraphicsState);

				try //catch error for unexisting blendmodes
				{
					//		1.2: Blend mode other than Normal. Optional (PDF 1.4)
					string bmValue = eventArgsActivity.GetKeyValueAsString(PdfNames.BM, ServerInfo.FreeNetwork(773));

					if (bmValue == ServerInfo.FreeNetwork(788))
					{
						bmValue = ServerInfo.FreeNetwork(773);
					}

					windowCount.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bmValue.Substring(1), true);

					this.rootNames.Invoke(windowCount as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

		private GraphicShading BatchBuildEmulator(PdfGraphicsState idHeader, PdfCosName windowCount)
		{
			PdfCosDictionary eventArgsActivity = (this.context as PdfContentStreamContainer).GetShadingResource(windowCount);

			return this.BatchBuildEmulator(idHeader, eventArgsActivity);
		}

		private GraphicShading BatchBuildEmulator(PdfGraphicsState idHeader, PdfCosDictionary windowCount)
		{
			GraphicShading eventArgsActivity = null;

			PdfMatrix matrix = null;

			if (windowCount != null)
			{
				if (windowCount[PdfNames.PatternType] != null)
				{
					PdfCosArray om = windowCount[PdfNames.Matrix] as PdfCosArray;

					if (om != null)
					{
						double[] items = MenuItemQueue.FreeNetwork(om);
						if (items != null && items.Length >= 6)
							matrix = new PdfMatrix(items[0], items[1], items[2], items[3], items[4], items[5]);

					}

					windowCount = windowCount[PdfNames.Shading] as PdfCosDictionary;
				}

				if (windowCount != null)
					eventArgsActivity = GraphicShading.SortPath(windowCount, this.parentName);
			}

			if (eventArgsActivity != null)
			{
				if (matrix != null)
				{
					eventArgsActivity.Matrix = matrix;
					eventArgsActivity.CTM = matrix;
				}
				else
				{
					eventArgsActivity.Matrix = new PdfMatrix();
					eventArgsActivity.CTM = new PdfMatrix(idHeader.CTM);
				}
			}

			return eventArgsActivity;
		}

		private AssistantOptions AttachLine(PdfGraphicsState idHeader, PdfCosName windowCount)
		{
			AssistantOptions emulator = null;

			string hash = ServerInfo.FreeNetwork(895) + windowCount.Value;
			long outputLength = 0;

			PdfCosDictionary fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(windowCount);

			if (fontDictionary == null)
			{
				string fallbackErrorMessage = ServerInfo.FreeNetwork(900) + windowCount.Value + ServerInfo.FreeNetwork(911);

				switch (this.userDataHandle)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(fallbackErrorMessage);

					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError(this.optionsAvailable, PdfRenderingErrorType.MissingObject, fallbackErrorMessage);
						this.lastWindow.Add(error);

						if (this.userDataHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
							throw new PdfInvalidPageContentException(fallbackErrorMessage);
						else
							break;
				}
				//create default Type1 font without metrics
				fontDictionary = new PdfCosDictionaryContainer();

				fontDictionary[PdfNames.Type] = PdfNames.Font;
				fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
				fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDictionary[PdfNames.BaseFont] = new PdfCosName(ServerInfo.FreeNetwork(944));
			}
			else
			{
				PdfCosDictionaryContainer dictionaryContainer = fontDictionary as PdfCosDictionaryContainer;
				if (dictionaryContainer != null)
					outputLength = dictionaryContainer.OriginalObjectNumber;
			}

			idHeader.FontDictionary = fontDictionary;

			if (this.optionsToken.ContainsKey(hash))
			{
				emulator = (AssistantOptions)this.optionsToken[hash];
			}
			else if (outputLength != 0 && this.nameDisposed.ContainsKey(outputLength))
			{
				emulator = (AssistantOptions)this.nameDisposed[outputLength];
			}
			else
			{

				PdfCosName fontType = fontDictionary[PdfNames.Subtype] as PdfCosName;
				PdfCosObject fontDescendants = fontDictionary[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

				if (fontType != null)
				{
					if (fontType.Value == ServerInfo.FreeNetwork(965))
					{
						emulator = WindowFactory.FreeNetwork(fontDictionary, this.activeCaption);
					}
					else if (fontType.Value == ServerInfo.FreeNetwork(978))
					{
						emulator = WindowFactory.SplitServer(fontDictionary, this.activeCaption);
					}
					else if (fontType.Value == ServerInfo.FreeNetwork(991))
					{
						emulator = WindowFactory.SplitServer(fontDictionary, this.activeCaption);

					}
					else if (fontType.Value == ServerInfo.FreeNetwork(1008))
					{
						emulator = WindowFactory.SplitServer(fontDictionary, this.activeCaption);
					}
					else if (fontType.Value == ServerInfo.FreeNetwork(1027))
					{
						emulator = WindowFactory.CopyClient(fontDictionary);

					}
					else
					{
						emulator = WindowFactory.SplitServer(fontDictionary, this.activeCaption);
					}
				}
				else if (charProcs != null)
				{
					//font program via CharProcs require type 3 - weird
					emulator = WindowFactory.CopyClient(fontDictionary);
				}
				else if (fontDescendants != null)
				{
					emulator = WindowFactory.FreeNetwork(fontDictionary, this.activeCaption);
				}
				else
				{
					// unknown font type
					emulator = WindowFactory.SplitServer(fontDictionary, this.activeCaption);
				}

				if (emulator != null)
				{
					this.optionsToken[hash] = emulator;
					if (outputLength != 0)
						this.nameDisposed[outputLength] = emulator;
				}


			}
			return emulator;
		}

		private void RemoveEmulator(PdfCosObject idHeader)
		{
			PdfRenderingGraphicsState windowCount = this.graphicsState.Peek() as PdfRenderingGraphicsState;

			if (windowCount.DeployDialog == null)
				return;

			windowCount.ShowContext = new List<GlyphDisplayContext>();

			// process glyph positioning (adjustoing ) and return used glyph indicies

			if (idHeader.Type == PdfCosObjectType.Array)
			{
				PdfCosArray activity = idHeader as PdfCosArray;

				for (int i = 0; i < activity.Length; i++)
				{
					if (activity[i].Type == PdfCosObjectType.String)
					{
						this.SearchDatabase(windowCount, activity[i] as PdfCosString);
					}
					else if (activity[i] is PdfCosNumber)
					{
						// horizontal or vertical displacement is subtracted from the current
						// position by the formula:
						this.RebuildStore(windowCount, -((PdfCosNumber)activity[i]).Value * windowCount.FontSize * 0.001);
					}
				}
			}
			else if (idHeader.Type == PdfCosObjectType.String)
			{
				PdfCosString input = idHeader as PdfCosString;
				this.SearchDatabase(windowCount, input);
			}
			this.firstFont.Invoke(windowCount);

			this.firstOutput.OrderActivity();
		}

		private void SearchDatabase(PdfRenderingGraphicsState idHeader, PdfCosString windowCount)
		{
			byte[] bytesArray = windowCount.BinaryValue;

			int startIndex = 0;
			int glyphCode = 0;
			int glyphCodeSize = 0;
			int glyphIndex = -1;

			while (startIndex < bytesArray.Length)
			{
				glyphCode = idHeader.DeployDialog.DisconnectMemory.IncreaseConnection(bytesArray, startIndex, out glyphCodeSize);

				glyphIndex = idHeader.DeployDialog.DisconnectMemory.RebuildEmulator(glyphCode);

				if (glyphIndex >= 0)
				{
					this.ResolveBitmap(idHeader, glyphIndex);
				}

				// https://www.adobe.com/content/dam/acom/en/devnet/pdf/pdfs/PDF32000_2008.pdf section 9.4.3 - word spacing applied only for single char - 32
				if (glyphCode == 32 && glyphCodeSize == 1)
				{
					this.RebuildStore(idHeader, idHeader.WordSpacing);
				}

				startIndex += glyphCodeSize;
			}
		}

		private void RebuildStore(PdfRenderingGraphicsState idHeader, double windowCount)
		{
			if (idHeader.DeployDialog.UncheckActivity)
			{
				idHeader.ReducePath.Translate(windowCount * idHeader.HorizontalScaling, 0);
			}
			else
			{
				// vertical writing mode
				idHeader.ReducePath.Translate(0, windowCount);
			}
		}

		private void ResolveBitmap(PdfRenderingGraphicsState idHeader, int windowCount)
		{
			// font size, scaling and rise matrix
			PdfMatrix eventArgsActivity = new PdfMatrix(idHeader.FontSize * idHeader.HorizontalScaling, 0, 0, idHeader.FontSize, 0, idHeader.TextRise);

			int index = idHeader.DeployDialog.CloneMemory(windowCount);

			PdfMatrix options = null;
			PdfMatrix cloneEnabled;
			GlyphDisplayContext valuesCount;

			if (idHeader.DeployDialog.UncheckActivity == false) //rotacja
			{
				options = new PdfMatrix(idHeader.ReducePath);

				idHeader.DeployDialog.SaveTemplate(windowCount, this.currentCaption);

				double value = this.currentCaption[3] * 0.001;
				double windowHandle = this.currentCaption[4] * 0.001;

				double xInstance = value * idHeader.FontSize;
				double position = windowHandle * idHeader.FontSize;

				idHeader.ReducePath.Translate(-xInstance, -position);
			}

			cloneEnabled = new PdfMatrix(idHeader.ReducePath);

			cloneEnabled.Multiply(eventArgsActivity);

			if (idHeader.ShowContext.Count == 0)
			{
				idHeader.FreeDialog = new PdfMatrix(cloneEnabled);
				idHeader.FreeDialog.TX = 0;
				idHeader.FreeDialog.TY = 0;
			}


			valuesCount = new GlyphDisplayContext();
			valuesCount.GlyphIndex = index;
			valuesCount.X = cloneEnabled.TX;
			valuesCount.Y = cloneEnabled.TY;

			idHeader.ShowContext.Add(valuesCount);

			idHeader.DeployDialog.DisposeStream(windowCount, this.currentCaption);

			double offserUserTokenObject = this.currentCaption[2];

			if (idHeader.DeployDialog.ClearServer.PublishOptions.LoadGroup != ContextAttribute.valuesList)
			{
				// added missing ' ' char or two TD operator on two lines - to not affect width of this char
				if (!(windowCount == 32 && index == 0 && idHeader.DeployDialog.DisconnectMemory.ConnectConnection == ServerInfo.FreeNetwork(1040)))
				{
					if (idHeader.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ServerInfo.FreeNetwork(1073))
					{
						offserUserTokenObject = 0;
					}

					this.firstOutput.OrderActivity();

					GlyphDefinition eventArgsToken = idHeader.DeployDialog.ClearServer.PublishOptions.SaveConnection(index, idHeader.DeployDialog, offserUserTokenObject, this.firstOutput);

					valuesCount.VectorGlyph = eventArgsToken;
				}
			}

			if (idHeader.DeployDialog.UncheckActivity)
			{
				double outputRenew = ((this.currentCaption[2] * 0.001 * idHeader.FontSize) + idHeader.CharacterSpacing) * idHeader.HorizontalScaling;

				idHeader.ReducePath.Translate(outputRenew, 0);
			}
			else
			{
				idHeader.DeployDialog.SaveTemplate(windowCount, this.currentCaption);

				//in rotation mode (vertical mode) we have to restore current path
				// we have changed current path by glyph info
				double constantHolder = ((this.currentCaption[2] * 0.001) * idHeader.FontSize) + idHeader.CharacterSpacing;
				idHeader.ReducePath = options;

				idHeader.ReducePath.Translate(0, constantHolder);
			}
		}

		internal bool CheckDeployment(PdfCosDictionary idHeader, PdfLayerRenderTarget windowCount)
		{
			bool activityInterface = true;

			if (this.generatorHandle != null)
			{
				string oType = idHeader.GetKeyValueAsString(PdfNames.Type, "");

				if (oType == ServerInfo.FreeNetwork(1088))
				{
					// single oc group
					activityInterface = this.PublishMenu(idHeader, windowCount);
				}
				else if (oType == ServerInfo.FreeNetwork(1097))
				{
					// oc membership
					PdfCosArray outputSet = idHeader[PdfNames.OCGs] as PdfCosArray;

					if (outputSet == null)
					{
						PdfCosDictionary outputLength = idHeader[PdfNames.OCGs] as PdfCosDictionary;

						if (outputLength != null)
						{
							outputSet = new PdfCosArray();
							outputSet.Add(outputLength);
						}
					}

					if (outputSet != null)
					{
						bool[] outputToken = new bool[outputSet.Length];

						for (int i = 0; i < outputSet.Length; i++)
						{
							outputToken[i] = this.PublishMenu(outputSet[i] as PdfCosDictionary, windowCount);
						}

						string objectCheck = idHeader.GetKeyValueAsString(PdfNames.P, ServerInfo.FreeNetwork(1108));

						if (objectCheck == ServerInfo.FreeNetwork(1121))
						{
							activityInterface = true;
							for (int i = 0; i < outputToken.Length; i++)
							{
								activityInterface &= outputToken[i];
							}
						}
						else if (objectCheck == ServerInfo.FreeNetwork(1108))
						{
							activityInterface = false;
							for (int i = 0; i < outputToken.Length; i++)
							{
								activityInterface |= outputToken[i];
							}
						}
						else if (objectCheck == ServerInfo.FreeNetwork(1134))
						{
							activityInterface = false;
							for (int i = 0; i < outputToken.Length; i++)
							{
								activityInterface |= outputToken[i];
							}

							activityInterface = !activityInterface;
						}
						else if (objectCheck == ServerInfo.FreeNetwork(1149))
						{
							activityInterface = true;
							for (int i = 0; i < outputToken.Length; i++)
							{
								activityInterface &= outputToken[i];
							}
							activityInterface = !activityInterface;
						}
					}
				}
			}

			return activityInterface;
		}

		private bool PublishMenu(PdfCosDictionary idHeader, PdfLayerRenderTarget windowCount)
		{
			if (windowCount == PdfLayerRenderTarget.None) //exec OCG state
				return true;

			bool outputLog = idHeader.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ServerInfo.FreeNetwork(1164);

			PdfCosDictionary activityCheck = idHeader[PdfNames.Usage] as PdfCosDictionary;

			if (activityCheck != null)
			{
				PdfCosDictionary objectToken;

				objectToken = activityCheck[PdfNames.View] as PdfCosDictionary;
				if (objectToken != null)
				{
					string cloneLength = objectToken.GetKeyValueAsString(PdfNames.ViewState, "");

					if (cloneLength == ServerInfo.FreeNetwork(1164))
					{
						outputLog = true;
					}
					else if (cloneLength == ServerInfo.FreeNetwork(1171))
					{
						outputLog = false;
					}
				}


				switch (windowCount)
				{
					case PdfLayerRenderTarget.Print:
						objectToken = activityCheck[PdfNames.Print] as PdfCosDictionary;
						if (objectToken != null)
						{
							string inputToken = objectToken.GetKeyValueAsString(PdfNames.PrintState, "");
							if (inputToken == ServerInfo.FreeNetwork(1164))
							{
								outputLog = true;
							}
							else if (inputToken == ServerInfo.FreeNetwork(1171))
							{
								outputLog = false;
							}
						}

						break;
					case PdfLayerRenderTarget.Export:
						objectToken = activityCheck[PdfNames.Export] as PdfCosDictionary;
						if (objectToken != null)
						{
							string connectEnabled = objectToken.GetKeyValueAsString(PdfNames.ExportState, "");
							if (connectEnabled == ServerInfo.FreeNetwork(1164))
							{
								outputLog = true;
							}
							else if (connectEnabled == ServerInfo.FreeNetwork(1171))
							{
								outputLog = false;
							}
						}

						break;
				}
			}

			return outputLog;
		}
	}
}

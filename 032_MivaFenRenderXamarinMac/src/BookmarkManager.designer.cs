namespace MivaFen.Render.Xamarin.Mac
{
	using System;
	using System.Collections.Generic;
	
	internal class BookmarkManager
	{
		MivaFen.Rendering.Core.ExtensibleGraphicPath parsingPath;
		bool multiThreaded;
		int threadCount;
		byte[] workBuffer;
		bool nextGenEngine;
		PdfPage page;
		int pageNumber;
		System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> renderingErrors;
		MivaFen.Rendering.PdfRenderingErrorHandling errorHandling;
		MivaFen.Graphics.PdfMatrix pageMatrix;
		ActivitySettings renderTarget;
		System.Collections.Generic.List<ActivatorQueue> activeParsers;
		MivaFen.Imaging.PdfImageDecoderContext imageDecoderContext;
		MivaFen.Rendering.PdfFontSubstitution fontSubstitution;
		System.Collections.Generic.Dictionary<System.Int64, System.Object> globalCache;
		MivaFen.Rendering.PdfLayerRenderTarget layerRenderTarget;
		MivaFen.Core.Cos.PdfCosDictionary layerConfiguration;
		System.Collections.Generic.List<MivaFen.Core.Cos.PdfCosStream> activeForms = new System.Collections.Generic.List<MivaFen.Core.Cos.PdfCosStream>();
		bool stopped;

		internal BookmarkManager(PdfPage page, int pageNumber, MivaFen.Rendering.PdfRendererSettings settings, System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> renderingErrors)
		{
			this.page = page;
			this.activeParsers = new System.Collections.Generic.List<ActivatorQueue>();
			this.stopped = false;
			this.nextGenEngine = false;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			if (settings.InternalContext.RenderListWorkbuffer != null)
			{
				this.workBuffer = settings.InternalContext.RenderListWorkbuffer;
			}
			else
			{
				this.workBuffer = new System.Byte[1048576];
			}
			
			if (settings.InternalContext.ParsingGraphicPath != null)
			{
				this.parsingPath = settings.InternalContext.ParsingGraphicPath;
				this.parsingPath.RebuildDatabase();
			}
			else
			{
				this.parsingPath = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
			}
		}

		internal System.Int32 ShowReference
		{
			get
			{
				return this.pageNumber;
			}
		}

		internal void SortActivator(MivaFen.Rendering.PdfTileRenderer tileRenderer, ActivitySettings target, System.Double width, System.Double height, MivaFen.Rendering.PdfRendererSettings settings, System.Collections.Generic.Dictionary<System.String, System.String> options)
		{
			MivaFen.Graphics.PdfStandardRectangle mediaBox = this.page.CropBox;
			if (mediaBox == null)
			{
				mediaBox = this.page.MediaBox;
			}
			
			MivaFen.Rendering.Core.BoundingBox reg = new MivaFen.Rendering.Core.BoundingBox(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
			mediaBox = new MivaFen.Graphics.PdfStandardRectangle((System.Double)reg.X1, (System.Double)reg.Y1, (System.Double)reg.X2, (System.Double)reg.Y2);

			this.pageMatrix = new MivaFen.Graphics.PdfMatrix();
			System.Double scaleX = 1.0d;
			System.Double scaleY = 1.0d;
			this.pageMatrix.Translate(-mediaBox.LLX, -mediaBox.URY);
			this.pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
			this.pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.RotatedMatrix((System.Double)this.page.Rotation), true);

			if (options.ContainsKey(BuilderSettings.HideMenu(3650)) || options.ContainsKey(BuilderSettings.HideMenu(30406)))
			{
				this.nextGenEngine = true;

				if (settings.RenderingSurface != null)
				{
					settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
				}
				
				if(tileRenderer != null)
				{
					this.pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, this.page.Rotation);
				}
			}

			if (!this.stopped)
			{
				this.renderTarget = target;
				RenderPageContent(target, width, height, settings, options);
			}
		}

		internal void UpdateStore(MivaFen.Annotations.PdfAnnotation annotation, ActivitySettings target, System.Double width, System.Double height, MivaFen.Rendering.PdfRendererSettings settings, System.Collections.Generic.Dictionary<System.String, System.String> options, System.Int32 appearanceState)
		{
			this.renderTarget = target;
			var rect = annotation.CosDictionary[MivaFen.Core.PdfNames.Rect] as MivaFen.Core.Cos.PdfCosArray;
			if (rect != null)
			{
				System.Double resolvedHeight = 0.0d;
				if (rect.Length > 3)
				{
					resolvedHeight = System.Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
				}
				
				this.pageMatrix = new MivaFen.Graphics.PdfMatrix();
				System.Double scaleX = 1.0d;
				System.Double scaleY = 1.0d;
				this.pageMatrix.Translate(0, -resolvedHeight);
				this.pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
				this.pageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.RotatedMatrix((System.Double)this.page.Rotation), true);

				if (options.ContainsKey(BuilderSettings.HideMenu(3650)) || options.ContainsKey(BuilderSettings.HideMenu(30406)))
				{
					this.nextGenEngine = true;

					if (settings.RenderingSurface != null)
					{
						settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
					}
				}
				
				GenerateTeltanex(annotation, target, width, height, settings, options, appearanceState);
			}
		}

		internal void UncheckControl()
		{
			this.stopped = true;
			for (System.Int32 i = 0; i < this.activeParsers.Count; i++)
			{
				this.activeParsers[i].Stop();
			}
		}

		private void RenderPageContent(ActivitySettings target, System.Double width, System.Double height, MivaFen.Rendering.PdfRendererSettings settings, System.Collections.Generic.Dictionary<System.String, System.String> options)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;
			this.layerConfiguration = settings.SaveActivator;
			this.fontSubstitution = settings.FontSubstitution;
			this.globalCache = settings.GlobalCache;
			this.nextGenEngine = options.ContainsKey(BuilderSettings.HideMenu(3650));

			this.errorHandling = settings.ErrorHandling;
			var mediaBox = this.page.CropBox;
			if (mediaBox == null)
			{
				mediaBox = this.page.MediaBox;
			}

			this.imageDecoderContext = new MivaFen.Imaging.PdfImageDecoderContext();
			this.imageDecoderContext.DecodeForRendering = options.ContainsKey(BuilderSettings.HideMenu(30431));
			this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(BuilderSettings.HideMenu(3650));
			this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(BuilderSettings.HideMenu(30464));
			this.imageDecoderContext.DecodeToBgra = options.ContainsKey(BuilderSettings.HideMenu(30501));
			this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(BuilderSettings.HideMenu(30526));
			this.imageDecoderContext.Force32BitImages = options.ContainsKey(BuilderSettings.HideMenu(30565));
			var contents = this.page.CosDictionary[MivaFen.Core.PdfNames.Contents] as MivaFen.Core.Cos.PdfCosArray;
			MivaFen.Core.PdfStream decodedContentStream = null;

			if (contents != null)
			{
				decodedContentStream = new MivaFen.Core.PdfBlockStream();
				decodedContentStream.WriteByte(113);
				decodedContentStream.WriteByte(10);
				for (System.Int32 i = 0; i < contents.Length; i++)
				{
					if (this.stopped)
					{
						return;
					}

					var contentPart = contents[i] as MivaFen.Core.Cos.PdfCosStream;
					if (contentPart != null)
					{
						contentPart.DecodedStream.WriteTo(decodedContentStream);
						decodedContentStream.WriteByte(32);
					}
				}
				decodedContentStream.WriteByte(81);
				decodedContentStream.WriteByte(10);
				MivaFen.Rendering.PdfPageRenderer.RemoveActivity(decodedContentStream, mediaBox);
			}
			else
			{
				var contentStream = this.page.CosDictionary[MivaFen.Core.PdfNames.Contents] as MivaFen.Core.Cos.PdfCosStream;
				if (contentStream != null)
				{
					decodedContentStream = contentStream.DecodedStream;
					decodedContentStream.WriteByte(10);
					MivaFen.Rendering.PdfPageRenderer.RemoveActivity(decodedContentStream, mediaBox);
				}
			}

			if (this.stopped)
			{
				return;
			}

			this.multiThreaded = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is DockingPaneSite;
			this.threadCount = settings.RenderThreadCount;

			if (this.threadCount == 0)
			{
				this.threadCount = 1;
			}

			try
			{
				var parser = new ActivatorQueue(this.globalCache, this.pageNumber, this.renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.SaveActivator, this.multiThreaded, this.threadCount);

				if (decodedContentStream != null)
				{
                    decodedContentStream.Position = 0;
					parser.activeAddress = this.fontSubstitution;
					parser.JoinAssistant = this.imageDecoderContext;
					parser.Context = this.page;
					parser.HideConfig = this.errorHandling;
					this.activeParsers.Add(parser);
					AttachHandlers(parser);
					parser.ParseContent(decodedContentStream, true, true);
					DetachHandlers(parser);
					this.activeParsers.Remove(parser);
				}

				var renderText = settings.RenderText;
				var renderImages = settings.RenderImages;
				var renderGraphics = settings.RenderGraphics;
				try
				{
				settings.RenderText = true;
				settings.RenderImages = true;
				settings.RenderGraphics = true;

				if (settings.InternalContext.Data == null)
				{
					System.Boolean visible;
					for (System.Int32 i = 0; i < this.page.Annotations.Count; i++)
					{
						if (this.stopped)
						{
							return;
						}

						visible = true;
						var optionalContent = this.page.Annotations[i].CosDictionary[MivaFen.Core.PdfNames.OC] as MivaFen.Core.Cos.PdfCosDictionary;
						if(optionalContent != null)
						{
							visible = parser.ToggleDomain(optionalContent, settings.LayerRenderTarget);
						}

						if (visible && (this.page.Annotations[i].Type == MivaFen.Annotations.PdfAnnotationType.Widget) && (this.page.Annotations[i] as MivaFen.Forms.PdfFieldWidget).Visibility == MivaFen.Forms.PdfFieldWidgetVisibility.Hidden)
						{
							continue;
						}

						if (visible && (this.page.Annotations[i].Type == MivaFen.Annotations.PdfAnnotationType.Widget ? settings.RenderFormFields == true : (settings.RenderAnnotations == true && this.page.Annotations[i].Hidden == false && this.page.Annotations[i].Invisible == false)))
						{
							RenderAnnotation(this.page.Annotations[i], -1);
						}
					}
				}
				}
				finally
				{
					settings.RenderText = renderText;
					settings.RenderImages = renderImages;
					settings.RenderGraphics = renderGraphics;
				}

				target.GenerateTeltanex();
			}
			catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.Continue || settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (MivaFen.Core.Exceptions.PdfInvalidDataException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (System.Exception ex)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				var error = new MivaFen.Rendering.PdfRenderingError(this.pageNumber, MivaFen.Rendering.PdfRenderingErrorType.GenericError, ex.Message);
				this.renderingErrors.Add(error);
			}
		}

		internal void GenerateTeltanex(MivaFen.Annotations.PdfAnnotation annotation, ActivitySettings target, System.Double width, System.Double height, MivaFen.Rendering.PdfRendererSettings settings, System.Collections.Generic.Dictionary<System.String, System.String> options, System.Int32 appearanceState)
		{
			this.layerRenderTarget = settings.LayerRenderTarget;
			this.layerConfiguration = settings.SaveActivator;
			this.fontSubstitution = settings.FontSubstitution;
			this.globalCache = settings.GlobalCache;
			this.nextGenEngine = options.ContainsKey(BuilderSettings.HideMenu(3650));

			this.errorHandling = settings.ErrorHandling;
			
			this.imageDecoderContext = new MivaFen.Imaging.PdfImageDecoderContext();
			this.imageDecoderContext.DecodeForRendering = options.ContainsKey(BuilderSettings.HideMenu(30431));
			this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(BuilderSettings.HideMenu(3650));
			this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(BuilderSettings.HideMenu(30464));
			this.imageDecoderContext.DecodeToBgra = options.ContainsKey(BuilderSettings.HideMenu(30501));
			this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(BuilderSettings.HideMenu(30526));
			this.imageDecoderContext.Force32BitImages = options.ContainsKey(BuilderSettings.HideMenu(30565));
			if (this.stopped)
			{
				return;
			}

			this.multiThreaded = settings.IsViewerContext || settings.RenderThreadCount > 0 || target is DockingPaneSite;
			this.threadCount = settings.RenderThreadCount;

			if (this.threadCount == 0)
			{
				this.threadCount = 1;
			}

			try
			{
				new ActivatorQueue(this.globalCache, this.pageNumber, this.renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.SaveActivator, this.multiThreaded, this.threadCount);
				RenderAnnotation(annotation, appearanceState);
				target.GenerateTeltanex();
			}
			catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.Continue || settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (MivaFen.Core.Exceptions.PdfInvalidDataException)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}
			}
			catch (System.Exception ex)
			{
				if (settings.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw;
				}

				var error = new MivaFen.Rendering.PdfRenderingError(this.pageNumber, MivaFen.Rendering.PdfRenderingErrorType.GenericError, ex.Message);
				this.renderingErrors.Add(error);
			}
		}

		private void RenderAnnotation(MivaFen.Annotations.PdfAnnotation annotation, System.Int32 appearanceState)
		{
			MivaFen.Core.Cos.PdfCosStream appearanceStream = null;
			var checkWidget = annotation as MivaFen.Forms.PdfCheckWidget;
			if (checkWidget != null)
			{
				var appearance = ((appearanceState == -1) ? checkWidget.Checked : (appearanceState == 1)) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
				if (appearance != null)
				{
					appearanceStream = appearance.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
				}
			}
			else if (annotation.NormalAppearance != null)
			{
				appearanceStream = annotation.NormalAppearance.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
			}
			if (appearanceStream == null && checkWidget == null)
			{
				if(annotation.VisualRectangle != null)
				{
					var visualRectangle = annotation.VisualRectangle;
					if (visualRectangle.Width > 0)
					{
						if (visualRectangle.Height > 0)
						{
							annotation.CreateAppearance(true);
							if (annotation.NormalAppearance != null)
							{
								appearanceStream = annotation.NormalAppearance.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
							}
						}
					}
				}
			}
			
			if (appearanceStream != null)
			{
				var annotationRect = annotation.CosDictionary[MivaFen.Core.PdfNames.Rect] as MivaFen.Core.Cos.PdfCosArray;
				if (annotationRect != null)
				{
					ReadRectangle(annotationRect, out System.Double xMin, out System.Double yMin, out System.Double xMax, out System.Double yMax);
					System.Double annotationWidth = xMax - xMin;
					System.Double annotationHeight = yMax - yMin;
					var bbox = appearanceStream[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
					if (bbox != null && annotationWidth != 0 && annotationHeight != 0 && annotationWidth < 65535  && annotationHeight < 65535)
					{
						System.Double[] appBBox = new System.Double[4];
						ReadRectangle(bbox, out appBBox[0], out appBBox[1], out appBBox[2], out appBBox[3]);
						var matrix = appearanceStream[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
						ActivityQueue.SelectTeltanex(matrix != null ? ActivityQueue.HideMenu(matrix) : new MivaFen.Graphics.PdfMatrix(), appBBox);
						System.Double annotationBoxScaleX = (appBBox[2] == appBBox[0]) ? 0 : (annotationWidth / (appBBox[2] - appBBox[0]));
						System.Double annotationBoxScaleY = (appBBox[3] == appBBox[1]) ? 0 : (annotationHeight / (appBBox[3] - appBBox[1]));
						System.Double annotationBoxMoveX = -(appBBox[0] * annotationBoxScaleX);
						System.Double annotationBoxMoveY = -(appBBox[1] * annotationBoxScaleY);

						if (appearanceState == -1)
						{
							annotationBoxMoveX = xMin - (appBBox[0] * annotationBoxScaleX);
							annotationBoxMoveY = yMin - (appBBox[1] * annotationBoxScaleY);
						}
						var tm = new MivaFen.Rendering.PdfRenderingGraphicsState();
						tm.CTM = new MivaFen.Graphics.PdfMatrix(annotationBoxScaleX, 0, 0, annotationBoxScaleY, annotationBoxMoveX, annotationBoxMoveY);
						DrawFormXObject(appearanceStream, tm, false);
					}
				}
			}
		}

		private void ReadRectangle(MivaFen.Core.Cos.PdfCosArray array, out System.Double left, out System.Double bottom, out System.Double right, out System.Double top)
		{
			left = array.GetElementAsNumber(0);
			bottom = array.GetElementAsNumber(1);
			right = array.GetElementAsNumber(2);
			top = array.GetElementAsNumber(3);
			if (right < left)
			{
				System.Double tmp = right;
				right = left;
				left = tmp;
			}
			if (top < bottom)
			{
				System.Double tmp = top;
				top = bottom;
				bottom = tmp;
			}
		}

		private void AttachHandlers(ActivatorQueue parser)
		{
			parser.wrapperHandle += this.SaveGraphicsState;
			parser.containerSet += this.RestoreGraphicsState;
			parser.currentReason += this.ApplyGraphicsState;
			parser.previousVariable += this.StrokePath;
			parser.dataInitialized += this.FillPath;
			parser.nameInstance += this.FillStrokePath;
			parser.filterInstance += this.ClipPath;
			parser.outputID += this.PaintShading;
			parser.generatorCache += this.ApplySoftMask;
			parser.queryPosition += this.DrawImage;
			parser.generatorList += this.DrawInlineImage;
			parser.versionMap += this.DrawFormXObject;
			parser.captionLength += this.SetPattern;
			parser.logAvailable += this.DrawText;
		}

		private void DetachHandlers(ActivatorQueue parser)
		{
			parser.wrapperHandle -= this.SaveGraphicsState;
			parser.containerSet -= this.RestoreGraphicsState;
			parser.currentReason -= this.ApplyGraphicsState;
			parser.previousVariable -= this.StrokePath;
			parser.dataInitialized -= this.FillPath;
			parser.nameInstance -= this.FillStrokePath;
			parser.filterInstance -= this.ClipPath;
			parser.outputID -= this.PaintShading;
			parser.generatorCache -= this.ApplySoftMask;
			parser.queryPosition -= this.DrawImage;
			parser.generatorList -= this.DrawInlineImage;
			parser.versionMap -= this.DrawFormXObject;
			parser.captionLength -= this.SetPattern;
			parser.logAvailable -= this.DrawText;
		}

		private void SaveGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderTarget.BatchBuildOutline(state);
		}

		private void RestoreGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderTarget.IncreasePartition(state);
		}

		private void ApplyGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderTarget.UnregisterOptions(state);
		}

		private void StrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, System.Boolean isText)
		{
			if (state.StrokeColorSpace != null && (state.StrokeColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern) && (state.StrokePattern != null))
			{
				if (state.StrokePattern.Shading != null)
				{
					this.renderTarget.BatchBuildOutline(state);
					this.renderTarget.TestLine(path, state);
					this.renderTarget.RebuildDatabase(state.StrokePattern.Shading, state, false, true);
					state.ClipDepth = state.ClipDepth - 1;
					this.renderTarget.IncreasePartition(state);
				}
				else
				{
					this.renderTarget.BatchBuildOutline(state);
					this.renderTarget.TestLine(path, state);
					this.renderTarget.RebuildIcon(path, state, this.pageMatrix, true);
					state.ClipDepth = state.ClipDepth - 1;
					this.renderTarget.IncreasePartition(state);
				}
			}
			else if (state.StrokeColorSpace != null)
			{
				this.renderTarget.RemoveActivity(path, state, isText);
			}
		}

		private void FillPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, System.Boolean isText)
		{
			if (state.FillColorSpace != null && (state.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern) && (state.FillPattern != null))
			{
				if (state.FillPattern.Shading != null)
				{
					this.renderTarget.BatchBuildOutline(state);
					this.renderTarget.AddForm(path, state, fillMode, isText);
					this.renderTarget.RebuildDatabase(state.FillPattern.Shading, state, isText, false);
					state.ClipDepth = state.ClipDepth - 1;
					this.renderTarget.IncreasePartition(state);
				}
				else
				{
					this.renderTarget.BatchBuildOutline(state);
					this.renderTarget.AddForm(path, state, fillMode, isText);
					this.renderTarget.RebuildIcon(path, state, this.pageMatrix, isText);
					state.ClipDepth = state.ClipDepth - 1;
					this.renderTarget.IncreasePartition(state);
				}
			}
			else if (state.FillColorSpace != null)
			{
				this.renderTarget.CloseDockingPane(path, state, fillMode, isText);
			}
		}

		private void FillStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, System.Boolean isText)
		{
			FillPath(path, state, fillMode, isText);
			System.Double prevMiterLength = state.MiterLimit;
			if (state.LineWidth == 0)
			{
				state.MiterLimit = 0;
			}
			StrokePath(path, state, isText);
			if (state.LineWidth == 0)
			{
				state.MiterLimit = prevMiterLength;
			}
		}

		private void ClipPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, System.Boolean isText)
		{
			path.BatchBuildOutline();
			this.renderTarget.AddForm(path, state, fillMode, isText);
		}

		private void PaintShading(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderTarget.RebuildDatabase(shading, state, true, false);
		}

		private void DrawImage(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderTarget.CloneRegistry(image, state);
		}

		private void DrawInlineImage(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderTarget.ExtractAssistant(image, state);
		}

		private System.Boolean IsFormActive(MivaFen.Core.Cos.PdfCosStream formStream)
		{
			for (System.Int32 i = 0; i < this.activeForms.Count; i++)
			{
				if (object.ReferenceEquals(this.activeForms[i], formStream))
				{
					return true;
				}
			}
			return false;
		}

		private void DrawFormXObject(MivaFen.Core.Cos.PdfCosStream formStream, MivaFen.Rendering.PdfRenderingGraphicsState state, System.Boolean isGlyph)
		{
			if (formStream == null || IsFormActive(formStream))
			{
				return;
			}

			var tm = new MivaFen.Graphics.PdfMatrix(state.CTM);
			var form = new MivaFen.Graphics.PdfFormXObject(formStream);
			var formMatrix = form.Matrix;
			
			if (formMatrix != null)
			{
				tm.Multiply(formMatrix, false);
			}
			
			var formState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
			formState.SaveDrive = true;
			formState.CTM = tm;
			formState.RegisterConfig = BuilderSettings.HideMenu(30598);
			var bboxArray = formStream[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
			
			if (bboxArray != null)
			{
				var rect = DatabaseToken.DisposeSymbol(bboxArray);
				if (rect.Length >= 4 && rect[0] == 32768 && rect[1] == 32768 && rect[2] == -32768 && rect[3] == -32768)
				{
					return;
				}

				if (rect.Length >= 4)
				{
					var clipPath = new SymbolInfo(rect);
					if (state.BlendMode != MivaFen.Graphics.PdfBlendMode.Normal || state.UnregisterSelection != null)
					{
						if (!this.nextGenEngine)
						{
							ActivityQueue.SelectTeltanex(tm, rect);
						}
					}
					var group = form.TransparencyGroup as MivaFen.Graphics.PdfTransparencyGroup;
					if (group != null)
					{
						if (state.BlendMode == MivaFen.Graphics.PdfBlendMode.Normal && !this.nextGenEngine)
						{
							ActivityQueue.SelectTeltanex(tm, rect);
						}
						BeginTransparencyGroup(rect, formState, group);
					}
					SaveGraphicsState(formState);
					tm = formState.CTM;
					ClipPath(clipPath, formState, MivaFen.Graphics.PdfFillMode.Nonzero, false);
					var parser = new ActivatorQueue(formState, this.globalCache, this.pageNumber, this.renderingErrors, this.workBuffer, this.parsingPath, this.layerRenderTarget, this.layerConfiguration, this.multiThreaded, this.threadCount);
					parser.HideConfig = this.errorHandling;
					parser.activeAddress = this.fontSubstitution;
					parser.Context = new MivaFen.Graphics.PdfFormXObject(formStream);
					parser.JoinAssistant = this.imageDecoderContext;
					this.activeParsers.Add(parser);
					AttachHandlers(parser);
					this.activeForms.Add(formStream);
					try
					{
						parser.ParseContent(formStream.DecodedStream, true, false);
					}
					catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
					{
						if (this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.Continue || this.errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw;
						}
					}
					finally
					{
						this.activeForms.RemoveAt(this.activeForms.Count - 1);
					}
					parser.HandleEndParsing();
					DetachHandlers(parser);
					this.activeParsers.Remove(parser);
					RestoreGraphicsState(formState);
					if (group != null)
					{
						EndTransparencyGroup(state, group);
					}
				}
			}
		}

		private void ApplySoftMask(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if (state.UnregisterSelection != null)
			{
				var bbox = DatabaseToken.DisposeSymbol(state.UnregisterSelection.Mask.CosDictionary[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray);
				var tm = new MivaFen.Graphics.PdfMatrix(state.CTM);
				var mtx = state.CTM;
				if (state.UnregisterSelection.Mask.Matrix != null)
				{
					tm.Multiply(state.UnregisterSelection.Mask.Matrix, false);
				}
				if (!this.nextGenEngine)
				{
					ActivityQueue.SelectTeltanex(tm, bbox);
					ActivityQueue.SelectTeltanex(this.pageMatrix, bbox);
				}
				else
				{
					state.CTM = tm;
				}
				this.renderTarget.ShowReference(bbox, state);
				state.CTM = mtx;
				var graphicsState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
				graphicsState.UnregisterSelection = null;
				graphicsState.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
				graphicsState.FillAlpha = 1.0d;
				graphicsState.StrokeAlpha = 1.0d;
				var group = state.UnregisterSelection.Mask.TransparencyGroup;
				state.UnregisterSelection.Mask.TransparencyGroup = null;
				DrawFormXObject(state.UnregisterSelection.Mask.CosDictionary as MivaFen.Core.Cos.PdfCosStream, graphicsState, false);
				state.UnregisterSelection.Mask.TransparencyGroup = group;
				this.renderTarget.SortActivator(state);
			}

			this.renderTarget.UpdateStore(state);
		}

		private void BeginPattern(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.renderTarget.RebuildTreeNode(pattern, state);
		}

		private void EndPattern(MivaFen.Rendering.Core.GraphicPattern pattern)
		{
			this.renderTarget.CleanFile(pattern);
		}

		private void SetPattern(MivaFen.Core.Cos.PdfCosDictionary patternDictionary, MivaFen.Rendering.PdfRenderingGraphicsState state, System.Boolean stroke)
		{
			if ((System.Int32)patternDictionary.GetKeyValueAsNumber(MivaFen.Core.PdfNames.PatternType, 1) == 1)
			{
				MivaFen.Graphics.PdfTilingPattern tiling = null;
				var patternType = (System.Int32)patternDictionary.GetKeyValueAsNumber(MivaFen.Core.PdfNames.PaintType, 1);
				if (patternType == 1)
				{
					tiling = new MivaFen.Graphics.PdfColoredTilingPattern(1, 1);
				}
				else
				{
					tiling = new MivaFen.Graphics.PdfUncoloredTilingPattern(1, 1);
				}
				tiling.PatternContainer = new MivaFen.Graphics.PdfFormXObject(patternDictionary as MivaFen.Core.Cos.PdfCosStream);
				var graphicOptions = new MivaFen.Rendering.Core.GraphicPattern();

				graphicOptions.XStep = (System.Double)patternDictionary.GetKeyValueAsNumber(MivaFen.Core.PdfNames.XStep, 0);
				graphicOptions.YStep = (System.Double)patternDictionary.GetKeyValueAsNumber(MivaFen.Core.PdfNames.YStep, 0);
				System.Double[] matrix = new System.Double[] { 1, 0, 0, 1, 0, 0 };
				var matrixArray = patternDictionary[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
				if (matrixArray != null)
				{
					matrix = DatabaseToken.DisposeSymbol(matrixArray);
				}
				
				graphicOptions.Matrix = new MivaFen.Graphics.PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				var patternState = new MivaFen.Rendering.PdfRenderingGraphicsState();
				patternState.CTM = new MivaFen.Graphics.PdfMatrix(graphicOptions.Matrix);
				var bbox = patternDictionary[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
				if (bbox != null)
				{
					var rect = DatabaseToken.DisposeSymbol(bbox);
					if (rect.Length >= 4)
					{
						graphicOptions.Bbox = rect;
						BeginPattern(graphicOptions, patternState);
						var parser = new ActivatorQueue(patternState, this.globalCache, this.pageNumber, this.renderingErrors, this.workBuffer, this.parsingPath, MivaFen.Rendering.PdfLayerRenderTarget.AllContent, this.layerConfiguration, this.multiThreaded, this.threadCount);
						parser.Context = tiling.PatternContainer;
						parser.JoinAssistant = this.imageDecoderContext;
						parser.HideConfig = this.errorHandling;
						AttachHandlers(parser);
						parser.ParseContent((patternDictionary as MivaFen.Core.Cos.PdfCosStream).DecodedStream, true, true);
						DetachHandlers(parser);
						EndPattern(graphicOptions);
					}

				}

				System.Double[] components;
				MivaFen.Graphics.PdfPatternColorSpace cs;
				if (stroke)
				{
					components = state.StrokeColor;
					state.StrokePattern = graphicOptions;
					cs = state.StrokeColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
				}
				else
				{
					components = state.FillColor;
					state.FillPattern = graphicOptions;
					cs = state.FillColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
				}
				if (patternType == 2)
				{
					MivaFen.Graphics.PdfColorSpace alternateColorSpace = null;

					var colorSpaceArray = (cs as MivaFen.Graphics.PdfPatternColorSpace).CosObject as MivaFen.Core.Cos.PdfCosArray;
					if (colorSpaceArray != null)
					{
						if (colorSpaceArray.Length > 1)
						{
							if (colorSpaceArray[1] is MivaFen.Core.Cos.PdfCosName)
							{
								var alternateName = (colorSpaceArray[1] as MivaFen.Core.Cos.PdfCosName).Value;
								if (alternateName == BuilderSettings.HideMenu(3009))
								{
									alternateColorSpace = new MivaFen.Graphics.PdfRgbColorSpace();
								}
								else if (alternateName == BuilderSettings.HideMenu(3030))
								{
									alternateColorSpace = new MivaFen.Graphics.PdfCmykColorSpace();
								}
								else if (alternateName == BuilderSettings.HideMenu(3053))
								{
									alternateColorSpace = new MivaFen.Graphics.PdfGrayColorSpace();
								}

								if (alternateColorSpace != null)
								{
									System.Byte[] argb = new System.Byte[3];
									alternateColorSpace.ConvertToRgb(components, 0, argb, 0);
									graphicOptions.ArgbFill = -16777216 + (argb[0] << 16) + (argb[1] << 8) + (argb[2] << 0);
								}
							}
						}
					}
				}
			}
		}

		private void DrawText(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if (state.QuoteAssembly.ProcessControl.UnregisterOptions.ClosePackage == FunctionSite.colorHandle)
			{
				DrawType3Text(state);
			}
			else
			{
				MivaFen.Graphics.PdfMatrix tm = null;
				this.parsingPath.TestLine();
				System.Int32 ptsCnt = 0;

				for (System.Int32 i = 0; i < state.RegisterIcon.Count; i++)
				{
					tm = new MivaFen.Graphics.PdfMatrix(state.SelectView);
					tm.TX = state.RegisterIcon[i].X;
					tm.TY = state.RegisterIcon[i].Y;
					if (state.RegisterIcon[i].VectorGlyph != null)
					{
						for (System.Int32 j = 0; j < state.RegisterIcon[i].VectorGlyph.HideMenu.Count; j++)
						{
							this.parsingPath.RebuildIcon(tm.TX, tm.TY);
							ptsCnt = this.parsingPath.PointsCount;
							this.parsingPath.UnregisterLine(state.RegisterIcon[i].VectorGlyph.HideMenu[j]);
							this.parsingPath.UnregisterOptions(tm, ptsCnt);
							this.parsingPath.BatchBuildOutline();
						}
					}
				}

				this.parsingPath.ExtractAssistant();

				if (state.TextRenderingMode != MivaFen.Graphics.Text.PdfTextRenderingMode.Clip)
				{
					if (state.JoinDialog != null)
					{
						ClipPath(state.JoinDialog, state, MivaFen.Graphics.PdfFillMode.Nonzero, false);
						state.JoinDialog = null;
					}

				}

				switch (state.TextRenderingMode)
				{
					case MivaFen.Graphics.Text.PdfTextRenderingMode.Fill:
						FillPath(this.parsingPath, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.Stroke:
						StrokePath(this.parsingPath, state, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeFill:
						FillPath(this.parsingPath, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						StrokePath(this.parsingPath, state, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.Clip:
						if (state.JoinDialog != null)
						{
							state.JoinDialog.UnregisterLine(this.parsingPath);
						}
						else
						{
							state.JoinDialog = new MivaFen.Rendering.Core.ExtensibleGraphicPath(this.parsingPath);
						}
						
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.FillClip:
						FillPath(this.parsingPath, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						ClipPath(this.parsingPath, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeClip:
						StrokePath(this.parsingPath, state, true);
						ClipPath(this.parsingPath, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						break;
					case MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeFillClip:
						FillPath(this.parsingPath, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						StrokePath(this.parsingPath, state, true);
						ClipPath(this.parsingPath, state, MivaFen.Graphics.PdfFillMode.Nonzero, true);
						break;
				}
			}
		}

		private void DrawType3Text(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			MivaFen.Graphics.PdfMatrix tm = null;
			var type3Font = state.QuoteAssembly.ProcessControl.UnregisterOptions as DeploymentDesigner;
			if (state.FontDictionary[MivaFen.Core.PdfNames.Resources] == null)
			{
				state.FontDictionary[MivaFen.Core.PdfNames.Resources] = this.page.CosDictionary[MivaFen.Core.PdfNames.Resources];
			}
            MivaFen.Rendering.PdfRenderingGraphicsState glyphState = new MivaFen.Rendering.PdfRenderingGraphicsState(state);
			glyphState.StrokeColor = state.FillColor;
			glyphState.StrokeColorSpace = state.FillColorSpace;
			System.Double[] fontInfo = new System.Double[3];

			for (System.Int32 i = 0; i < glyphState.RegisterIcon.Count; i++)
			{
				tm = new MivaFen.Graphics.PdfMatrix(glyphState.SelectView);
				tm.TX = glyphState.RegisterIcon[i].X;
				tm.TY = glyphState.RegisterIcon[i].Y;
				glyphState.CTM.UpdateFrom(state.CTM);
				glyphState.CTM.Multiply(tm);
				var fontMatrix = type3Font.OrderDomain;
				var glyphStream = type3Font.SortServer(glyphState.RegisterIcon[i].GlyphIndex);
				if (glyphStream != null)
				{
					glyphState.QuoteAssembly.CopySelection(glyphState.RegisterIcon[i].GlyphIndex, fontInfo);
					if (fontInfo[2] == 0)
					{
						fontInfo[2] = 10;
					}

	                glyphStream.Position = 0;
					var glyphData = new System.Byte[glyphStream.Length];
					glyphStream.Read(glyphData, 0, glyphData.Length);
					var glyphForm = new MivaFen.Core.Cos.PdfCosStream();
					glyphForm.Stream = glyphData;
					var rect = new MivaFen.Core.Cos.PdfCosArray();
					rect.Add(new MivaFen.Core.Cos.PdfCosNumber(-fontInfo[2] * 10));
					rect.Add(new MivaFen.Core.Cos.PdfCosNumber(-fontInfo[2] * 10));
					rect.Add(new MivaFen.Core.Cos.PdfCosNumber(fontInfo[2] * 10));
					rect.Add(new MivaFen.Core.Cos.PdfCosNumber(fontInfo[2] * 10));
					glyphForm[MivaFen.Core.PdfNames.BBox] = rect;

					var matrixArray = new MivaFen.Core.Cos.PdfCosArray();
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M11));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M12));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M21));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M22));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.TX));
					matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.TY));
					glyphForm[MivaFen.Core.PdfNames.Matrix] = matrixArray;
					glyphForm[MivaFen.Core.PdfNames.Resources] = glyphState.FontDictionary[MivaFen.Core.PdfNames.Resources];
					DrawFormXObject(glyphForm, glyphState, true);
				}
			}
		}

		private void BeginTransparencyGroup(System.Double[] rect, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			System.Double[] bbox = new System.Double[rect.Length];
			System.Array.Copy(rect, bbox, rect.Length);
			ActivityQueue.SelectTeltanex(this.pageMatrix, bbox);
			this.renderTarget.UncheckControl(rect, bbox, state, group);
		}

		private void EndTransparencyGroup(MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
		{
			this.renderTarget.IncreaseBitmap(state, group);
		}
	}
}

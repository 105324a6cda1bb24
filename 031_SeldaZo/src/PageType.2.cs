using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;

namespace SeldaZo
{
	internal partial class PageType : PdfContentParser
	{
		#region Private Methods.

		//применяет к текущему состоянию графики параметры из ресурса ExtGState
		private void AllocateCondition(PdfCosName gfxName, PdfGraphicsState gfxState)
		{
			//обращаемся к ссылке на те графические данные, которые были определены до этого
			PdfCosDictionary graphicsStateResource = (context as PdfContentStreamContainer).GetGraphicsStateResource(gfxName);

			//если они существуют
			if (graphicsStateResource != null)
			{
				//получаем значение линии
				gfxState.LineWidth = graphicsStateResource.GetKeyValueAsNumber(PdfNames.LW, gfxState.LineWidth);
				//получаем форму окончания и соединения линии
				gfxState.LineCap = (PdfLineCap)(int)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LC, (int)gfxState.LineCap);
				// Each value falls back to the current one, so keys missing from the resource
				// leave the state unchanged.
				gfxState.LineJoin = (PdfLineJoin)(int)graphicsStateResource.GetKeyValueAsNumber(PdfNames.LJ, (int)gfxState.LineJoin);
				gfxState.MiterLimit = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ML, gfxState.MiterLimit);
				//получаем прозрачность
				gfxState.FillAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ca, gfxState.FillAlpha);
				gfxState.StrokeAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.CA, gfxState.StrokeAlpha);

				//если существует альфа-канал
				PdfCosDictionary smask = graphicsStateResource[PdfNames.SMask] as PdfCosDictionary;

				//сделаем маску на основе альфа-канала
				if (smask != null)
				{
					(gfxState as PdfRenderingGraphicsState).ListMenu = GraphicSoftMask.SplitAspect(smask, _currentContent);
				}
				else
				{
					// SMask may be given as a name instead of a dictionary; one specific name
					// removes the soft mask, while other names leave it as it was.
					PdfCosName smask2 = graphicsStateResource[PdfNames.SMask] as PdfCosName;

					if (smask2 != null)
					{
						if (smask2.Value == AspectStack.SelectPage(2960))
						{
							(gfxState as PdfRenderingGraphicsState).ListMenu = null;
						}
					}
				}

				// Called after the line, alpha and mask values are set, so the handler sees all of
				// them.
				_extGStateHandler(gfxState as PdfRenderingGraphicsState);

				//режим смешивания цветов
				try
				{
					// A missing BM key falls back to the same default as the mapped name below.
					string tempBlendMode = graphicsStateResource.GetKeyValueAsString(PdfNames.BM, AspectStack.SelectPage(2971));

					if (tempBlendMode == AspectStack.SelectPage(2986))
					{
						tempBlendMode = AspectStack.SelectPage(2971);
					}

					// Substring(1) drops the first character of the name text before the
					// case-insensitive enum lookup; a name that does not match throws and is
					// ignored, leaving the previous blend mode.
					gfxState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), tempBlendMode.Substring(1), true);

					_blendModeHandler(gfxState as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

		//градиентная заливка
		private GraphicShading FormatMenu(PdfGraphicsState gfxState, PdfCosName shadingName)
		{
			// A null shading is passed through and gives a null result.
			PdfCosDictionary shading = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return FormatMenu(gfxState, shading);
		}

		//градиентная заливка
		private GraphicShading FormatMenu(PdfGraphicsState gfxState, PdfCosDictionary shading)
		{
			GraphicShading result = null;
			PdfMatrix gfxPatternMatrix = null;

			if (shading != null)
			{
				// Dictionaries with PatternType are pattern wrappers: their Matrix is taken and
				// the actual shading is read from the inner Shading entry.
				if (shading[PdfNames.PatternType] != null)
				{
					PdfCosArray matrix = shading[PdfNames.Matrix] as PdfCosArray;

					if (matrix != null)
					{
						double[] matrixValues = MenuItemTable.SelectPage(matrix);

						gfxPatternMatrix = new PdfMatrix(matrixValues[0], matrixValues[1],
																 matrixValues[2], matrixValues[3],
																 matrixValues[4], matrixValues[5]);
					}

					shading = shading[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shading != null)
				{
					result = GraphicShading.AddSolution(shading, _currentContent);
				}
			}

			if (result != null)
			{
				// The pattern matrix is used as both Matrix and CTM, so the pattern ignores the
				// page CTM; a bare shading uses identity plus a copy of the current CTM.
				if (gfxPatternMatrix != null)
				{
					result.Matrix = gfxPatternMatrix;
					result.CTM = gfxPatternMatrix;
				}
				else
				{
					result.Matrix = new PdfMatrix();
					result.CTM = new PdfMatrix(gfxState.CTM);
				}
			}

			return result;
		}

		//здесь собственно обрабатывается шрифт
		private FormTable HideCondition(PdfGraphicsState gfxState, PdfCosName fontRef)
		{
			FormTable result = null;

			// The cache key is built from the resource name, so two names for the same font are
			// cached separately in _fontCache.
			string fontID = AspectStack.SelectPage(3093) + fontRef.Value;
			long objectNumber = 0;

			//получим информацию о шрифте
			PdfCosDictionary fontResource = (context as PdfContentStreamContainer).GetFontResource(fontRef);
			if (fontResource == null)
			{
				//если не нашли, то выбросим ошибку
				string errorMessage = AspectStack.SelectPage(3098) + fontRef.Value + AspectStack.SelectPage(3109);

				// Every mode except ThrowExceptionForAnyErrors records the error, and only
				// IgnoreAllErrors then throws; otherwise a default font is built so text can still
				// be shown.
				switch (this._handlingMode)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

						throw new PdfInvalidPageContentException(errorMessage);

					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
					case PdfRenderingErrorHandling.ThrowException:

						PdfRenderingError renderingError = new PdfRenderingError(_currentPage, PdfRenderingErrorType.MissingObject, errorMessage);
						_errors.Add(renderingError);

						if (this._handlingMode == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(errorMessage);
						}
						break;
				}

				//содадим описание шрифта по умолчанию.
				fontResource = new PdfCosDictionaryContainer();
				fontResource[PdfNames.Type] = PdfNames.Font;
				fontResource[PdfNames.Subtype] = PdfNames.Type1;
				fontResource[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontResource[PdfNames.BaseFont] = new PdfCosName(AspectStack.SelectPage(3142));
			}
			else
			{
				//если же описание найдено - узнаем его порядковый номер 
				//в файле - на основе этого номера будет идентифицировать
				PdfCosDictionaryContainer fontContainer = fontResource as PdfCosDictionaryContainer;
				if (fontContainer != null)
				{
					// The object number lets parsers that share _objectGCache reuse the same
					// loaded font; 0 means there is no number and no shared caching.
					objectNumber = fontContainer.OriginalObjectNumber;
				}
			}


			gfxState.FontDictionary = fontResource;

			if(_fontCache.ContainsKey(fontID))
			{
				result = (FormTable)_fontCache[fontID];
			}
			else
			{
				if (objectNumber != 0)
				{
					// A hit in the shared cache returns at once without filling _fontCache, so the
					// next Tf with this name checks the shared cache again.
					if (_objectGCache.ContainsKey(objectNumber))
					{
						result = (FormTable)_objectGCache[objectNumber];
						return result;
					}
				}
				// With no Subtype, the font kind is guessed from CharProcs and then from
				// DescendantFonts; unknown subtypes go to FreeContext.
				PdfCosName fontType = fontResource[PdfNames.Subtype] as PdfCosName;

				PdfCosObject descendantFonts = fontResource[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontResource[PdfNames.CharProcs];

				if (fontType != null)
				{
					if (fontType.Value == AspectStack.SelectPage(3163))
					{
						result = EditorSet.SelectPage(fontResource, _fontSubstitution);
					}
					else if (fontType.Value == AspectStack.SelectPage(3176))
					{
						result = EditorSet.FreeContext(fontResource, _fontSubstitution);
					}
					else if (fontType.Value == AspectStack.SelectPage(3189))
					{
						result = EditorSet.FreeContext(fontResource, _fontSubstitution);
					}
					else if (fontType.Value == AspectStack.SelectPage(3206))
					{
						result = EditorSet.FreeContext(fontResource, _fontSubstitution);
					}
					else if (fontType.Value == AspectStack.SelectPage(3225))
					{
						result = EditorSet.SplitAspect(fontResource);
					}
					else
					{
						result = EditorSet.FreeContext(fontResource, _fontSubstitution);
					}
				}
				else if (charProcs != null)
				{
					result = EditorSet.SplitAspect(fontResource);
				}
				else if (descendantFonts != null)
				{
					result = EditorSet.SelectPage(fontResource, _fontSubstitution);
				}
				else
				{
					result = EditorSet.FreeContext(fontResource, _fontSubstitution);
				}

				// A null result is not cached, so loading is tried again on the next Tf.
				if (result != null)
				{
					_fontCache[fontID] = result;

					if (objectNumber != 0)
					{
						_objectGCache[objectNumber] = result;
					}
				}
			}

			return result;
		}

		//обработчик текста
		private void EditXmlFile(PdfCosObject showElement)
		{
			PdfRenderingGraphicsState gfxState = graphicsState.Peek() as PdfRenderingGraphicsState;

			//если нет шрифта, то нет и текста
			if (gfxState.RebuildStub == null)
			{
				// With no font set by Tf, show operators draw nothing and the glyph position does
				// not move.
				return;
			}

			// A new glyph list is started for each show operator, and the text handler receives it
			// below.
			gfxState.ToggleProject = new List<GlyphDisplayContext>();

			//если мы обрабатываем массив, то посылаем ссылку на него ...
			if (showElement.Type == PdfCosObjectType.PdfCosArray)
			{
				PdfCosArray array = showElement as PdfCosArray;

				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].Type == PdfCosObjectType.PdfCosString)
					{
						PrintPage(gfxState, array[i] as PdfCosString);
					}
					else if (array[i].Type == PdfCosObjectType.PdfCosNumber)
					{
						// Numbers in a TJ array are in thousandths of text space and move against
						// the writing direction: -250 at size 12 shifts the position by +3.
						SaveDirectory(gfxState, -((PdfCosNumber)(array[i])).Value * gfxState.FontSize * 0.001);
					}
				}
			}
			//если строку, то саму строку ...
			else if (showElement.Type == PdfCosObjectType.PdfCosString)
			{
				PdfCosString text = showElement as PdfCosString;
				PrintPage(gfxState, text);
			}

			// The last glyph outline is closed after the handler has used the glyphs.
			_textHandler(gfxState);
			_extensiblePath.ReduceServer();
		}

		//обрабатываем строку 
		private void PrintPage(PdfRenderingGraphicsState gfxState, PdfCosString text)
		{
			byte[] binaryValue = text.BinaryValue;
			int startIndex = 0;

			int characterCode = 0;
			int characterSize = 0;
			int glyphIndex = -1;

			//цикл
			while (startIndex < binaryValue.Length)
			{
				//необходимо перевести байты строки в коды символов
				characterCode = gfxState.RebuildStub.BatchBuildBuilder.ExitServer(binaryValue, startIndex, out characterSize);

				//получим индекс представленного байта в таблице шрифтов
				glyphIndex = gfxState.RebuildStub.BatchBuildBuilder.RemovePlugin(characterCode);

				//получим шрифт и выполним, соответственно, его обработку
				if (glyphIndex >= 0)
				{
					ShowOptions(gfxState, glyphIndex);
				}

				//если обрабатываемый символ - пробел то выполним дополнительные 
				//вычисления, продвинув позицию начала вывода на величину  WordSpacing
				if (characterCode == 32 && characterSize == 1)
				{
					SaveDirectory(gfxState, gfxState.WordSpacing);
				}

				// Advancing by the reported size keeps the loop moving; a size of 0 from the
				// encoding would make it loop forever.
				startIndex += characterSize;
			}
		}

		//увеличение позиции начала вывода на нужную величину 
		private void SaveDirectory(PdfRenderingGraphicsState gfxState, double shiftValue)
		{
			// For horizontal fonts the shift is scaled by horizontal scaling along x; vertical
			// fonts shift along y without scaling.
			if(gfxState.RebuildStub.ClearControl)
			{
				gfxState.IncreaseView.Translate(shiftValue * gfxState.HorizontalScaling, 0);
			}
			else
			{
				gfxState.IncreaseView.Translate(0, shiftValue);
			}
		}

		//выполняет обработку шрифта
		private void ShowOptions(PdfRenderingGraphicsState gfxState, int glyphIndex)
		{
			//формируем матрицу для вывода текста
			PdfMatrix gfxTextMatrix = new PdfMatrix(gfxState.FontSize * gfxState.HorizontalScaling, 0,
														0, gfxState.FontSize,
														0, gfxState.TextRise);
			//получим фактический индекс глифа
			int actualGlyphIndex = gfxState.RebuildStub.RebuildIcon(glyphIndex);

			PdfMatrix gfxTextNewLineMatrix = null;

			if(!gfxState.RebuildStub.ClearControl)
			{
				// The position before the glyph is saved so the vertical advance below can start
				// again from it.
				gfxTextNewLineMatrix = new PdfMatrix(gfxState.IncreaseView);

				gfxState.RebuildStub.ViewTreeNode(glyphIndex, _operatorResult);

				//в вертикальном случае нам дополнительно необходимо рассчитать позиции
				//для начала следую. символа
				double yOrigin = _operatorResult[3];
				double advanceHeight = _operatorResult[4];

				//смещение позиции начала вывода следую. символа 
				//при обработке вертикального текста
				double verticalShift = yOrigin * 0.001;
				double glyphHeight = advanceHeight * 0.001;
				double glyphHeightPts = glyphHeight * (double)(gfxState.FontSize);
				double verticalShiftPts = verticalShift * (double)(gfxState.FontSize);

				gfxState.IncreaseView.Translate(-verticalShiftPts, -glyphHeightPts);
			}

			PdfMatrix gfxDisplayMatrix = new PdfMatrix(gfxState.IncreaseView);
			gfxDisplayMatrix.Multiply(gfxTextMatrix);

			//для того чтобы в дальнейшем не вычислять позицию начала блока текста
			//пересчитанную с координатным пространством страницы и поэтому
			// зададим матрицу (ResolveAssistant) на основе текущей - gfxDisplayMatrix
			//которая будет содержать только масштабирование и поворот
			if (gfxState.ToggleProject.Count == 0)
			{
				gfxState.ResolveAssistant = new PdfMatrix(gfxDisplayMatrix);
				gfxState.ResolveAssistant.TX = 0;
				gfxState.ResolveAssistant.TY = 0;
			}

			//добавим в выходной список данные, которые соответствуют данному шрифту
			GlyphDisplayContext outGlyph = new GlyphDisplayContext();
			outGlyph.GlyphIndex = actualGlyphIndex;
			outGlyph.X = gfxDisplayMatrix.TX;
			outGlyph.Y = gfxDisplayMatrix.TY;

			gfxState.ToggleProject.Add(outGlyph);


			// Reads the glyph metrics into _operatorResult; index 2 is the advance width.
			bool glyphChanged = gfxState.RebuildStub.CopyBookmark(glyphIndex, _operatorResult);
			//шаг к следующему символу
			//определим ширину шрифта
			double currentGlyphWidth = _operatorResult[2];

			//определяем какой шрифт ресурсов с точки зрения его векторного представления используется
			//для того чтобы определить нужно ли обрабатывать эти данные
			if (gfxState.RebuildStub.ExitVector.IncreasePackage.ChangeRegistry != OutlineInfo.previousManager)
			{
				//проверим - если "пробел" (когда glyphIndex также = 0 
				//соответствует именно исходному шрифту) в векторном шрифте значения нет, 
				//то тогда, можно не сохранять его
				if (!(glyphIndex == 32 && actualGlyphIndex == 0 && gfxState.RebuildStub.BatchBuildBuilder.HideStub == AspectStack.SelectPage(3238)))
				{

					//для этого шрифта необходимо скорректировать ширину
					if (gfxState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == AspectStack.SelectPage(3271))
					{
						// For this one base font the outline is built with zero width.
						currentGlyphWidth = 0.0F;
					}

					//закрываем текущую фигуру символа, так как в последующем мы будем работать с новым
					_extensiblePath.ReduceServer();

					//обрабатывает векторные данные шрифта
					GlyphDefinition newGlyph = gfxState.RebuildStub.ExitVector.IncreasePackage.ConnectDialog(actualGlyphIndex, gfxState.RebuildStub, currentGlyphWidth, _extensiblePath);

					outGlyph.VectorGlyph = newGlyph;
				}
			}

			//если текст идет вровень 
			double distance;
			if (gfxState.RebuildStub.ClearControl)
			{
				//Обратите внимание на то, что WordSpacing обрабатывается в функции 
				//PrintPage где мы специально обрабатываем случай, когда код символа - 32 и длина его = 1, 
				//иначе данный функционал будет работать неверно для составных шрифтов
				distance = (_operatorResult[2] * 0.001 * gfxState.FontSize + gfxState.CharacterSpacing) * gfxState.HorizontalScaling;
				gfxState.IncreaseView.Translate(distance, 0);
			}
			else
			{
				//в дальнейшем выведем текст в соответствии с его шириной в вертикальном случае 
				//пример - китайский гиероглифический текст
				gfxState.RebuildStub.ViewTreeNode(glyphIndex, _operatorResult);

				double distance2 = _operatorResult[2] * 0.001 * gfxState.FontSize + gfxState.CharacterSpacing;

				// The vertical advance starts again from the saved position, undoing the origin
				// shift made before the glyph was drawn.
				gfxState.IncreaseView = gfxTextNewLineMatrix;
				gfxState.IncreaseView.Translate(0, distance2);
			}
		}
		#endregion //Private Methods.
	}
}

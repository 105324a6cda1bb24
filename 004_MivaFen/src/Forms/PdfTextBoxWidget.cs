/*
 * Builds the normal appearance stream of a text-box widget. PublishPartition sizes the box from
 * the rectangle and rotation, draws the border and any comb dividers, writes the widget's default
 * resources and DA string, and picks a font for the field text. It can auto-size that font, lays
 * the text out as one or more lines, and writes each line or comb character at a relative position
 * in the content stream. Align reads Q up the Parent chain, and setting it rebuilds the
 * appearance. FindTreeNode supplies the owning text-box field, whose Text, Multiline, Comb and
 * MaxLength drive the layout.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Xamarin.Android;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System.Collections.Generic;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a PDF widget for TextBox field.
	/// </summary>
	public class PdfTextBoxWidget : PdfFieldWidget
	{
		/// <summary>
		/// Initializes a new instance of the PdfTextBoxWidget class.
		/// </summary>
		public PdfTextBoxWidget()
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfTextBoxWidget class.
		/// </summary>
		internal PdfTextBoxWidget(PdfCosDictionary eb, bool rootContainer) : base(eb, rootContainer)
		{
		}

		/// <summary>
		/// Gets related PdfTextBoxField object.
		/// </summary>
		internal PdfTextBoxField FindTreeNode
		{
			get
			{
				// Yields null when the widget's field is not a PdfTextBoxField. PublishPartition
				// uses it without a null check, so it assumes the widget belongs to a text-box
				// field.
				return Field as PdfTextBoxField;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the text box content.
		/// </summary>
		public PdfStringHorizontalAlign Align
		{
			get
			{
				PdfCosDictionary parent = GenerateTreeNode[PdfNames.Parent] as PdfCosDictionary;
				// -1 marks a missing Q entry. The lookup starts on the widget itself and then
				// walks up the Parent dictionaries until one supplies a value.
				int align = GenerateTreeNode.PublishPartition(PdfNames.Q, -1);
				while (align == -1 && parent != null)
				{
					align = parent.PublishPartition(PdfNames.Q, -1);
					// A dictionary whose Parent is itself would loop forever, so the walk stops
					// there.
					if (parent == parent[PdfNames.Parent])
						break;
					parent = parent[PdfNames.Parent] as PdfCosDictionary;
				}
				// With no Q anywhere in the chain, the value 0 is used.
				if (align == -1)
					align = 0;
				return (PdfStringHorizontalAlign)align;
			}
			set
			{
				// Q is written only when the value changes, and always on the widget's own
				// dictionary, so it overrides any inherited value. The appearance is then rebuilt
				// and its graphics closed.
				if (value != Align)
				{
					GenerateTreeNode[PdfNames.Q] = new PdfCosNumber((int)value);
					PublishPartition(true);
				}
			}
		}

		/// <summary>
		/// Publishs widget appearance.
		/// </summary>
		/// <param name="versionCache">Specifies whether to close the appearance graphics when done.</param>
		internal override void PublishPartition(bool versionCache)
		{
			if (NavigateControl.OrderMenuItem)
				return;
			PdfStandardRectangle rectangle = NavigateControl;
			int quadrantRotationDegreesByApplication = Rotation;
			double width = rectangle.Width;
			double height = rectangle.Height;
			// With a quarter-turn rotation, the appearance box swaps the rectangle's sides. A
			// 100×20 rectangle at 90° gives width 20 and height 100.
			switch (quadrantRotationDegreesByApplication)
			{
				case 90:
				case 270:
				case -90:
				case -270:
					double height1 = width;
					width = height;
					height = height1;
					break;
			}
			NormalAppearance = new PdfAnnotationAppearance(width, height);
			hasStandardAppearance = true;
			NormalAppearance.Graphics.OrderMenuItem();

			PdfCosArray deviceMatrix = PrintDevice();
			appearance.ContentStreamContainer[PdfNames.Matrix] = deviceMatrix;

			EnableSymbol(appearance);

			// The four values act as left, bottom, right and top insets, as the ConnectToolbar
			// call shows: x = c0, y = c1, width minus c0 and c2, height minus c1 and c3.
			double[] customCorner = RebuildPath(appearance, false);

			ActivityContext.ConnectToolbar(appearance.Graphics.NavigateRegistry.InternalStream, customCorner[0], customCorner[1], width - customCorner[0] - customCorner[2], height - customCorner[1] - customCorner[3], 0);
			ActivityContext.FreeConfig(appearance.Graphics.NavigateRegistry.InternalStream);

			double combCellWidth = 0;
			// Comb cells split the full width evenly. Width 100 with MaxLength 5 gives 20 per
			// cell, and dividers are drawn at 20, 40, 60 and 80, only when that dictionary entry
			// exists and the left inset is positive.
			if (FindTreeNode.Comb && FindTreeNode.MaxLength > 0)
			{
				combCellWidth = width / FindTreeNode.MaxLength;
				if (FindTreeNode.SearchView[FunctionResolver.OpenNode(138116)] != null && customCorner[0] > 0)
				{
					PdfPen borderPen = new PdfPen(BorderColor, 1);
					for (int cell = 1; cell < FindTreeNode.MaxLength; cell++)
					{
						appearance.Graphics.DrawLine(borderPen, cell * combCellWidth, 0, cell * combCellWidth, height);
					}
				}
			}

			// Without a font, only the border and dividers remain, and CompressAndClose is skipped
			// even when versionCache is true.
			if (Font == null)
				return;

			PdfCosDictionary disposable = GenerateTreeNode[PdfNames.DR] as PdfCosDictionary;
			if (disposable == null)
			{
				disposable = new PdfCosDictionary();
				GenerateTreeNode[PdfNames.DR] = disposable;
			}
			// A fresh Font subdictionary replaces any earlier one in DR, so it holds only the
			// current font under its ReplacePath name, the same name the DA string uses.
			PdfCosDictionary cosFonts = new PdfCosDictionary();
			disposable[PdfNames.Font] = cosFonts;
			cosFonts[Font.ReplacePath] = Font.CosFont;

			string searchPartition = BatchBuildCondition(Font, Font.ReplacePath, TextColor);
			GenerateTreeNode[PdfNames.DA] = new PdfCosString(searchPartition);

			string pdfstr = FindTreeNode.Text ?? "";

			// appearanceFont takes priority. Otherwise the field font is used, and a non-Unicode
			// TrueType font is swapped for UpdateMethod's result when its ReduceAction check on
			// the text returns false.
			PdfFont setCommand = appearanceFont;
			if (setCommand == null)
			{
				setCommand = Font;
				PdfTrueTypeFont textRange = setCommand as PdfTrueTypeFont;
				if (textRange != null && !(textRange is PdfUnicodeTrueTypeFont))
				{
					if (!textRange.ReduceAction.RegisterTreeNode(pdfstr))
						setCommand = textRange.UpdateMethod();
				}
			}
			setCommand.FreeConfig(pdfstr);

			ActionSite viewingCommand = ActionSite.SortContext(pdfstr, setCommand, Field.TextDirection);

			appearance.ContentStreamContainer[PdfCustomNames.optionsMap] = PdfCustomNames.reasonHeader;
			PdfCosDictionary loadCommand = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (loadCommand == null)
			{
				loadCommand = new PdfCosDictionary();
				appearance.ContentStreamContainer[PdfNames.Resources] = loadCommand;
			}
			PdfCosDictionary sortCommand = loadCommand[PdfNames.Font] as PdfCosDictionary;
			if (sortCommand == null)
			{
				sortCommand = new PdfCosDictionary();
				loadCommand[PdfNames.Font] = sortCommand;
			}
			// The appearance's font key is a fixed prefix plus this widget's hash code. Entries
			// already in an existing Font resource dictionary are kept.
			string processContext = FunctionResolver.OpenNode(138127) + GetHashCode().ToString();
			sortCommand[processContext] = setCommand.CosFont;

			PdfCosArray folderContext = new PdfCosArray();
			folderContext.Add(PdfNames.PDF);
			folderContext.Add(PdfNames.Text);
			folderContext.Add(PdfNames.ImageC);
			folderContext.Add(PdfNames.ImageB);
			folderContext.Add(PdfNames.ImageI);
			loadCommand[PdfNames.ProcSet] = folderContext;

			ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(138134));

			string deleteFile = BatchBuildCondition(setCommand, processContext, TextColor);
			// The line-height factor used in every multiline height calculation.
			double customSite = 1.2f;
			PdfTextLineCollection outputText = null;
			// A font size of 0 means auto-size. Sizing starts at 10 and the DA string is rebuilt
			// afterwards.
			bool autoSize = Font.Size == 0;
			PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();

			if (autoSize)
			{
				setCommand.Size = 10;
				if (pdfstr != "")
				{
					if (FindTreeNode.Multiline)
					{
						layoutOptions.Width = width - 4;
						layoutOptions.ForceLongWordsWrap = true;
						bool minimumSizeReached = false;
						outputText = viewingCommand.NavigateRegistry(layoutOptions);
						// The size shrinks by 0.25 and the text is re-wrapped each step, since
						// wrapping changes with size. For example, 3 lines in height 30 give 36 at
						// size 10, and the loop stops at 8.25 (29.7). The size never goes below 4.
						while (outputText.Count * setCommand.Size * customSite > height && !minimumSizeReached)
						{
							setCommand.Size = setCommand.Size - 0.25;
							if (setCommand.Size <= 4)
							{
								setCommand.Size = 4;
								minimumSizeReached = true;
							}
							outputText = viewingCommand.NavigateRegistry(layoutOptions);
						}
					}
					else
					{
						double textWidth = viewingCommand.RebuildToolbar();
						// The size is scaled so the text fills width minus 4. Text 200 wide at
						// size 10 in a 104-wide box gives 5. If the glyph bounding-box height then
						// reaches the box height, the size drops to 80% of the height.
						double scale = (width - 4) / textWidth;
						setCommand.Size = setCommand.Size * scale;
						if (setCommand.Size < 4)
							setCommand.Size = 4;
						double textHeight = (setCommand.Metrics.BoundingBox.URY - setCommand.Metrics.BoundingBox.LLY) * setCommand.Size / 1000;
						if (textHeight >= height)
							setCommand.Size = setCommand.Size * (0.8 * height) / textHeight;
					}
				}
				deleteFile = BatchBuildCondition(setCommand, processContext, TextColor);
			}

			ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, deleteFile);
			ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(24582));

			bool hasXfa = Field.Form != null ? Field.Form.CosDictionary[PdfNames.XFA] != null : false;
			double openMethod = 0;
			if (FindTreeNode.Multiline)
			{
				layoutOptions.Width = width - 4;
				layoutOptions.ForceLongWordsWrap = true;
				if (!hasXfa)
				{
					if (Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autoSize)
						openMethod = height - 2 - setCommand.Size * customSite;
					else
						openMethod = height - setCommand.Size;
				}
				else
				{
					// The baseline is set from the top for multiline text, with a different offset
					// when the form carries XFA.
					openMethod = height - 1 - setCommand.AttachAspect;
				}
			}
			else
			{
				layoutOptions.Width = 999999;
				// A single line is centred vertically, but raised at least to the descent. When
				// ascent plus descent exceed the height, the baseline is split proportionally. For
				// example, height 8, ascent 8 and descent 2 give 1.6.
				openMethod = (height - setCommand.AttachAspect) / 2;
				if (setCommand.Metrics != null)
				{
					double descent = -setCommand.Size * setCommand.Metrics.Descent / 1000;
					if (descent > openMethod)
					{
						openMethod = descent;
						double ascent = setCommand.Size * setCommand.Metrics.Ascent / 1000;
						if (ascent + descent > height)
							openMethod = height * descent / (ascent + descent);
					}
				}
			}

			// Width can be 0 or less when the box is under 4 wide, and then the text is emitted as
			// one unwrapped line.
			if (FindTreeNode.Multiline && layoutOptions.Width > 0)
			{
				outputText = viewingCommand.NavigateRegistry(layoutOptions);
			}
			else
			{
				List<PdfTextLine> singleLine = new List<PdfTextLine>();
				singleLine.Add(viewingCommand.RemoveStream());
				outputText = new PdfTextLineCollection(singleLine);
			}

			// A negative baseline is clamped to 1.
			if (openMethod < 0)
				openMethod = 1;
			// Positions are written as offsets from the previous one. Only the first line uses the
			// absolute baseline, and later lines move down by size × 1.2.
			double lineY = openMethod;
			double backTask = customCorner[0] * 2;
			double previousX = 0;

			if (FindTreeNode.Comb && FindTreeNode.MaxLength > 0)
			{
				int firstCell = 0;
				switch (Align)
				{
					case PdfStringHorizontalAlign.Left:
						firstCell = 0;
						break;
					case PdfStringHorizontalAlign.Right:
						// Right-aligned comb text fills the last cells. MaxLength 5 with "ab"
						// starts at cell 3, so in 20-wide cells 'a' is centred from x = 60. Any
						// other alignment starts at cell 0.
						firstCell = FindTreeNode.MaxLength - pdfstr.Length;
						break;
				}
				double previousCharX = 0;
				for (int index = 0; index < pdfstr.Length; index++)
				{
					string character = FindTreeNode.Text.Substring(index, 1);
					double characterWidth = setCommand.NavigateDrive(character);
					double characterX = (firstCell + index) * combCellWidth + (combCellWidth - characterWidth) / 2;
					double offsetX = characterX - previousCharX;
					ActionDictionary.NavigateMenuItem(appearance.Graphics.NavigateRegistry.InternalStream, new double[] { offsetX, lineY });
					ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(24737));
					byte[] encoded = setCommand.SortCommand(pdfstr.Substring(index, 1), false);
					appearance.Graphics.NavigateRegistry.InternalStream.Write(encoded, 0, encoded.Length);
					ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(138177));
					previousCharX = characterX;
					// After the first character, vertical offsets are 0, so every character shares
					// the baseline.
					lineY = 0;
				}
			}
			else
			{
				if (autoSize && FindTreeNode.Multiline)
				{
					// After wrapping, auto-sized multiline text that still overflows is scaled
					// down proportionally and the font setting is rewritten. For example, 4 lines
					// at size 8 give 38.4 in height 30, so the size becomes 6.25.
					double textHeight = outputText.Count * setCommand.Size * customSite;
					if (textHeight > height)
					{
						setCommand.Size = setCommand.Size * height / textHeight;
						deleteFile = BatchBuildCondition(setCommand, processContext, TextColor);
						ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, deleteFile);
						ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(24582));
						if (Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autoSize)
							lineY = height - 2 - setCommand.Size * customSite;
						else
							lineY = height - setCommand.Size;
					}
				}

				for (int index = 0; index < outputText.Count; index++)
				{
					switch (Align)
					{
						case PdfStringHorizontalAlign.Left:
						case PdfStringHorizontalAlign.Justified:
							// Left and justified lines start at twice the left inset, but at least
							// 2. Centred lines split the leftover width. Right-aligned lines end
							// at the right inset plus 2.
							backTask = Math.Max(customCorner[0] * 2, 2);
							break;
						case PdfStringHorizontalAlign.Center:
							backTask = (width - outputText[index].RebuildToolbar) / 2;
							break;
						case PdfStringHorizontalAlign.Right:
							backTask = width - (customCorner[2] + 2) - outputText[index].RebuildToolbar;
							break;
					}
					ActionDictionary.NavigateMenuItem(appearance.Graphics.NavigateRegistry.InternalStream, new double[] { backTask - previousX, lineY });
					ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(24737));
					outputText[index].RemoveStream(appearance.Graphics.NavigateRegistry.InternalStream, appearance.Graphics.QuoteSolution, appearance.Graphics.ExtractDisk, 0);
					previousX = backTask;
					lineY = -setCommand.Size * customSite;
				}
			}

			// Setting the size back to 0 keeps auto-sizing for the next rebuild when the field
			// font itself was resized.
			if (autoSize && Font == setCommand)
				Font.Size = 0;

			ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(137424));

			// The graphics are closed only on request, so callers that pass false can keep drawing
			// on the appearance.
			if (versionCache)
				appearance.Graphics.CompressAndClose();
		}
	}
}

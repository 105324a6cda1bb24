/*
 * Builds the normal appearance stream for a combo box widget. It sizes the appearance from the
 * widget rectangle, swapping the sides for quarter-turn rotations, and lets the virtual
 * EditActivator and BuildSolution draw the background and border. Only when a font is set and an
 * item is selected does it register fonts in the widget's DR and in the appearance resources, then
 * write the selected item's name as text. The insets returned by BuildSolution set both the
 * rectangle passed to TestAssistant and the horizontal position of the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Forms
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	using MivaFen.Graphics;
	using MivaFen.Annotations;
	using MivaFen.Xamarin.Mac;

    /// <summary>
    /// Represents combobox widget component of PdfComboBoxField.
    /// </summary>
    public class PdfComboBoxWidget : MivaFen.Forms.PdfFieldWidget
	{

        #region Public instance constructors

		/// <summary>
        /// Initializes new instance of PdfComboBoxWidget class.
        /// </summary>
		public PdfComboBoxWidget()
			: base()
		{

		}
		
        #endregion // Public instance constructors

        #region Internal instance constructors

		/// <summary>
        /// Initializes new instance of PdfComboBoxWidget class.
        /// </summary>
        /// <param name="dictionary">Dictionary that represent widget.</param>
		internal PdfComboBoxWidget(PdfCosDictionary dictionary, bool flag)
            : base(dictionary, flag)
		{

		}
		
        #endregion // Internal instance constructors

        #region Internal instance properties

        /// <summary>
        /// Gets the PdfComboBoxField field of widget.
        /// </summary>
        internal PdfComboBoxField ComboBoxField
        {
            get
            {
                // Yields null when the owning field is not a PdfComboBoxField. UnregisterAddin
                // reads SelectedIndex and SelectedItem through this property, so it needs a combo
                // box field.
                return (Field as PdfComboBoxField);
            }
        }
        #endregion

        #region Internal instance methods

        /// <summary>
        /// Draws widget appearances.
        /// </summary>
		internal override void UnregisterAddin(bool flag)
		{
			// Nothing is built when the rectangle's JoinPlugin flag is true, so any existing
			// appearance stays as it is.
			if (LoadDialog.JoinPlugin == true)
			{
				return;
			}

            MivaFen.Graphics.PdfStandardRectangle rectangle = LoadDialog;

            double width = rectangle.Width;
            double height = rectangle.Height;

            int rotation = this.Rotation;

			// Quarter turns swap the sides, so a 100 by 20 rectangle rotated 90 gives a 20 by 100
			// appearance; rotations of 0 or 180 keep them.
			if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
			{
				double temp = width;

				width = height;

				height = temp;
			}

            this.NormalAppearance = new MivaFen.Annotations.PdfAnnotationAppearance(width, height);

			this.hasStandardAppearance = true;

			this.NormalAppearance.Graphics.JoinPlugin();

            PdfCosArray matrix = this.DisableAddin();
            this.appearance.ContentStreamContainer[MivaFen.Core.PdfNames.Matrix] = matrix;

            // EditActivator draws before BuildSolution, so whatever it paints lies beneath what
            // BuildSolution strokes.
            this.EditActivator(this.appearance);

            double[] bounds = this.BuildSolution(this.appearance, false);

            // bounds holds four insets. With bounds [1, 1, 1, 1] and a 100 by 20 appearance,
            // TestAssistant gets x 1, y 1, width 98 and height 18.
            MivaFen.Xamarin.Mac.DirectoryDictionary.TestAssistant(this.appearance.Graphics.ProcessLine.InternalStream,
                bounds[0], bounds[1], width - bounds[0] - bounds[2], height - bounds[1] - bounds[3], 0);

            MivaFen.Xamarin.Mac.DirectoryDictionary.ReduceMenu(this.appearance.Graphics.ProcessLine.InternalStream);

			// Text is written only when a font is set and an item is selected. With SelectedIndex
			// -1 the appearance holds just what EditActivator and BuildSolution drew.
			if (this.Font != null && this.ComboBoxField.SelectedIndex != -1)
            {
                PdfCosDictionary resources = this.DetachDialog[MivaFen.Core.PdfNames.DR] as PdfCosDictionary;

				if (resources == null)
				{
					resources = new PdfCosDictionary();

					this.DetachDialog[MivaFen.Core.PdfNames.DR] = resources;
				}
				
                // A fresh font dictionary replaces any Font entry already in DR, so after this
                // call it lists only this widget's font.
                PdfCosDictionary fonts = new PdfCosDictionary();
				resources[MivaFen.Core.PdfNames.Font] = fonts;

				fonts[this.Font.FormatConfig] = this.Font.CosFont;

				string font = OrderStub(this.Font, null, this.TextColor);

				this.DetachDialog[MivaFen.Core.PdfNames.DA] = new PdfCosString(font);

                // When appearanceFont is set it is used as is; only the fallback to Font goes
                // through the TrueType check below.
                PdfFont fontToUse = this.appearanceFont;
                string text = this.ComboBoxField.SelectedItem.Name;

                if (fontToUse == null)
				{
					fontToUse = this.Font;

                    PdfTrueTypeFont trueTypeFont = fontToUse as PdfTrueTypeFont;

					// A non-Unicode TrueType font is swapped for the font UnregisterXmlFile
					// returns when the text has any character above 0xFF, or when
					// ResolveControl.ProcessMenu rejects the text. A name containing a Cyrillic
					// letter, for example, always triggers the swap.
					if (trueTypeFont != null && !(trueTypeFont is PdfUnicodeTrueTypeFont))
					{

						bool hasNonSingleByteCharacters = false;

						for (int i = 0; i < text.Length; i++)
                        {
                            if (text[i] > 0xff)
							{
								hasNonSingleByteCharacters = true;

								break;
							}
						}

						if (hasNonSingleByteCharacters || !trueTypeFont.ResolveControl.ProcessMenu(text))
						{
							fontToUse = trueTypeFont.UnregisterXmlFile();    
						}
					}
				}

                fontToUse.ReduceMenu(text);

                // Unlike DR, the appearance's Resources and Font dictionaries are reused when
                // present and created only when missing, so other font entries already in them are
                // kept.
                PdfCosDictionary appearanceResources = this.appearance.ContentStreamContainer[MivaFen.Core.PdfNames.Resources] as PdfCosDictionary;

				if (appearanceResources == null)
				{
					appearanceResources = new PdfCosDictionary();

                    this.appearance.ContentStreamContainer[MivaFen.Core.PdfNames.Resources] = appearanceResources;
				}
				
                PdfCosDictionary appearanceFonts = appearanceResources[MivaFen.Core.PdfNames.Font] as PdfCosDictionary;

				if (appearanceFonts == null)
				{
					appearanceFonts = new PdfCosDictionary();

					appearanceResources[MivaFen.Core.PdfNames.Font] = appearanceFonts;
				}

				appearanceFonts[fontToUse.FormatConfig] = fontToUse.CosFont;

				PdfCosArray procSet = new PdfCosArray();

                procSet.Add(MivaFen.Core.PdfNames.PDF);
                procSet.Add(MivaFen.Core.PdfNames.Text);
                procSet.Add(MivaFen.Core.PdfNames.ImageC);
                procSet.Add(MivaFen.Core.PdfNames.ImageB);
                procSet.Add(MivaFen.Core.PdfNames.ImageI);

                appearanceResources[MivaFen.Core.PdfNames.ProcSet] = procSet;

				// The stream writes keep this order: an operator string, the font string, another
				// operator string, the text position, another operator string, the drawn text and
				// a closing string. The font and the position must come before the text they apply
				// to.
				MivaFen.Xamarin.Mac.Resource.DetachQueue(this.appearance.Graphics.ProcessLine.InternalStream, MivaFen.Xamarin.Mac.FileCollection.DetachQueue(138186));

				string textFont = OrderStub(fontToUse, null, this.TextColor);

				// A size of 0 is set to 10 only while the font string is built and is then put
				// back. The stored font keeps size 0 while the stream gets a usable size.
				if (fontToUse.Size == 0)
				{
					fontToUse.Size = 10; //use default value for computation

					textFont = OrderStub(fontToUse, null, this.TextColor);

					fontToUse.Size = 0;
				}

				MivaFen.Xamarin.Mac.Resource.DetachQueue(this.appearance.Graphics.ProcessLine.InternalStream, textFont);

				MivaFen.Xamarin.Mac.Resource.DetachQueue(this.appearance.Graphics.ProcessLine.InternalStream, MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25235));

                // Centers the font's AllocateReference vertically: with height 20 and
                // AllocateReference 12 the baseline is 4. When the value exceeds the height, the
                // baseline is forced to 1.
                double baseLine = (height - fontToUse.AllocateReference) / 2;

				if (baseLine < 0)
				{
					baseLine = 1;
				}

                MivaFen.Xamarin.Mac.DialogType textRenderer = MivaFen.Xamarin.Mac.DialogType.ToggleForm(text, fontToUse, this.field.TextDirection);

				// Left-to-right text starts at twice the left inset, but at least 2, so an inset
				// of 3 gives 6. Right-to-left text ends 2 units inside the right inset: width 100,
				// a right inset of 1 and a measured width of 40 from ConnectActivity give 57.
				double xtextrendered = (this.field.TextDirection == TextDirection.LeftToRight) ? Math.Max(bounds[0] * 2, 2) : width - (bounds[2] + 2) - textRenderer.ConnectActivity();

                MivaFen.Xamarin.Mac.Resource.ExtractWindow(this.appearance.Graphics.ProcessLine.InternalStream, new double[] { xtextrendered, baseLine });

				MivaFen.Xamarin.Mac.Resource.DetachQueue(this.appearance.Graphics.ProcessLine.InternalStream, MivaFen.Xamarin.Mac.FileCollection.DetachQueue(25390));

				textRenderer.DisconnectCommand(this.appearance.Graphics.ProcessLine.InternalStream, this.appearance.Graphics.PrintDockingPane, this.appearance.Graphics.ChangeNode, 0);

				MivaFen.Xamarin.Mac.Resource.DetachQueue(this.appearance.Graphics.ProcessLine.InternalStream, MivaFen.Xamarin.Mac.FileCollection.DetachQueue(137424));

				this.appearance.Graphics.CompressAndClose();
			}
		}

        #endregion //Internal instance methods

	}
}

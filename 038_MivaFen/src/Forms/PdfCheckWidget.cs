using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents check box widget.
	/// </summary>
	public class PdfCheckWidget : PdfFieldWidget
	{
		/// <summary>
		/// Index into optArray when the on-state name is a numeric Opt index, or -1 when the export
		/// value itself is the on-state name; CheckedName, Checked and ExportValue all branch on
		/// this sentinel.
		/// </summary>
		int widgetIndex;
		/// <summary>
		/// Opt array taken from the widget or, failing that, its parent; kept so the ExportValue
		/// setter can rewrite the entry at widgetIndex.
		/// </summary>
		PdfCosArray optArray;
		protected string exportValue;

		/// <summary>
		/// Cached wrappers for the unchecked normal appearance and the rollover and down
		/// appearances of both states; the checked normal appearance lives in the inherited
		/// appearance field.
		/// </summary>
		PdfAnnotationAppearance uncheckedStateNormalAppearance;
		PdfAnnotationAppearance checkedStateRolloverAppearance;
		PdfAnnotationAppearance uncheckedStateRolloverAppearance;
		PdfAnnotationAppearance checkedStateDownAppearance;
		PdfAnnotationAppearance uncheckedStateDownAppearance;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCheckWidget"/> class.
        /// </summary>
        public PdfCheckWidget()
		{
			exportValue = "Yes";
			widgetIndex = -1;
		}

		internal PdfCheckWidget(PdfCosDictionary dictionary, bool parsed)
			: base(dictionary, parsed)
		{
			exportValue = "Yes";
			widgetIndex = -1;

			// Only the first key of /AP /N other than "/Off" is used; the break below stops the
			// scan even when no Opt array applies, so later on-state keys are ignored.
			PdfCosDictionary appearanceDictionary = Dictionary[PdfNames.AP] as PdfCosDictionary;

			if (appearanceDictionary != null)
			{
				PdfCosDictionary normalAppearance = appearanceDictionary[PdfNames.N] as PdfCosDictionary;

				if (normalAppearance != null)
				{
					foreach (string key in normalAppearance.Keys)
					{
						if (key != "/Off")
						{
							// Strips the leading slash of the name key, e.g. "/Yes" gives the
							// export value "Yes".
							exportValue = key.Substring(1);
							optArray = Dictionary[PdfNames.Opt] as PdfCosArray;

							PdfCosDictionary aprentDict;
							if (optArray == null)
							{
								aprentDict = Dictionary[PdfNames.Parent] as PdfCosDictionary;

								if (aprentDict != null)
								{
									optArray = aprentDict[PdfNames.Opt] as PdfCosArray;
								}
							}

							if (optArray != null)
							{
								int value = -1;

								// A numeric key is read as an Opt index: with key "/1" and Opt
								// ["A", "B"], exportValue becomes "B" and widgetIndex 1. A
								// non-numeric key, or an index not below Opt's length, leaves the
								// key text as the export value.
								if (int.TryParse(exportValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
								{
									if (value < optArray.Length)
									{
										exportValue = optArray.GetElementAsString(value);
										widgetIndex = value;
									}
								}
							}
							break;
						}
					}
				}

			}
		}

		/// <summary>
		/// On-state name used for the AS entry and the appearance subdictionary keys: "/" plus the
		/// export value (e.g. "/Yes") without an Opt index, otherwise "/" plus the index (e.g.
		/// "/1").
		/// </summary>
		internal string CheckedName
		{
			get
			{
				string name = "";

				if (widgetIndex == -1)
				{
					name = "/" + ExportValue;
				}
				else
				{
					name = "/" + widgetIndex.ToString();
				}

				return name;
			}
		}

		/// <summary>
		/// Current appearance state (/AS), reported as "/Off" when absent.
		/// </summary>
		internal string NameValue
		{
			get
			{
				return Dictionary.GetName("AS", "/Off");
			}
			set
			{
				// Writing only on change avoids touching the dictionary needlessly; /V on this
				// widget dictionary is updated only if it already holds a non-empty name, so no V
				// entry is created here.
				if (value != NameValue)
				{
					Dictionary[PdfNames.AS] = new PdfCosName(value);

					if (Dictionary.GetName("V", "") != "")
					{
						Dictionary[PdfNames.V] = new PdfCosName(value);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies check box check style.
		/// </summary>
		public PdfCheckStyle CheckStyle
		{
			get
			{
				PdfCheckStyle style;

				// Maps the /MK /CA character to a style; both "8" and "F" read as Cross. A missing
				// MK dictionary or an unlisted character yields Unknown.
				PdfCosDictionary dict = Dictionary[PdfNames.MK] as PdfCosDictionary;

				if (dict != null)
				{
					string styleText = dict.GetName("CA", "");

					if (styleText == "4")
					{
						style = PdfCheckStyle.Check;
					}
					else if (styleText == "l")
					{
						style = PdfCheckStyle.Circle;
					}
					else if (styleText == "8" || styleText == "F")
					{
						style = PdfCheckStyle.Cross;
					}
					else if (styleText == "u")
					{
						style = PdfCheckStyle.Diamond;
					}
					else if (styleText == "n")
					{
						style = PdfCheckStyle.Square;
					}
					else if (styleText == "H")
					{
						style = PdfCheckStyle.Star;
					}
					else
					{
						style = PdfCheckStyle.Unknown;
					}
				}
				else
				{
					style = PdfCheckStyle.Unknown;
				}

				return style;
			}
			set
			{
				// Unknown removes /CA and drops /MK entirely once it is empty, so no empty MK
				// dictionary is left behind.
				if (value == PdfCheckStyle.Unknown)
				{
					PdfCosDictionary dict = Dictionary[PdfNames.MK] as PdfCosDictionary;

					if (dict != null)
					{
						dict[PdfNames.CA] = null;

						if (dict.Count == 0)
						{
							Dictionary[PdfNames.MK] = null;
						}
					}

				}
				else
				{
					PdfCosDictionary dict = Dictionary[PdfNames.MK] as PdfCosDictionary;

					if (dict == null)
					{
						dict = new PdfCosDictionary();
						Dictionary[PdfNames.MK] = dict;
					}

					// Defaults to the Check character; the setter writes "8" for Cross, so a "F"
					// read from a file becomes "8" after a round trip.
					string styleText = "4";

					if (value == PdfCheckStyle.Check)
					{
						styleText = "4";
					}
					else if (value == PdfCheckStyle.Circle)
					{
						styleText = "l";
					}
					else if (value == PdfCheckStyle.Cross)
					{
						styleText = "8";
					}
					else if (value == PdfCheckStyle.Diamond)
					{
						styleText = "u";
					}
					else if (value == PdfCheckStyle.Square)
					{
						styleText = "n";
					}
					else if (value == PdfCheckStyle.Star)
					{
						styleText = "H";
					}

					dict[PdfNames.CA] = new PdfCosString(styleText);
				}

				// AddStandardAppearance returns at once when a standard appearance already exists,
				// so only the first style change regenerates the icon.
				AddStandardAppearance(true);
			}
		}

		/// <summary>
		/// Gets or sets check box export value.
		/// </summary>
		public string ExportValue
		{
			set
			{
				if (exportValue == null || exportValue.Length == 0)
				{
					throw new ArgumentException("The property cannot be set to null.");
				}

				// Without an Opt index the export value is the on-state name itself, so the
				// streams stored under the old name in N, D and R are moved to the new name; e.g.
				// "Yes" to "Agree" moves the "/Yes" entries to "/Agree".
				if (widgetIndex == -1)
				{
					string oldName = "/" + exportValue;

					exportValue = value;

					PdfCosDictionary appearanceDictionary = Dictionary[PdfNames.AP] as PdfCosDictionary;

					if (appearanceDictionary != null)
					{
						PdfCosDictionary normalAppearance = appearanceDictionary[PdfNames.N] as PdfCosDictionary;

						if (normalAppearance != null)
						{
							PdfCosObject normalAppearanceValue = normalAppearance[oldName];
							normalAppearance.Remove(oldName);
							normalAppearance["/" + exportValue] = normalAppearanceValue;
						}

						PdfCosDictionary downAppearance = appearanceDictionary[PdfNames.D] as PdfCosDictionary;

						if (downAppearance != null)
						{
							PdfCosObject downAppearanceValue = downAppearance[oldName];
							downAppearance.Remove(oldName);
							downAppearance["/" + exportValue] = downAppearanceValue;
						}

						PdfCosDictionary rolloverAppearance = appearanceDictionary[PdfNames.R] as PdfCosDictionary;

						if (rolloverAppearance != null)
						{
							PdfCosObject rolloverAppearanceValue = rolloverAppearance[oldName];
							rolloverAppearance.Remove(oldName);
							rolloverAppearance["/" + exportValue] = rolloverAppearanceValue;
						}
					}
				}
				else
				{
					exportValue = value;
					optArray[widgetIndex] = new PdfCosString(value);
				}
			}
			get
			{
				return exportValue;
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies if check box must be checked.
		/// </summary>
		public bool Checked
		{
			get
			{
				// Checked means AS equals CheckedName, whichever form that name takes.
				if (widgetIndex == -1)
				{
					return NameValue == "/" + ExportValue;
				}
				else
				{
					return NameValue == "/" + widgetIndex.ToString();
				}
			}
			set
			{
				PdfCosDictionary dictionary = Field.Dictionary;

				// A field dictionary without /FT is treated as a kid, and its parent receives V.
				if (dictionary.GetName("FT", "") == "")
				{
					dictionary = dictionary[PdfNames.Parent] as PdfCosDictionary;
				}

				// Checking turns on every widget of the field whose export value matches this one
				// and turns the rest Off. V is reset to Off first and then set to each matching
				// widget's name, so it ends with the last match, or stays Off when none match.
				if (value)
				{
					dictionary[PdfNames.V] = PdfNames.Off;

					for (int index = 0; index < Field.Widgets.Count; index++)
					{
						PdfCheckWidget widget = (Field.Widgets[index] as PdfCheckWidget);

						if (widget.ExportValue == ExportValue)
						{
							widget.NameValue = PdfNameEscaper.Escape(widget.CheckedName);
							dictionary[PdfNames.V] = new PdfCosName(widget.NameValue);
						}
						else
						{
							widget.NameValue = "/" + "Off";
						}
					}
				}
				else
				{
					// Unchecking touches only widgets with the same export value; V is cleared to
					// Off only when it currently holds that widget's name, so another widget's
					// on-state recorded in V survives.
					for (int index = 0; index < Field.Widgets.Count; index++)
					{
						PdfCheckWidget widget = (Field.Widgets[index] as PdfCheckWidget);

						if (widget.ExportValue == ExportValue)
						{
							if (dictionary.GetName("V", "") == widget.NameValue)
							{
								dictionary[PdfNames.V] = PdfNames.Off;
							}

							widget.NameValue = "/" + "Off";
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets check box widget "checked" state normal appearance.
		/// </summary>
		public PdfAnnotationAppearance CheckedStateNormalAppearance
		{
			get
			{
				return appearance;
			}
			set
			{
				// The object casts force a reference comparison, so assigning the same instance
				// again does not rewrite the AP entry.
				if ((object)appearance != (object)value)
				{
					appearance = value;

					// Stored under CheckedName, so it should be set after ExportValue is final; a
					// later ExportValue change moves the existing key itself.
					SetState("N", CheckedName, appearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets check box widget "unchecked" state normal appearance.
		/// </summary>
		public PdfAnnotationAppearance UncheckedStateNormalAppearance
		{
			get
			{
				return uncheckedStateNormalAppearance;
			}
			set
			{
				if ((object)uncheckedStateNormalAppearance != (object)value)
				{
					uncheckedStateNormalAppearance = value;

					SetState("N", "/" + "Off", uncheckedStateNormalAppearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets check box widget "checked" state rollover appearance.
		/// </summary>
		public PdfAnnotationAppearance CheckedStateRolloverAppearance
		{
			get
			{
				return checkedStateRolloverAppearance;
			}
			set
			{
				if ((object)checkedStateRolloverAppearance != (object)value)
				{
					checkedStateRolloverAppearance = value;

					SetState("R", CheckedName, checkedStateRolloverAppearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets check box widget "unchecked" state rollover appearance.
		/// </summary>
		public PdfAnnotationAppearance UncheckedStateRolloverAppearance
		{
			get
			{
				return uncheckedStateRolloverAppearance;
			}
			set
			{
				if ((object)uncheckedStateRolloverAppearance != (object)value)
				{
					uncheckedStateRolloverAppearance = value;

					SetState("R", "/" + "Off", uncheckedStateRolloverAppearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets check box widget "checked" state down appearance.
		/// </summary>
		public PdfAnnotationAppearance CheckedStateDownAppearance
		{
			get
			{
				return checkedStateDownAppearance;
			}
			set
			{
				if ((object)checkedStateDownAppearance != (object)value)
				{
					checkedStateDownAppearance = value;

					SetState("D", CheckedName, checkedStateDownAppearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets check box widget "unchecked" state down appearance.
		/// </summary>
		public PdfAnnotationAppearance UncheckedStateDownAppearance
		{
			get
			{
				return uncheckedStateDownAppearance;
			}
			set
			{
				if ((object)uncheckedStateDownAppearance != (object)value)
				{
					uncheckedStateDownAppearance = value;

					SetState("D", "/" + "Off", uncheckedStateDownAppearance);
				}
			}
		}

		/// <summary>
		/// Keeps the AP subdictionary for one state ("N", "R" or "D") in step with a property. A
		/// non-null appearance creates /AP and the state dictionary as needed and stores its
		/// content stream under name; null removes that name and drops the state dictionary once
		/// empty.
		/// </summary>
		void SetState(string state, string name, PdfAnnotationAppearance appearance)
		{
			if (appearance != null)
			{
				PdfCosDictionary appearanceDictionary = Dictionary[PdfNames.AP] as PdfCosDictionary;

				if (appearanceDictionary == null)
				{
					appearanceDictionary = new PdfCosDictionary();
					Dictionary[PdfNames.AP] = appearanceDictionary;
				}

				PdfCosDictionary stateDictionary = appearanceDictionary[state] as PdfCosDictionary;

				if (stateDictionary == null)
				{
					stateDictionary = new PdfCosDictionary();
					appearanceDictionary[state] = stateDictionary;
				}

				stateDictionary[name] = appearance.ContentStreamContainer;
			}
			else
			{
				PdfCosDictionary appearanceDictionary = Dictionary[PdfNames.AP] as PdfCosDictionary;

				if (appearanceDictionary != null)
				{
					PdfCosDictionary stateDictionary = appearanceDictionary[state] as PdfCosDictionary;

					if (stateDictionary != null)
					{
						stateDictionary.Remove(name);

						if (stateDictionary.Count == 0)
						{
							appearanceDictionary.Remove(state);
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the cached appearance wrappers from existing N, R and D streams. "/Off" entries
		/// fill the unchecked fields and any other key fills the checked ones; with several
		/// on-state keys the last one enumerated wins. Entries that are not streams are skipped.
		/// </summary>
		internal override void FormatTeltanex()
		{
			PdfCosDictionary appearanceDictionary = Dictionary[PdfNames.AP] as PdfCosDictionary;

			if (appearanceDictionary != null)
			{
				PdfCosDictionary normalAppearance = appearanceDictionary[PdfNames.N] as PdfCosDictionary;

				if (normalAppearance != null)
				{
					foreach (string key in normalAppearance.Keys)
					{
						if (key == "/Off")
						{
							PdfCosStream stream = normalAppearance[key] as PdfCosStream;

							if (stream != null)
							{
								uncheckedStateNormalAppearance = new PdfAnnotationAppearance(stream);
								uncheckedStateNormalAppearance.ContentStreamContainer.ShowAspect = false;
							}
						}
						else
						{
							PdfCosStream stream = normalAppearance[key] as PdfCosStream;

							if (stream != null)
							{
								appearance = new PdfAnnotationAppearance(stream);
								appearance.ContentStreamContainer.ShowAspect = false;
							}
						}
					}
				}

				PdfCosDictionary rolloverAppearance = appearanceDictionary[PdfNames.R] as PdfCosDictionary;

				if (rolloverAppearance != null)
				{
					foreach (string key in rolloverAppearance.Keys)
					{
						if (key == "/Off")
						{
							PdfCosStream stream = rolloverAppearance[key] as PdfCosStream;

							if (stream != null)
							{
								uncheckedStateRolloverAppearance = new PdfAnnotationAppearance(stream);
								uncheckedStateRolloverAppearance.ContentStreamContainer.ShowAspect = false;
							}
						}
						else
						{
							PdfCosStream stream = rolloverAppearance[key] as PdfCosStream;

							if (stream != null)
							{
								checkedStateRolloverAppearance = new PdfAnnotationAppearance(stream);
								checkedStateRolloverAppearance.ContentStreamContainer.ShowAspect = false;
							}
						}
					}
				}

				PdfCosDictionary downAppearance = appearanceDictionary[PdfNames.D] as PdfCosDictionary;

				if (downAppearance != null)
				{
					foreach (string key in downAppearance.Keys)
					{
						if (key == "/Off")
						{
							PdfCosStream stream = downAppearance[key] as PdfCosStream;

							if (stream != null)
							{
								uncheckedStateDownAppearance = new PdfAnnotationAppearance(stream);
								uncheckedStateDownAppearance.ContentStreamContainer.ShowAspect = false;
							}
						}
						else
						{
							PdfCosStream stream = downAppearance[key] as PdfCosStream;

							if (stream != null)
							{
								checkedStateDownAppearance = new PdfAnnotationAppearance(stream);
								checkedStateDownAppearance.ContentStreamContainer.ShowAspect = false;
							}
						}
					}
				}
			}
		}

		internal override void AddStandardAppearance(bool checkState)
		{
			if (HasStandardAppearance)
			{
				return;
			}

			// The appearance box swaps width and height for quarter-turn rotations, e.g. a 20 x 10
			// rectangle rotated 90 gives a 10 x 20 appearance; the matrix from SetUpTransformation
			// is then stored on both appearances.
			PdfStandardRectangle drawRectangle = Rectangle;

			int localRotation = Rotation;

			double width = drawRectangle.Width;
			double height = drawRectangle.Height;

			if (localRotation == 90 || localRotation == 270 || localRotation == -90 || localRotation == -270)
			{
				double temp = width;
				width = height;
				height = temp;
			}

			// Assigning through the public setters stores the new streams in /AP /N under
			// CheckedName and "/Off" via SetState before the icon is drawn into them.
			CheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
			CheckedStateNormalAppearance.Graphics.Close();

			PdfCosArray matrix = SetUpTransformation();
			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

			BuildIcon(appearance, "N", true);

			UncheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
			UncheckedStateNormalAppearance.Graphics.Close();

			uncheckedStateNormalAppearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

			BuildIcon(uncheckedStateNormalAppearance, "N", false);

			hasStandardAppearance = true;
		}

		/// <summary>
		/// Both states receive PreIcon content; only the checked state gets the mark from PostIcon.
		/// The "D" state is passed to Offsets as a flag, and the stream is compressed and closed in
		/// every case.
		/// </summary>
		void BuildIcon(PdfAnnotationAppearance contentAppearance, string appearanceState, bool checkState)
		{
			PreIcon(contentAppearance);

			double[] margins = Offsets(contentAppearance, appearanceState == "D");

			if (checkState)
			{
				PostIcon(contentAppearance, margins);
			}

			contentAppearance.Graphics.CompressAndClose();
		}

		void PostIcon(PdfAnnotationAppearance contentAppearance, double[] margins)
		{
			// Inner box inset by the margins plus 2 on each side, e.g. a 20 x 20 appearance with
			// all margins 1 gives arguments (3, 3, 17, 17).
			PdfStandardRectangle innerRectangle = new PdfStandardRectangle(margins[0] + 2.0, margins[1] + 2.0, contentAppearance.Width - margins[2] - 2.0, contentAppearance.Height - margins[3] - 2.0);
			
			PdfColor textColor = TextColor;

			// Without a text color nothing is drawn, so the checked state looks the same as the
			// unchecked one.
			if (textColor != null)
			{
				// This five-call sequence with doubleBuffer and the allocated index runs before
				// any style is drawn.
				int index = textColor.AllocateKey(doubleBuffer, 0);
				ExportContext.ConnectTable(contentAppearance.Graphics.Text.InternalStream, textColor.ColorSpace.BatchBuildTemplate);
				ExportContext.ExecuteDownload(contentAppearance.Graphics.Text.InternalStream, textColor.ColorSpace, doubleBuffer, 0, index);
				ExportContext.DownloadContent(contentAppearance.Graphics.Text.InternalStream, textColor.ColorSpace.BatchBuildTemplate);
				ExportContext.RecordAction(contentAppearance.Graphics.Text.InternalStream, textColor.ColorSpace, doubleBuffer, 0, index);

				switch (this.CheckStyle)
				{
					// Check and Star follow the same pattern: four SelectTemplate calls anchored
					// at the inner box's LLX and URY and scaled by its width and height over fixed
					// constants, then a cached glyph is written ("0" here, "2" for Star).
					case PdfCheckStyle.Check:
						ExportContext.SelectTemplate(contentAppearance.Graphics.Text.InternalStream, 1.0, 0.0, 0.0, 1.0, innerRectangle.LLX, innerRectangle.URY);
						ExportContext.SelectTemplate(contentAppearance.Graphics.Text.InternalStream, innerRectangle.Width / 11.83, 0.0, 0.0, innerRectangle.Height / 11.426, 0.0, 0.0);

						ExportContext.SelectTemplate(contentAppearance.Graphics.Text.InternalStream, 1.0, 0.0, 0.0, 1.0, -1.3007813, 1.4000387);
						ExportContext.SelectTemplate(contentAppearance.Graphics.Text.InternalStream, 1.0, 0.0, 0.0, -1.0, 0.0, 0.0);

						string cachedCheckFontName = "0";

						GlyphCache.WriteGlyph(contentAppearance.Graphics.Text.InternalStream, cachedCheckFontName);

						break;
					case PdfCheckStyle.Circle:
						ExportContext.PlanSpace(contentAppearance.Graphics.Text.InternalStream, innerRectangle.LLX, innerRectangle.LLY, innerRectangle.Width, innerRectangle.Height, 0.0);

						ExportContext.DrawPath(contentAppearance.Graphics.Text.InternalStream);

						break;

					// The cross is two lines between opposite corners of the inner box, stroked
					// once.
					case PdfCheckStyle.Cross:

						ExportContext.String(contentAppearance.Graphics.Text.InternalStream, 1.0);

						ExportContext.Line(contentAppearance.Graphics.Text.InternalStream, innerRectangle.LLX, innerRectangle.LLY, innerRectangle.URX, innerRectangle.URY);
						ExportContext.Line(contentAppearance.Graphics.Text.InternalStream, innerRectangle.LLX, innerRectangle.URY, innerRectangle.URX, innerRectangle.LLY);

						ExportContext.Stroke(contentAppearance.Graphics.Text.InternalStream);

						break;

					// The diamond path starts at the middle of the left edge and runs through the
					// top, right and bottom midpoints before DrawPath.
					case PdfCheckStyle.Diamond:

						ExportContext.StartElement(contentAppearance.Graphics.Text.InternalStream, innerRectangle.LLX, innerRectangle.LLY + innerRectangle.Height / 2.0);

						ExportContext.Line(contentAppearance.Graphics.Text.InternalStream, innerRectangle.LLX + innerRectangle.Width / 2.0, innerRectangle.URY);
						ExportContext.Line(contentAppearance.Graphics.Text.InternalStream, innerRectangle.URX, innerRectangle.LLY + innerRectangle.Height / 2.0);
						ExportContext.Line(contentAppearance.Graphics.Text.InternalStream, innerRectangle.LLX + innerRectangle.Width / 2.0, innerRectangle.LLY);

						ExportContext.DrawPath(contentAppearance.Graphics.Text.InternalStream);

						break;

					// Square passes the inner box to PlanRect and Circle passes it to PlanSpace.
					// Unknown matches no case and draws nothing.
					case PdfCheckStyle.Square:
						ExportContext.PlanRect(contentAppearance.Graphics.Text.InternalStream, innerRectangle.LLX, innerRectangle.LLY, innerRectangle.Width, innerRectangle.Height, 0.0);

						ExportContext.DrawPath(contentAppearance.Graphics.Text.InternalStream);

						break;

					case PdfCheckStyle.Star:

						ExportContext.SelectTemplate(contentAppearance.Graphics.Text.InternalStream, 1.0, 0, 0, 1.0, innerRectangle.LLX, innerRectangle.URY);

	                    ExportContext.SelectTemplate(contentAppearance.Graphics.Text.InternalStream, innerRectangle.Width / 11.900, 0.0, 0.0, innerRectangle.Height / 11.324, 0.0, 0.0);
						ExportContext.SelectTemplate(contentAppearance.Graphics.Text.InternalStream, 1.0, 0.0, 0.0, 1.0, -1.7688802, 3.052578);
						ExportContext.SelectTemplate(contentAppearance.Graphics.Text.InternalStream, 1.0, 0.0, 0.0, -1.0, 0.0, 0.0);

						string cachedStarFontName = "2";

						GlyphCache.WriteGlyph(contentAppearance.Graphics.Text.InternalStream, cachedStarFontName);

						break;
				}
			}
		}

		/// <summary>
		/// Adds five leading spaces to the base result only when no font is given; with a font the
		/// base text is returned unchanged.
		/// </summary>
		internal override string RetrieveParameters(PdfFont font, string text, PdfColor color)
		{
			string rtext = base.RetrieveParameters(font, text, color);

			if (font == null)
			{
				rtext = "     " + rtext;
			}

			return rtext;
		}
	}
}

/*
 * Wraps one check box or radio button widget dictionary and keeps its export value, its on-state
 * key and its appearance streams consistent with each other. Loading from a dictionary reads the
 * first non-/Off normal-appearance key as the export value, and maps it through an Opt array when
 * that key is an integer index. StateKey, State and Checked then compare and write the AS and V
 * entries using that key. Checked also updates sibling widgets of the same field. PublishPartition
 * regenerates the on and off normal appearances from the style, rotation and text colour, and
 * stores them under StateKey and /Off.
 */
using System;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Forms;
using MivaFen.Annotations;
using MivaFen.Xamarin.Android;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents single check box or radio button widget of PDF check box (<see cref="PdfCheckField"/>) or radio button group (<see cref="PdfRadioButtonField"/>) form field.
	/// </summary>
	public class PdfCheckWidget : PdfFieldWidget
	{
		/// <summary>
		/// Creates new instance of <see cref="PdfCheckWidget"/> class.
		/// </summary>
		public PdfCheckWidget()
			: base()
		{
			// A new widget starts with export value "Yes" and no Opt mapping, so its on-state key
			// is "/Yes".
			this.exportValue = "Yes";
			this.optionIndex = -1;
		}

		/// <summary>
		/// Initializes an instance of the <see cref="PdfCheckWidget"/> class.
		/// </summary>
		internal PdfCheckWidget(PdfCosDictionary dictionary, bool rootDictionary)
			: base(dictionary, rootDictionary)
		{
			this.exportValue = "Yes";
			this.optionIndex = -1;

			// The export value comes from the names in the normal appearance dictionary, because
			// each on state is keyed there by name next to "/Off".
			PdfCosDictionary ap = this.GenerateTreeNode[PdfNames.AP] as PdfCosDictionary;

			if (ap != null)
			{
				PdfCosDictionary normalAppearance = ap[PdfNames.N] as PdfCosDictionary;

				if (normalAppearance != null)
				{
					String[] keys = normalAppearance.Keys;

					// Only the first key other than "/Off" is used: every path inside the if
					// either breaks out of the loop or returns.
					foreach (String key in keys)
					{
						if (key != "/Off")
						{
							// The leading slash of the name is dropped, so a key "/Yes" gives the
							// export value "Yes".
							this.exportValue = key.Substring(1);

							// The widget's own Opt array is tried first, then the parent's.
							// Without either, the stripped key stays as the export value.
							this.option = this.GenerateTreeNode[PdfNames.Opt] as PdfCosArray;

							if (this.option == null)
							{
								PdfCosDictionary parent = this.GenerateTreeNode[PdfNames.Parent] as PdfCosDictionary;

								if (parent != null)
								{
									this.option = parent[PdfNames.Opt] as PdfCosArray;
								}
							}

							if (this.option == null)
							{
								break;
							}

							int optionIndex = -1;

							// A non-integer key such as "/Yes" leaves the export value as the key
							// text and optionIndex at -1.
							if (!Int32.TryParse(this.exportValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out optionIndex))
							{
								break;
							}

							// An index that is not below the Opt length also keeps the key text,
							// so a key "/5" with a three-entry Opt stays "5".
							if (optionIndex >= this.option.Length)
							{
								break;
							}

                            // For key "/1" with a three-entry Opt, the export value becomes the
                            // string at Opt index 1 and optionIndex becomes 1. The state key then
                            // stays "/1", not the option text.
                            this.exportValue = this.option.GetElementAsString(optionIndex);
                            this.optionIndex = optionIndex;

							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the appearance-dictionary name for the on state. Example: export value "Yes" with
		/// optionIndex -1 gives "/Yes", while optionIndex 2 gives "/2" whatever the export value
		/// holds.
		/// </summary>
		internal string StateKey
		{
			get
			{
				String stateKey = "";

				if (this.optionIndex == -1)
				{
					stateKey = "/" + this.ExportValue;
				}
				else
				{
					stateKey = "/" + this.optionIndex.ToString();
				}

				return stateKey;
			}
		}

        internal string State
		{
			get
			{
                // Reads the AS entry as a name string, passing "/Off" as the fallback.
                return this.GenerateTreeNode.NavigateControl("AS", "/Off");
			}
			set
			{
				// Writing an unchanged value is skipped, so AS and V are not rewritten.
				if (value != this.State)
				{
                    this.GenerateTreeNode[PdfNames.AS] = new PdfCosName(value);

                    // V on the widget dictionary is overwritten only when a non-empty V is already
                    // there. A widget without its own V keeps relying on the field's V, which the
                    // Checked setter writes.
                    if (this.GenerateTreeNode.NavigateControl("V", "") != "")
                    {
                        this.GenerateTreeNode[PdfNames.V] = new PdfCosName(value);
                    }
				}
			}
		}

		/// <summary>
		/// Get or set widget style. Possible values are a member of <see cref="PdfCheckStyle"/> enumeration.
		/// This property can be used only when flattening PDF document forms. When <see cref="PdfCheckWidget"/> is created in the PDF document you have
		/// to set <see cref="CheckedStateNormalAppearance"/>, <see cref="UncheckedStateNormalAppearance"/>, <see cref="CheckedStateRolloverAppearance"/>,
		/// <see cref="UncheckedStateRolloverAppearance"/>, <see cref="CheckedStateDownAppearance"/> or <see cref="UncheckedStateDownAppearance"/> properties 
		/// according your desired widget appearance.
		/// </summary>
		public PdfCheckStyle CheckStyle
		{
			get
			{
				PdfCheckStyle checkStyle = PdfCheckStyle.Unknown;

				PdfCosDictionary mk = this.GenerateTreeNode[PdfNames.MK] as PdfCosDictionary;

				if (mk != null)
				{
					// Reads the CA character from the MK dictionary. Characters not listed below,
					// or a missing MK, give Unknown.
					String value = mk.NavigateControl("CA", "");

					// The CA entry holds one character, read as a ZapfDingbats code. "8" and "F"
					// both count as Cross.
					if (value == "4")
					{
						checkStyle = PdfCheckStyle.Check;
					}
					else if (value == "l")
					{
						checkStyle = PdfCheckStyle.Circle;
					}
					else if (value == "8" || value == "F")
					{
						checkStyle = PdfCheckStyle.Cross;
					}
					else if (value == "u")
					{
						checkStyle = PdfCheckStyle.Diamond;
					}
					else if (value == "n")
					{
						checkStyle = PdfCheckStyle.Square;
					}
					else if (value == "s" || value == "H")
					{
						checkStyle = PdfCheckStyle.Star;
					}
				}

				return checkStyle;
			}
			set
			{
				// Any style other than None writes a CA character, creating MK when absent. Each
				// style writes one character, so a style read from "F" or "H" is written back as
				// "8" or "s".
				if (value != PdfCheckStyle.None)
				{
					PdfCosDictionary mk = this.GenerateTreeNode[PdfNames.MK] as PdfCosDictionary;

					if (mk == null)
					{
						mk = new PdfCosDictionary();
						this.GenerateTreeNode[PdfNames.MK] = mk;
					}

					// The "4" default also covers Unknown, so setting Unknown stores the Check
					// character and reads back as Check.
					String valueString = "4";

					if (value == PdfCheckStyle.Check)
					{
						valueString = "4";
					}
					else if (value == PdfCheckStyle.Circle)
					{
						valueString = "l";
					}
					else if (value == PdfCheckStyle.Cross)
					{
						valueString = "8";
					}
					else if (value == PdfCheckStyle.Diamond)
					{
						valueString = "u";
					}
					else if (value == PdfCheckStyle.Square)
					{
						valueString = "n";
					}
					else if (value == PdfCheckStyle.Star)
					{
						valueString = "s";
					}

					mk[PdfNames.CA] = new PdfCosString(valueString);
				}
				else
				{
					PdfCosDictionary mk = this.GenerateTreeNode[PdfNames.MK] as PdfCosDictionary;

					if (mk != null)
					{
						// None clears CA, and drops MK entirely when nothing else is left in it.
						mk[PdfNames.CA] = null;

						if (mk.Count == 0)
						{
							this.GenerateTreeNode[PdfNames.MK] = null;
						}
					}
				}

				// The normal appearance is regenerated after every style change, so the drawn
				// symbol follows the new CA value.
				this.PublishPartition(true);
			}
		}

		/// <summary>
		/// Get or set value of widget. This property can be used only when flattening PDF document forms.
		/// </summary>
		public String ExportValue
		{
			get
			{
				return this.exportValue;
			}
            set
            {
                // The check runs on the current export value, not on the new one, so a widget
                // whose export value is already empty cannot be renamed.
                if (this.exportValue == null || this.exportValue.Length == 0)
                {
                    throw new ArgumentException("Could not change the export value of single widget field.");
                }

                // Without an Opt mapping, the state key is built from the export value, so every
                // appearance entry keyed by the old name must be re-keyed to the new one.
                if (this.optionIndex == -1)
                {
                    String oldKey = "/" + this.exportValue;

                    this.exportValue = value;

                    PdfCosDictionary ap = this.GenerateTreeNode[PdfNames.AP] as PdfCosDictionary;

                    if (ap != null)
                    {
                        PdfCosDictionary normalAppearance = ap[PdfNames.N] as PdfCosDictionary;

                        if (normalAppearance != null)
                        {
                            // The stream is read from the old key before EnableSymbol is called on
                            // that key. It is then stored under the new key, for example from
                            // "/Yes" to "/On".
                            PdfCosObject normalObject = normalAppearance[oldKey];

                            normalAppearance.EnableSymbol(oldKey);

                            normalAppearance["/" + this.exportValue] = normalObject;
                        }

                        // The down and rollover dictionaries get the same re-keying as the normal
                        // one, since all three are keyed by state name.
                        PdfCosDictionary downAppearance = ap[PdfNames.D] as PdfCosDictionary;

                        if (downAppearance != null)
                        {
                            PdfCosObject downObject = downAppearance[oldKey];

                            downAppearance.EnableSymbol(oldKey);

                            downAppearance["/" + this.exportValue] = downObject;
                        }

                        PdfCosDictionary rollAppearance = ap[PdfNames.R] as PdfCosDictionary;

                        if (rollAppearance != null)
                        {
                            PdfCosObject rollObject = rollAppearance[oldKey];

                            rollAppearance.EnableSymbol(oldKey);

                            rollAppearance["/" + this.exportValue] = rollObject;
                        }
                    }
                }
                else
                {
                    // With an Opt mapping, the state key is the index and does not change. Only
                    // the Opt entry at that index is replaced with the new text.
                    this.exportValue = value;

                    this.option[this.optionIndex] = new PdfCosString(value);
                }
            }
		}

		/// <summary>
		/// Get or set whether widget is checked.
		/// </summary>
		public bool Checked
		{
			get
			{
                // The widget counts as checked when its AS equals its own state key: "/" plus the
                // export value, or "/" plus the Opt index.
                if (this.optionIndex == -1)
                {
                    return (this.State == "/" + this.ExportValue);
                }
                else
                {
                    return (this.State == "/" + this.optionIndex.ToString());
                }
			}
			set
			{
				// When the field dictionary has no FT entry, its parent is used, so V is written
				// on the dictionary that carries the field type.
				PdfCosDictionary fieldDictionary = this.Field.SearchView;

                if (fieldDictionary.NavigateControl("FT", "") == "")
				{
					fieldDictionary = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
				}

				// V is set to Off first, so it stays Off if no widget matches the export value.
				// Each widget whose export value equals this one is switched on, and all others
				// are switched off.
				if (value)
				{
					fieldDictionary[PdfNames.V] = PdfNames.Off;

					for (int i = 0; i < this.Field.Widgets.Count; i++)
					{
						PdfCheckWidget checkWidget = this.Field.Widgets[i] as PdfCheckWidget;

						// Widgets sharing an export value are switched on together. Example: with
						// two widgets both exporting "A" and one exporting "B", checking either
						// "A" widget turns both "A" widgets on and the "B" widget off.
						if (checkWidget.ExportValue == this.ExportValue)
						{
							checkWidget.State = FunctionSettings.EnableMenu(checkWidget.StateKey);
							// V takes the state that was just written, so it names the on-state of
							// the last matching widget.
							fieldDictionary[PdfNames.V] = new PdfCosName(checkWidget.State);
						}
						else
						{
							checkWidget.State = "/Off";
						}
					}
				}
				else
				{
					for (int i = 0; i < this.Field.Widgets.Count; i++)
					{
						PdfCheckWidget checkWidget = this.Field.Widgets[i] as PdfCheckWidget;

						if (checkWidget.ExportValue == this.ExportValue)
						{
                            // V is compared before the widget's state is changed to Off, because
                            // afterwards the comparison would no longer find the old on-state. V
                            // is cleared only when it still names this widget's state, so V set by
                            // another export value is left alone.
                            if (fieldDictionary.NavigateControl("V", "") == checkWidget.State)
							{
								fieldDictionary[PdfNames.V] = PdfNames.Off;
							}

							checkWidget.State = "/Off";
						}
					}
				}
			}
		}

		/// <summary>
		/// Get or set normal appearance of <see cref="PdfCheckWidget"/> when it's in checked state. Use this property when <see cref="PdfCheckWidget"/> is created in the PDF document.
		/// </summary>
		public PdfAnnotationAppearance CheckedStateNormalAppearance
		{
			get
			{
				return this.appearance;
			}
			set
			{
				// Assigning the same object again is skipped, which avoids rewriting the
				// appearance dictionary.
				if (this.appearance != value)
				{
					this.appearance = value;

					// The key is taken from StateKey at the time of assignment. Later renames
					// through ExportValue re-key the entry themselves.
					this.SetStateAppearance(PdfNames.N, this.StateKey, this.appearance);
				}
			}
		}

		/// <summary>
		/// Get or set normal appearance of <see cref="PdfCheckWidget"/> when it's in unchecked state. Use this property when <see cref="PdfCheckWidget"/> is created in the PDF document.
		/// </summary>
		public PdfAnnotationAppearance UncheckedStateNormalAppearance
		{
			get
			{
				return this.offApperance;
			}
			set
			{
				if (this.offApperance != value)
				{
					this.offApperance = value;

					// Unchecked appearances are always stored under "/Off", whatever the export
					// value.
					this.SetStateAppearance(PdfNames.N, "/Off", this.offApperance);
				}
			}
		}

		/// <summary>
		/// Get or set rollover appearance of <see cref="PdfCheckWidget"/> when it's in checked state. Use this property when <see cref="PdfCheckWidget"/> is created in the PDF document.
		/// </summary>
		public PdfAnnotationAppearance CheckedStateRolloverAppearance
		{
			get
			{
				return this.rolloverAppearance;
			}
			set
			{
				if (this.rolloverAppearance != value)
				{
					this.rolloverAppearance = value;

					this.SetStateAppearance(PdfNames.R, this.StateKey, this.rolloverAppearance);
				}
			}
		}

		/// <summary>
		/// Get or set rollover appearance of <see cref="PdfCheckWidget"/> when it's in unchecked state. Use this property when <see cref="PdfCheckWidget"/> is created in the PDF document.
		/// </summary>
		public PdfAnnotationAppearance UncheckedStateRolloverAppearance
		{
			get
			{
				return this.offRolloverAppearance;
			}
			set
			{
				if (this.offRolloverAppearance != value)
				{
					this.offRolloverAppearance = value;

					this.SetStateAppearance(PdfNames.R, "/Off", this.offRolloverAppearance);
				}
			}
		}

		/// <summary>
		/// Get or set down appearance of <see cref="PdfCheckWidget"/> when it's in checked state. Use this property when <see cref="PdfCheckWidget"/> is created in the PDF document.
		/// </summary>
		public PdfAnnotationAppearance CheckedStateDownAppearance
		{
			get
			{
				return this.downAppearance;
			}
			set
			{
				if (this.downAppearance != value)
				{
					this.downAppearance = value;

					this.SetStateAppearance(PdfNames.D, this.StateKey, this.downAppearance);
				}
			}
		}

		/// <summary>
		/// Get or set down appearance of <see cref="PdfCheckWidget"/> when it's in unchecked state. Use this property when <see cref="PdfCheckWidget"/> is created in the PDF document.
		/// </summary>
		public PdfAnnotationAppearance UncheckedStateDownAppearance
		{
			get
			{
				return this.offDownAppearance;
			}
			set
			{
				if (this.offDownAppearance != value)
				{
					this.offDownAppearance = value;

					this.SetStateAppearance(PdfNames.D, "/Off", this.offDownAppearance);
				}
			}
		}

		/// <summary>
		/// Stores an appearance's content stream in the AP subdictionary named by appearanceType
		/// (N, R or D) under stateKey. AP and the subdictionary are created on first use.
		/// </summary>
		private void SetStateAppearance(String appearanceType, String stateKey, PdfAnnotationAppearance appearance)
		{
			if (appearance != null)
			{
				PdfCosDictionary ap = this.GenerateTreeNode[PdfNames.AP] as PdfCosDictionary;

				if (ap == null)
				{
					ap = new PdfCosDictionary();
					this.GenerateTreeNode[PdfNames.AP] = ap;
				}

				// Despite its local name, this variable holds whichever of the N, R or D
				// subdictionaries appearanceType selects.
				PdfCosDictionary rolloverAppearance = ap[appearanceType] as PdfCosDictionary;

				if (rolloverAppearance == null)
				{
					rolloverAppearance = new PdfCosDictionary();
					ap[appearanceType] = rolloverAppearance;
				}

				rolloverAppearance[stateKey] = appearance.ContentStreamContainer;
			}
			else
			{
				PdfCosDictionary ap = this.GenerateTreeNode[PdfNames.AP] as PdfCosDictionary;

				if (ap != null)
				{
					PdfCosDictionary rolloverAppearance = ap[appearanceType] as PdfCosDictionary;

					if (rolloverAppearance != null)
					{
						rolloverAppearance.EnableSymbol(stateKey);

						if (rolloverAppearance.Count == 0)
						{
							ap.EnableSymbol(appearanceType);
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills the six cached appearances from the streams already in AP, so the getters return
		/// what the loaded document holds. Entries that are not streams leave the cache unchanged.
		/// </summary>
		internal override void ListRegistry()
		{
			PdfCosDictionary ap = this.GenerateTreeNode[PdfNames.AP] as PdfCosDictionary;

			if (ap != null)
			{
				PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;

				if (n != null)
				{
					String[] keys = n.Keys;

					foreach (String key in keys)
					{
						if (key == "/Off")
						{
							PdfCosStream normalStream = n[key] as PdfCosStream;

							if (normalStream != null)
							{
								this.offApperance = new PdfAnnotationAppearance(normalStream);
								this.offApperance.ContentStreamContainer.DeleteLine = false;
							}
						}
						else
						{
							PdfCosStream normalStream = n[key] as PdfCosStream;

							if (normalStream != null)
							{
								this.appearance = new PdfAnnotationAppearance(normalStream);
								this.appearance.ContentStreamContainer.DeleteLine = false;
							}
						}
					}
				}

				PdfCosDictionary r = ap[PdfNames.R] as PdfCosDictionary;

				if (r != null)
				{
					String[] keys = r.Keys;

					foreach (String key in keys)
					{
						if (key == "/Off")
						{
							PdfCosStream rolloverStream = r[key] as PdfCosStream;

							if (rolloverStream != null)
							{
								this.offRolloverAppearance = new PdfAnnotationAppearance(rolloverStream);
								this.offRolloverAppearance.ContentStreamContainer.DeleteLine = false;
							}
						}
						else
						{
							PdfCosStream rolloverStream = r[key] as PdfCosStream;

							if (rolloverStream != null)
							{
								this.rolloverAppearance = new PdfAnnotationAppearance(rolloverStream);
								this.rolloverAppearance.ContentStreamContainer.DeleteLine = false;
							}
						}
					}
				}

				PdfCosDictionary d = ap[PdfNames.D] as PdfCosDictionary;

				if (d != null)
				{
					String[] keys = d.Keys;

					foreach (String key in keys)
					{
						if (key == "/Off")
						{
							PdfCosStream downStream = d[key] as PdfCosStream;

							if (downStream != null)
							{
								this.offDownAppearance = new PdfAnnotationAppearance(downStream);
								this.offDownAppearance.ContentStreamContainer.DeleteLine = false;
							}
						}
						else
						{
							PdfCosStream downStream = d[key] as PdfCosStream;

							if (downStream != null)
							{
								this.downAppearance = new PdfAnnotationAppearance(downStream);
								this.downAppearance.ContentStreamContainer.DeleteLine = false;
							}
						}
					}
				}
			}
		}

		internal override void PublishPartition(bool buildWrap)
		{
			// The method returns before any appearance is built when OrderMenuItem is true on the
			// rectangle.
			if (this.NavigateControl.OrderMenuItem)
			{
				return;
			}

			PdfStandardRectangle rect = this.NavigateControl;

			int rotation = this.Rotation;

			double width = rect.Width;
			double height = rect.Height;

			// For quarter-turn rotations, width and height are swapped. Example: a 20 by 10
			// rectangle at rotation 90 gets a 10 by 20 appearance.
			if (rotation == 90 || rotation == -270 || rotation == -90 || rotation == 270)
			{
				double tmp = width;
				width = height;
				height = tmp;
			}

			// The setter stores the new, still empty stream in AP under StateKey first. The
			// drawing that follows writes into that same appearance object.
			this.CheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
			this.CheckedStateNormalAppearance.Graphics.OrderMenuItem();

			// One matrix array from PrintDevice is placed in both the on and off streams.
			PdfCosArray matrixValues = this.PrintDevice();

			this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrixValues;

			this.BuildStateAppearance(appearance, PdfNames.N, true);

			// Only the normal on and off appearances are rebuilt here. Existing rollover and down
			// appearances are left as they were.
			this.UncheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
			this.UncheckedStateNormalAppearance.Graphics.OrderMenuItem();

			this.offApperance.ContentStreamContainer[PdfNames.Matrix] = matrixValues;

			this.BuildStateAppearance(offApperance, PdfNames.N, false);

			this.hasStandardAppearance = true;
		}

		/// <summary>
		/// Every state gets its background and border first. The check symbol is added only when
		/// drawSymbol is true, and the graphics are closed last, so nothing can be drawn after
		/// CompressAndClose.
		/// </summary>
		private void BuildStateAppearance(PdfAnnotationAppearance appearance, String appearanceType, bool drawSymbol)
		{
			this.EnableSymbol(appearance);

			// The flag is true only for down appearances. Since PublishPartition passes N, the
			// flag is false on that path. The returned values are the box used to inset the
			// symbol.
			double[] toolbarValues = this.RebuildPath(appearance, (appearanceType == PdfNames.D));

			if (drawSymbol)
			{
				this.DrawCheckSymbol(appearance, toolbarValues);
			}

			appearance.Graphics.CompressAndClose();
		}

		private void DrawCheckSymbol(PdfAnnotationAppearance appearance, double[] box)
		{
			// The symbol area is inset from the box values by 2 on each side. Example: box values
			// of 1 and a 20 by 20 appearance give the arguments 3, 3, 17, 17.
			PdfStandardRectangle registry = new PdfStandardRectangle(box[0] + 2, box[1] + 2, appearance.Width - box[2] - 2, appearance.Height - box[3] - 2);

			PdfColor testcolor = this.TextColor;

			// Without a text colour, no colour is set and no symbol is drawn, leaving only the
			// background and border.
			if (testcolor != null)
			{
				// The colour components are written into doubleBuffer, and count tells the
				// following calls how many of them to use.
				int count = testcolor.AttachAspect(doubleBuffer, 0);

				ActivityContext.SplitXmlFile(appearance.Graphics.NavigateRegistry.InternalStream, testcolor.ColorSpace.PrintCommand);
				ActivityContext.DisposeIcon(appearance.Graphics.NavigateRegistry.InternalStream, testcolor.ColorSpace, doubleBuffer, 0, count);
				ActivityContext.DisableOptions(appearance.Graphics.NavigateRegistry.InternalStream, testcolor.ColorSpace.PrintCommand);
				ActivityContext.TestOptions(appearance.Graphics.NavigateRegistry.InternalStream, testcolor.ColorSpace, doubleBuffer, 0, count);

				// The style is read back from MK/CA, so Unknown or None falls through the switch
				// and draws nothing.
				switch (this.CheckStyle)
				{
					case PdfCheckStyle.Check:
						{
							ActivityContext.SortCommand(appearance.Graphics.NavigateRegistry.InternalStream, 1, 0, 0, 1, registry.LLX, registry.URY); //translate to UR
							ActivityContext.SortCommand(appearance.Graphics.NavigateRegistry.InternalStream, (registry.Width / 11.83), 0, 0, (registry.Height / 11.426), 0, 0); // set the correct size
							ActivityContext.SortCommand(appearance.Graphics.NavigateRegistry.InternalStream, 1, 0, 0, 1, -1.3007813, 1.4000387); // move back a little
							// A transform with a fourth value of -1 follows the translate, scale
							// and offset, and reverses the vertical direction before the image is
							// placed.
							ActivityContext.SortCommand(appearance.Graphics.NavigateRegistry.InternalStream, 1, 0, 0, -1, 0, 0);

							String image = "images/CheckMarkCheckBox.jpg";
							ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, image);
						} break;

					case PdfCheckStyle.Circle:
						{
							ActivityContext.DeleteMemory(appearance.Graphics.NavigateRegistry.InternalStream, registry.LLX, registry.LLY, registry.Width, registry.Height, 0d);
							ActivityContext.BatchBuildTreeNode(appearance.Graphics.NavigateRegistry.InternalStream);
						} break;

					case PdfCheckStyle.Cross:
						{
                            ActivityContext.SortContext(appearance.Graphics.NavigateRegistry.InternalStream, 1);

                            // The two calls pass opposite corner pairs, lower-left to upper-right
                            // and upper-left to lower-right, which gives the two diagonals of the
                            // cross.
                            ActivityContext.NavigateToolbar(appearance.Graphics.NavigateRegistry.InternalStream, registry.LLX, registry.LLY, registry.URX, registry.URY);
							ActivityContext.NavigateToolbar(appearance.Graphics.NavigateRegistry.InternalStream, registry.LLX, registry.URY, registry.URX, registry.LLY);

                            ActivityContext.SearchConnection(appearance.Graphics.NavigateRegistry.InternalStream);
						} break;

					case PdfCheckStyle.Diamond:
						{
							// The diamond points are the midpoints of the left, top, right and
							// bottom edges of the symbol area, visited in that order.
							ActivityContext.IncreaseIcon(appearance.Graphics.NavigateRegistry.InternalStream, registry.LLX, registry.LLY + (registry.Height / 2));
							ActivityContext.ConnectRegistry(appearance.Graphics.NavigateRegistry.InternalStream, registry.LLX + (registry.Width / 2), registry.URY);
							ActivityContext.ConnectRegistry(appearance.Graphics.NavigateRegistry.InternalStream, registry.URX, registry.LLY + (registry.Height / 2));
							ActivityContext.ConnectRegistry(appearance.Graphics.NavigateRegistry.InternalStream, registry.LLX + (registry.Width / 2), registry.LLY);

							ActivityContext.BatchBuildTreeNode(appearance.Graphics.NavigateRegistry.InternalStream);
						} break;

					case PdfCheckStyle.Square:
						{
							ActivityContext.ConnectToolbar(appearance.Graphics.NavigateRegistry.InternalStream, registry.LLX, registry.LLY, registry.Width, registry.Height, 0d);
							ActivityContext.BatchBuildTreeNode(appearance.Graphics.NavigateRegistry.InternalStream);
						} break;

					case PdfCheckStyle.Star:
						{
							// The Star case uses the same four-step placement as Check, but with
							// its own scale divisors and offsets and a different image.
							ActivityContext.SortCommand(appearance.Graphics.NavigateRegistry.InternalStream, 1, 0, 0, 1, registry.LLX, registry.URY); //translate to UR
							ActivityContext.SortCommand(appearance.Graphics.NavigateRegistry.InternalStream, (registry.Width / 11.9), 0, 0, (registry.Height / 11.324), 0, 0); // set the correct size
							ActivityContext.SortCommand(appearance.Graphics.NavigateRegistry.InternalStream, 1, 0, 0, 1, -1.7688802, 3.052578); // move back a little
							ActivityContext.SortCommand(appearance.Graphics.NavigateRegistry.InternalStream, 1, 0, 0, -1, 0, 0);

							String image = "images/StarCheckBox.jpg";
							ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, image);
						} break;
				}
			}
		}

		/// <summary>
		/// When no default font is given, the base result is prefixed with the ZapfDingbats font at
		/// size 28, the font whose character codes the CA entry uses.
		/// </summary>
		internal override string BatchBuildCondition(PdfFont defaultFont, String fieldStyle, PdfColor textColor)
		{
			var apText = base.BatchBuildCondition(defaultFont, fieldStyle, textColor);

			if (defaultFont == null)
			{
				apText = "/ZapfDingbats 28.0 Tf " + apText;
			}

			return apText;
		}

		/// <summary>
		/// Holds -1 when the export value is not mapped through Opt. Otherwise it is the Opt index
		/// that forms the state key.
		/// </summary>
		private int optionIndex;
		/// <summary>
		/// Holds the Opt array taken from this widget or its parent. The ExportValue setter writes
		/// into this array directly, so the change lands in the document.
		/// </summary>
		private PdfCosArray option;
		protected String exportValue;
		
		//the date below are cache used for easy access, internal use only
		PdfAnnotationAppearance offApperance; /**off appearance */
        /// <summary>
        /// Together with offApperance and the checked normal appearance, these fields cache the AP
        /// streams, so each getter returns the object last set or loaded by ListRegistry.
        /// </summary>
        PdfAnnotationAppearance rolloverAppearance; /**on rollover appearance */
        PdfAnnotationAppearance offRolloverAppearance; /**off rollover appearance */
        PdfAnnotationAppearance downAppearance; /**on down appearance */
        PdfAnnotationAppearance offDownAppearance; /**off down appearance */
	}
}

/*
 * Represents a check box widget and keeps its state, export value, check style and appearance
 * streams in step with the widget's COS dictionary (UnregisterOutline). When an existing widget is
 * loaded, the constructor takes the export value from the first non-off key of the AP N
 * dictionary. If the field has an Opt array, that key is instead read as an index into it.
 * IncreasePage and UpdateStub give the on-state name and the current AS name. The Checked setter,
 * ExportValue and the six appearance properties write through to AS, V, AP and Opt. ToggleStream
 * redraws the normal on and off streams from the check style, text color and rectangle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a field widget for a check box field.
	/// </summary>
	public class PdfCheckWidget : PdfFieldWidget
	{

		/// <summary>
		/// Index into options that the on-state key refers to, or -1 when the export value itself
		/// names the on state; this choice decides how IncreasePage, Checked and ExportValue build
		/// and compare names.
		/// </summary>
		private int optionIndex;
		/// <summary>
		/// Opt array taken from the widget or its parent; it is set only by the existing-widget
		/// constructor and is used only while optionIndex is not -1.
		/// </summary>
		private PdfCosArray options;
		/// <summary>
		/// Export value without the leading slash; new widgets start with "Yes".
		/// </summary>
		protected string exportValue;
		private PdfAnnotationAppearance off_appearance;
		private PdfAnnotationAppearance on_rollover_appearance;
		private PdfAnnotationAppearance off_rollover_appearance;
		private PdfAnnotationAppearance down_appearance;
		private PdfAnnotationAppearance off_down_appearance;

		/// <summary>
		/// Creates new instance of PdfCheckWidget.
		/// </summary>
		public PdfCheckWidget()
		{
			exportValue = "Yes";
			this.optionIndex = -1;

		}

		/// <summary>
		/// Loads a widget already in the document; only the first AP N key that differs from
		/// off_key is examined, because each path through the loop ends in break.
		/// </summary>
		internal PdfCheckWidget(PdfCosDictionary cosDictionary, bool isExisting)
			: base(cosDictionary, isExisting)
		{

			exportValue = "Yes";
			this.optionIndex = -1;

			//retreive saved export value.
			PdfCosDictionary ap = this.UnregisterOutline[PdfNames.AP] as PdfCosDictionary;
			if (ap != null)
			{
				PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
				if (n != null)
				{
					IEnumerable<string> keys = n.Keys;
					foreach (string key in keys)
					{
						if (key != off_key)
						{
							// Drops the leading slash of the name key, so "/Yes" gives "Yes" and
							// "/2" gives "2".
							exportValue = key.Substring(1);

							// Opt is looked for on the widget first and then on its parent
							// dictionary, which is where a kid widget of a shared field would find
							// it.
							this.options = this.UnregisterOutline[PdfNames.Opt] as PdfCosArray;
							if (this.options == null)
							{
								PdfCosDictionary parent = this.UnregisterOutline[PdfNames.Parent] as PdfCosDictionary;
								if (parent != null)
								{
									this.options = parent[PdfNames.Opt] as PdfCosArray;
								}
							}

							// Without an Opt array, or when the key is not an integer or is past
							// the array's end, the stripped key stays as the export value and
							// optionIndex stays -1.
							if (this.options == null)
							{
								break;
							}

							int index = -1;
							if (!int.TryParse(exportValue, NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out index))
							{
								break;
							}
							if (index >= this.options.Length)
							{
								break;
							}

							// Example: key "/1" with Opt holding two strings gives index 1; the
							// export value becomes the second string, and the on-state name stays
							// "/1".
							exportValue = this.options.GetElementAsString(index);
							this.optionIndex = index;

							break;
						}
					}
				}
			}

		}

		/// <summary>
		/// Builds the on-state name: export "Yes" with optionIndex -1 gives "/Yes", and optionIndex
		/// 2 gives "/2" whatever the export string is.
		/// </summary>
		internal string IncreasePage
		{
			get
			{
				string selectionResult = String.Empty;
				if (this.optionIndex == -1)
				{
					selectionResult = "/" + this.ExportValue;
				}
				else
				{
					selectionResult = "/" + this.optionIndex.ToString();
				}
				return selectionResult;
			}
		}

		/// <summary>
		/// Reads AS through ClearEditor, with off_key as the second argument. The setter writes
		/// only when the name changes, and it updates V only when V already holds a non-empty
		/// value.
		/// </summary>
		internal string UpdateStub
		{
			get
			{
				return this.UnregisterOutline.ClearEditor(PdfNames.AS, off_key);
			}
			set
			{
				if (value != UpdateStub)
				{
					this.UnregisterOutline[PdfNames.AS] = new PdfCosName(value);

					if (this.UnregisterOutline.ClearEditor(PdfNames.V, "") != "")
					{
						this.UnregisterOutline[PdfNames.V] = new PdfCosName(value);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the style of check box.
		/// </summary>
		public PdfCheckStyle CheckStyle
		{
			get
			{
				// Maps the MK CA string to a style; a missing MK, a missing CA or any other string
				// gives Unknown.
				PdfCheckStyle checkStyle = PdfCheckStyle.Unknown;

				PdfCosDictionary mk = this.UnregisterOutline[PdfNames.MK] as PdfCosDictionary;
				if (mk != null)
				{
					string ca = mk.ClearEditor(PdfNames.CA, "");
					if (ca == "4")
					{
						checkStyle = PdfCheckStyle.Check;
					}
					else if (ca == "l")
					{
						checkStyle = PdfCheckStyle.Circle;
					}
					else if (ca == "8" || ca == "H" || ca == "a")
					{
						checkStyle = PdfCheckStyle.Cross;
					}
					else if (ca == "u")
					{
						checkStyle = PdfCheckStyle.Diamond;
					}
					else if (ca == "n")
					{
						checkStyle = PdfCheckStyle.Square;
					}
					else if (ca == "F")
					{
						checkStyle = PdfCheckStyle.Star;
					}
				}

				return checkStyle;
			}
			set
			{
				// A known style creates MK when needed and stores one CA string. Unknown clears CA
				// and, if MK is then empty, clears MK as well.
				if (value != PdfCheckStyle.Unknown)
				{
					PdfCosDictionary mk = this.UnregisterOutline[PdfNames.MK] as PdfCosDictionary;
					if (mk == null)
					{
						mk = new PdfCosDictionary();
						this.UnregisterOutline[PdfNames.MK] = mk;
					}

					string ca = "4";
					if (value == PdfCheckStyle.Check)
					{
						ca = "4";
					}
					else if (value == PdfCheckStyle.Circle)
					{
						ca = "l";
					}
					else if (value == PdfCheckStyle.Cross)
					{
						ca = "8";
					}
					else if (value == PdfCheckStyle.Diamond)
					{
						ca = "u";
					}
					else if (value == PdfCheckStyle.Square)
					{
						ca = "n";
					}
					else if (value == PdfCheckStyle.Star)
					{
						ca = "F";
					}

					mk[PdfNames.CA] = new PdfCosString(ca);
				}
				else
				{
					PdfCosDictionary mk = this.UnregisterOutline[PdfNames.MK] as PdfCosDictionary;
					if (mk != null)
					{
						mk[PdfNames.CA] = null;

						if (mk.Count == 0)
						{
							this.UnregisterOutline[PdfNames.MK] = null;
						}
					}
				}

				// Redraws the appearance on every set, including Unknown, so the stored streams
				// follow the new CA.
				ToggleStream(true);
			}
		}

		/// <summary>
		/// Gets or sets the export value of the check box.
		/// </summary>
		public string ExportValue
		{
			get
			{
				return this.exportValue;
			}
			set
			{
				// This checks the incoming value.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentException("Export value can't be null or empty string.");
				}

				if (this.optionIndex == -1)
				{
					// The old name must be built before exportValue is overwritten. In each of N,
					// D and R, the stream stored under it is then put under the new name after
					// UpdatePane is called with the old one.
					string oldName = "/" + exportValue;
					this.exportValue = value;
					PdfCosDictionary ap = this.UnregisterOutline[PdfNames.AP] as PdfCosDictionary;
					if (ap != null)
					{
						PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
						PdfCosObject nStream;
						if (n != null)
						{
							nStream = n[oldName];
							n.UpdatePane(oldName);
							n["/" + this.exportValue] = nStream;
						}
						PdfCosDictionary d = ap[PdfNames.D] as PdfCosDictionary;
						PdfCosObject dStream;
						if (d != null)
						{
							dStream = d[oldName];
							d.UpdatePane(oldName);
							d["/" + this.exportValue] = dStream;
						}
						PdfCosDictionary r = ap[PdfNames.R] as PdfCosDictionary;
						if (r != null)
						{
							PdfCosObject rStream = r[oldName];
							r.UpdatePane(oldName);
							r["/" + this.exportValue] = rStream;
						}
					}
				}
				else
				{
					// In index mode the appearance keys stay "/index", so only the Opt entry
					// changes; options is set whenever optionIndex is not -1.
					this.exportValue = value;
					this.options[this.optionIndex] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets value indicating if the check box appears as checked.
		/// </summary>
		public bool Checked
		{
			get
			{
				// Compares the current AS name with the on-state name built by the same rule as
				// IncreasePage.
				if (this.optionIndex == -1)
				{
					return this.UpdateStub == "/" + this.ExportValue;
				}
				else
				{
					return this.UpdateStub == "/" + this.optionIndex.ToString();
				}
			}
			set
			{
				// When the dictionary has no FT value, the field type and value are taken to live
				// on the Parent dictionary, and V is written there.
				PdfCosDictionary field = this.Field.IncreaseSelection;
				if (field.ClearEditor(PdfNames.FT, "") == "")
				{
					field = field[PdfNames.Parent] as PdfCosDictionary;
				}

				if (value == true)
				{
					// V is first reset to Off, then every widget whose export value matches this
					// one is switched on and V takes its AS name. Widgets with other export values
					// are set to off_key, so one value is on across the field.
					field[PdfNames.V] = PdfNames.Off;

					for (int i = 0; i < this.Field.Widgets.Count; i++)
					{
						PdfCheckWidget field_widget = this.Field.Widgets[i] as PdfCheckWidget;
						if (field_widget.ExportValue == this.ExportValue)
						{
							field_widget.UpdateStub = PaneAttribute.GenerateToolbar(field_widget.IncreasePage);
							field[PdfNames.V] = new PdfCosName(field_widget.UpdateStub);
						}
						else
						{
							field_widget.UpdateStub = off_key;
						}
					}

				}
				else
				{
					// Unchecking touches only widgets with this export value. V is reset to Off
					// only when it currently equals that widget's AS name, so a value selected
					// through another widget is kept.
					for (int i = 0; i < this.Field.Widgets.Count; i++)
					{
						PdfCheckWidget field_widget = this.Field.Widgets[i] as PdfCheckWidget;
						if (field_widget.ExportValue == this.ExportValue)
						{
							if (field.ClearEditor(PdfNames.V, "") == field_widget.UpdateStub)
							{
								field[PdfNames.V] = PdfNames.Off;
							}

							field_widget.UpdateStub = off_key;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the graphic content stream of normal states appearance of checked state.
		/// </summary>
		public PdfAnnotationAppearance CheckedStateNormalAppearance
		{
			get
			{
				return this.appearance;
			}
			set
			{
				// Each appearance setter stores the object and then writes its stream into AP
				// under its appearance key and state: the checked forms use IncreasePage, the
				// unchecked forms use off_key. A null value clears that entry through
				// SetAppearanceCore.
				if (this.appearance != value)
				{
					this.appearance = value;
					SetAppearanceCore(normal_key, this.IncreasePage, this.appearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets the graphic content stream of normal states appearance of unchecked state.
		/// </summary>
		public PdfAnnotationAppearance UncheckedStateNormalAppearance
		{
			get
			{
				return this.off_appearance;
			}
			set
			{
				if (this.off_appearance != value)
				{
					this.off_appearance = value;
					SetAppearanceCore(normal_key, off_key, this.off_appearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets the graphic content stream of rollover states appearance of checked state.
		/// </summary>
		public PdfAnnotationAppearance CheckedStateRolloverAppearance
		{
			get
			{
				return this.on_rollover_appearance;
			}
			set
			{
				if (this.on_rollover_appearance != value)
				{
					this.on_rollover_appearance = value;
					SetAppearanceCore(rollover_key, this.IncreasePage, this.on_rollover_appearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets the graphic content stream of rollover states appearance of unchecked state.
		/// </summary>
		public PdfAnnotationAppearance UncheckedStateRolloverAppearance
		{
			get
			{
				return this.off_rollover_appearance;
			}
			set
			{
				if (this.off_rollover_appearance != value)
				{
					this.off_rollover_appearance = value;
					SetAppearanceCore(rollover_key, off_key, this.off_rollover_appearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets the graphic content stream of down states appearance of checked state.
		/// </summary>
		public PdfAnnotationAppearance CheckedStateDownAppearance
		{
			get
			{
				return this.down_appearance;
			}
			set
			{
				if (this.down_appearance != value)
				{
					this.down_appearance = value;
					SetAppearanceCore(down_key, this.IncreasePage, this.down_appearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets the graphic content stream of down states appearance of unchecked state.
		/// </summary>
		public PdfAnnotationAppearance UncheckedStateDownAppearance
		{
			get
			{
				return this.off_down_appearance;
			}
			set
			{
				if (this.off_down_appearance != value)
				{
					this.off_down_appearance = value;
					SetAppearanceCore(down_key, off_key, this.off_down_appearance);
				}
			}
		}

		/// <summary>
		/// With content, creates AP and the sub-dictionary for the appearance key as needed and
		/// stores the content stream under the state name. With null, calls UpdatePane for the
		/// state name, and for the appearance key too once its sub-dictionary has no entries left.
		/// </summary>
		private void SetAppearanceCore(string appearance, string state, PdfAnnotationAppearance content)
		{
			if (content != null)
			{
				PdfCosDictionary dic = this.UnregisterOutline[PdfNames.AP] as PdfCosDictionary;
				if (dic == null)
				{
					dic = new PdfCosDictionary();
					this.UnregisterOutline[PdfNames.AP] = dic;
				}
				PdfCosDictionary target = dic[appearance] as PdfCosDictionary;
				if (target == null)
				{
					target = new PdfCosDictionary();
					dic[appearance] = target;
				}
				target[state] = content.ContentStreamContainer;
			}
			else
			{
				PdfCosDictionary dic = this.UnregisterOutline[PdfNames.AP] as PdfCosDictionary;
				if (dic != null)
				{
					PdfCosDictionary target = dic[appearance] as PdfCosDictionary;
					if (target != null)
					{
						target.UpdatePane(state);
						if (target.Count == 0)
						{
							dic.UpdatePane(appearance);
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the six appearance objects from streams already stored in AP N, R and D;
		/// entries that are not streams are skipped. Each non-off key overwrites the same checked
		/// field, so with several on keys the last one read wins.
		/// </summary>
		internal override void ToggleOptions()
		{
			PdfCosDictionary ap = this.UnregisterOutline[PdfNames.AP] as PdfCosDictionary;
			if (ap != null)
			{
				PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
				if (n != null)
				{
					IEnumerable<string> nKeys = n.Keys;
					foreach (string nKey in nKeys)
					{
						if (nKey == off_key)
						{
							PdfCosStream stream = n[nKey] as PdfCosStream;
							if (stream != null)
							{
								this.off_appearance = new PdfAnnotationAppearance(stream);
								this.off_appearance.ContentStreamContainer.QuoteDeployment = false;
							}
						}
						else
						{
							PdfCosStream stream = n[nKey] as PdfCosStream;
							if (stream != null)
							{
								this.appearance = new PdfAnnotationAppearance(stream);
								this.appearance.ContentStreamContainer.QuoteDeployment = false;
							}
						}
					}
				}

				PdfCosDictionary r = ap[PdfNames.R] as PdfCosDictionary;
				if (r != null)
				{
					IEnumerable<string> rKeys = r.Keys;
					foreach (string rKey in rKeys)
					{
						if (rKey == off_key)
						{
							PdfCosStream stream = r[rKey] as PdfCosStream;
							if (stream != null)
							{
								this.off_rollover_appearance = new PdfAnnotationAppearance(stream);
								this.off_rollover_appearance.ContentStreamContainer.QuoteDeployment = false;
							}
						}
						else
						{
							PdfCosStream stream = r[rKey] as PdfCosStream;
							if (stream != null)
							{
								this.on_rollover_appearance = new PdfAnnotationAppearance(stream);
								this.on_rollover_appearance.ContentStreamContainer.QuoteDeployment = false;
							}
						}
					}
				}

				PdfCosDictionary d = ap[PdfNames.D] as PdfCosDictionary;
				if (d != null)
				{
					IEnumerable<string> dKeys = d.Keys;
					foreach (string dKey in dKeys)
					{
						if (dKey == off_key)
						{
							PdfCosStream stream = d[dKey] as PdfCosStream;
							if (stream != null)
							{
								this.off_down_appearance = new PdfAnnotationAppearance(stream);
								this.off_down_appearance.ContentStreamContainer.QuoteDeployment = false;
							}
						}
						else
						{
							PdfCosStream stream = d[dKey] as PdfCosStream;
							if (stream != null)
							{
								this.down_appearance = new PdfAnnotationAppearance(stream);
								this.down_appearance.ContentStreamContainer.QuoteDeployment = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Recreates the stream for field widget.
		/// </summary>
		internal override void ToggleStream(bool regenerateStream)
		{
			// Does nothing when the OrderDockingPane property of the rectangle is true; the
			// existing streams and hasStandardAppearance then stay as they were.
			if (DeleteToolbox.OrderDockingPane)
			{
				return;
			}

			PdfStandardRectangle rect = this.DeleteToolbox;

			int Rotate = this.Rotation;
			double width = rect.Width;
			double height = rect.Height;
			// Swaps the sizes for quarter turns, so a 100 by 20 rectangle rotated 90 gives a 20 by
			// 100 appearance.
			if (Rotate == 90 || Rotate == 270 || Rotate == -90 || Rotate == -270)
			{

				double tmp = width;
				width = height;
				height = tmp;
			}

			// Assigning through the property writes the new stream into AP N under the on name
			// before it is drawn. The matrix from UnregisterFunction is shared by both streams,
			// and only the normal appearances are rebuilt here.
			this.CheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
			this.CheckedStateNormalAppearance.Graphics.OrderDockingPane();
			PdfCosArray matrix = UnregisterFunction();
			this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			this.UpdateContentAppearanceStream(this.appearance, normal_key, true);

			this.UncheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
			this.UncheckedStateNormalAppearance.Graphics.OrderDockingPane();
			this.off_appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			this.UpdateContentAppearanceStream(this.off_appearance, normal_key, false);

			hasStandardAppearance = true;
		}

		/// <summary>
		/// Draws the border, then the background, and draws the mark only for the on stream. The
		/// background offsets it returns position the mark, and CompressAndClose must come last.
		/// </summary>
		private void UpdateContentAppearanceStream(PdfAnnotationAppearance appearance, string state, bool isOn)
		{
			this.ListCondition(appearance); //apply border

			//apply background rectangle
			double[] result = this.UpdatePane(appearance, state == down_key);

			if (isOn)
			{
				this.DrawCheck(appearance, result);
			}
			appearance.Graphics.CompressAndClose();
		}

		//draw check mark
		private void DrawCheck(PdfAnnotationAppearance appearance, double[] normalizedBackground)
		{
			// Insets the mark two units inside the background offsets. For a 20 by 20 appearance
			// with offsets of 1 on each side the arguments are 3, 3, 17 and 17.
			PdfStandardRectangle asRect = new PdfStandardRectangle(
				normalizedBackground[0] + 2,
				normalizedBackground[1] + 2,
				appearance.Width - normalizedBackground[2] - 2,
				appearance.Height - normalizedBackground[3] - 2);

			PdfColor TxtColor = this.TextColor;

			// With no text color nothing is drawn, leaving only the border and background of the
			// on stream.
			if (TxtColor != null)
			{
				// ConnectMemory writes the color components into doubleBuffer; its returned count
				// is passed to both pairs of color calls that follow.
				int colorUsed = TxtColor.ConnectMemory(doubleBuffer, 0);

				PluginFactory.AttachStream(appearance.Graphics.SelectDisk.InternalStream, TxtColor.ColorSpace.EditDatabase);
				PluginFactory.AttachSolution(appearance.Graphics.SelectDisk.InternalStream, TxtColor.ColorSpace, doubleBuffer, 0, colorUsed);

				PluginFactory.SortSolution(appearance.Graphics.SelectDisk.InternalStream, TxtColor.ColorSpace.EditDatabase);
				PluginFactory.SortControl(appearance.Graphics.SelectDisk.InternalStream, TxtColor.ColorSpace, doubleBuffer, 0, colorUsed);

				PdfCheckStyle cs = this.CheckStyle;
				switch(cs)
				{
					case PdfCheckStyle.Check: // HACK: for "4" symbol
						PluginFactory.DisposeSymbol(appearance.Graphics.SelectDisk.InternalStream, 1, 0, 0, 1, asRect.LLX, asRect.URY);
						// The divisors size the fixed path to the inner rectangle; a 14 unit wide
						// rectangle gives 14 / 11.83, about 1.18, for the horizontal factor.
						PluginFactory.DisposeSymbol(appearance.Graphics.SelectDisk.InternalStream, asRect.Width / 11.83, 0, 0, asRect.Height / 11.426, 0, 0);
						PluginFactory.DisposeSymbol(appearance.Graphics.SelectDisk.InternalStream, 1, 0, 0, 1, -1.3007813, 1.4000387);
						PluginFactory.DisposeSymbol(appearance.Graphics.SelectDisk.InternalStream, 1, 0, 0, -1, 0, 0);
						{
							string check_path_data = "m12.731994,0.5 l4.2855,8.785688 l2.921031,3.725156 l-1.541469,2.645252 l-4.663906,-8.662813 l-0.095781,0 l-9.764438,11.365 l-3.296094,-0.997406 l1.465812,-2.02575 l10.02025,-10.865781 l1.49925,-0.69975 l2.285656,0 l0,0z";
							DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, check_path_data);
						}
						break;
					// Circle, Diamond and Square build a shape with its own call and finish it
					// with DisconnectPartition; Cross draws two diagonal segments after
					// OrderEditor and ends with EnableTemplate.
					case PdfCheckStyle.Circle:
						PluginFactory.QuoteDeployment(appearance.Graphics.SelectDisk.InternalStream, asRect.LLX, asRect.LLY, asRect.Width, asRect.Height, 0);
						PluginFactory.DisconnectPartition(appearance.Graphics.SelectDisk.InternalStream);
						break;
					case PdfCheckStyle.Cross:
						PluginFactory.OrderEditor(appearance.Graphics.SelectDisk.InternalStream, 1);
						PluginFactory.SelectToolbar(appearance.Graphics.SelectDisk.InternalStream, asRect.LLX, asRect.LLY, asRect.URX, asRect.URY);
						PluginFactory.SelectToolbar(appearance.Graphics.SelectDisk.InternalStream, asRect.LLX, asRect.URY, asRect.URX, asRect.LLY);
						PluginFactory.EnableTemplate(appearance.Graphics.SelectDisk.InternalStream);
						break;
					case PdfCheckStyle.Diamond:
						PluginFactory.InsertComponent(appearance.Graphics.SelectDisk.InternalStream, asRect.LLX, asRect.LLY + (asRect.Height / 2));
						PluginFactory.AllocateAssistant(appearance.Graphics.SelectDisk.InternalStream, asRect.LLX + (asRect.Width / 2), asRect.URY);
						PluginFactory.AllocateAssistant(appearance.Graphics.SelectDisk.InternalStream, asRect.URX, asRect.LLY + (asRect.Height / 2));
						PluginFactory.AllocateAssistant(appearance.Graphics.SelectDisk.InternalStream, asRect.LLX + (asRect.Width / 2), asRect.LLY);
						PluginFactory.DisconnectPartition(appearance.Graphics.SelectDisk.InternalStream);
						break;
					case PdfCheckStyle.Square:
						PluginFactory.SortBookmark(appearance.Graphics.SelectDisk.InternalStream, asRect.LLX, asRect.LLY, asRect.Width, asRect.Height, 0);
						PluginFactory.DisconnectPartition(appearance.Graphics.SelectDisk.InternalStream);
						break;
					case PdfCheckStyle.Star: // HACK: for "F" symbol
						PluginFactory.DisposeSymbol(appearance.Graphics.SelectDisk.InternalStream, 1, 0, 0, 1, asRect.LLX, asRect.URY);
						// Same placement steps as Check, with divisors and offsets for the star
						// path instead.
						PluginFactory.DisposeSymbol(appearance.Graphics.SelectDisk.InternalStream, asRect.Width / 11.90, 0, 0, asRect.Height / 11.324, 0, 0);
						PluginFactory.DisposeSymbol(appearance.Graphics.SelectDisk.InternalStream, 1, 0, 0, 1, -1.7688802, 3.052578);
						PluginFactory.DisposeSymbol(appearance.Graphics.SelectDisk.InternalStream, 1, 0, 0, -1, 0, 0);
						{
							string path_data = "m9.484,0l1.174,3.589l3.865,0.389l-3.104,2.403l0.959,3.616l-2.935,-2.108l-2.934,2.108l0.98,-3.602l-3.132,-2.389l3.833,-0.409l1.244,-3.588l0,0z";
							DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, path_data);
						}
						break;
					// Unknown style draws no mark, so the on stream then differs from the off
					// stream only in what the earlier steps drew.
					default:
						return;
				}
			}
		}

		/// <summary>
		/// When no font is given, prefixes the base command with a Tf operator selecting the /ZaDb
		/// resource at size 12.
		/// </summary>
		internal override string SplitCommand(PdfFont font, string fname, PdfColor color)
		{
			string result = base.SplitCommand(font, fname, color);
			if (font == null)
			{
				result =  @"/ZaDb 12 Tf " + result;
			}

			return result;
		}

	}
}

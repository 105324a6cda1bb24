namespace MivaFen.Forms
{
#region Using

using System;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.Xamarin.iOS;



#endregion

	///<summary>Represents check PDF form field widget.</summary>
	public class PdfCheckWidget : PdfFieldWidget
	{
		#region Private Members

		/// <summary>
		/// -1 means the on state is named "/" plus the export value; any other value is the
		/// position in m_oItems, and the on state is then named "/" plus that number.
		/// </summary>
		private int m_iStateIndex;

        /// <summary>
        /// Opt array taken from the widget dictionary or, failing that, from its Parent; it is only
        /// read or written when m_iStateIndex is not -1.
        /// </summary>
        private PdfCosArray m_oItems;

        /// <summary>
        /// Value this widget stands for when on; starts as PdfStrings.On and is replaced by the
        /// loaded state name or by the matching Opt entry.
        /// </summary>
        protected string exportValue;

        /// <summary>
        /// Cached appearances for the Off state and for the checked rollover and down states; the
        /// checked normal appearance lives in the inherited appearance field. NavigateOptions fills
        /// them from AP, and the property setters below write them back into AP.
        /// </summary>
        private PdfAnnotationAppearance m_OffNormalAppearance;

        private PdfAnnotationAppearance m_ValueRolloverAppearance;

        private PdfAnnotationAppearance m_OffRolloverAppearance;

        private PdfAnnotationAppearance m_ValueDownAppearance;

        private PdfAnnotationAppearance m_OffDownAppearance;


		#endregion

		#region Other

		///<summary>
		///Initializes new instance of PdfCheckWidget class.
		///</summary>
		public PdfCheckWidget() : base()
		{
			// A new widget starts unindexed, so State and Checked work from the export value
			// alone.
			exportValue = PdfStrings.On;
			m_iStateIndex = -1;
		}

		///<summary>
		///Initializes PdfCheckWidget based on already existing PdfCosDictionary.
		///</summary>
		///<param name="dictionary">PDF base of PdfCheckWidget.</param>
		///<param name="isCreated">Indicates whether dictionary was created from within MivaFen.</param>
		internal PdfCheckWidget(PdfCosDictionary dictionary, bool isCreated) : base(dictionary, isCreated)
		{
			// Defaults are set before reading AP so a widget with no AP, no N dictionary or only
			// an Off key keeps the On export value and no index.
			exportValue = PdfStrings.On;
			m_iStateIndex = -1;

			PdfCosDictionary oValue = OrderMenu[PdfNames.AP] as PdfCosDictionary;

			if (oValue != null)
			{
				PdfCosDictionary oStateValue = oValue[PdfNames.N] as PdfCosDictionary;

				if (oStateValue != null)
				{
					// Only the first key that is not Off is used; every path inside the if ends in
					// break, so later on-state keys are ignored.
					foreach (string state in oStateValue.Keys)
					{
						if (state != PdfStrings.Off)
						{
							// Substring(1) drops the first character of the key, so a key "/Yes"
							// gives the export value "Yes".
							exportValue = state.Substring(1);

							// The widget's own Opt wins over the Parent's; if neither exists the
							// plain name from the key stays as the export value.
							m_oItems = OrderMenu[PdfNames.Opt] as PdfCosArray;

							if(m_oItems == null)
							{
								PdfCosDictionary parent = OrderMenu[PdfNames.Parent] as PdfCosDictionary;

								if(parent != null)
								{
									m_oItems = parent[PdfNames.Opt] as PdfCosArray;
								}
							}

							if(m_oItems == null)
							{
								break;
							}

							int index = -1;
                            // A non-numeric name such as "Yes" stops here and keeps the name
                            // itself as the export value, with no index.
                            if (!int.TryParse(exportValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
							{
								break;
							}

							// An index past the end of Opt leaves the numeric text as the export
							// value and m_iStateIndex at -1.
							if(index >= m_oItems.Length)
							{
								break;
							}

							// Example: key "/1" with Opt ("Agree", "Decline") gives index 1, so
							// the export value becomes "Decline" and State later reads "/1".
							exportValue = m_oItems.GetElementAsString(index);
							m_iStateIndex = index;

							break;
						}
					}
				}
			}	
			
		}

		#endregion
            
		#region Internal Methods

		/// <summary>
		/// Name of this widget's on state, used as the AS value and as the key of the checked
		/// streams in AP. Example: export value "Yes" gives "/Yes"; index 1 gives "/1".
		/// </summary>
		internal string State
		{
			get
			{
				string strState = "";

				if(m_iStateIndex == -1)
				{
					strState = "/" + this.ExportValue;				
				}
				else
				{
					strState = "/" + this.m_iStateIndex.ToString();								
				}
				
				return strState;
			}
		}


		/// <summary>
		/// Current appearance state of this widget, read from AS with Off passed as the fallback
		/// argument to ReplaceContext.
		/// </summary>
		internal string CheckedState
		{
			get
			{
                return OrderMenu.ReplaceContext(PdfNames.AS, PdfStrings.Off);
			}

			set
			{

				// Writing only on a change avoids rewriting AS and V when the state is set to what
				// it already reads.
				if(value != CheckedState)
				{
					OrderMenu[PdfNames.AS] = new PdfCosName(value);
					// V is rewritten only when it already reads as non-empty, so this setter does
					// not add a V entry to a dictionary that lacks one.
					if(OrderMenu.ReplaceContext(PdfNames.V, "") != "")
					{
						OrderMenu[PdfNames.V] = new PdfCosName(value);
					}
				}
			}
		}

        ///<summary>
		///Gets or sets the Style of the check.
		///</summary>
		public PdfCheckStyle CheckStyle
        {
            // Reads the style back from the MK caption on each call; a missing MK dictionary or an
            // unlisted character gives Unknown.
            get
            {
                PdfCheckStyle style = PdfCheckStyle.Unknown;

                PdfCosDictionary other = OrderMenu[PdfNames.MK] as PdfCosDictionary;

                if (other != null)
                {
                    string characterValue = other.ReplaceContext(PdfNames.CA, string.Empty);

                    // The style is read back from the MK caption character. The checks run in
                    // order, and "H" yields Star.
                    if (characterValue == "4")
                    {
                        style = PdfCheckStyle.Check;
                    }
                    else if (characterValue == "L")
                    {
                        style = PdfCheckStyle.Circle;
                    }
                    else if (characterValue == "8" || characterValue == "F")
                    {
                        style = PdfCheckStyle.Cross;
                    }
                    else if (characterValue == "ÿ€€")
                    {
                        style = PdfCheckStyle.Diamond;
                    }
                    else if (characterValue == "n")
                    {
                        style = PdfCheckStyle.Square;
                    }
                    else if (characterValue == "H")
                    {
                        style = PdfCheckStyle.Star;
                    }
                }

                return style;
            }
            set
            {
                // Any style other than Unknown creates MK on demand and stores its caption
                // character; a value not matched below keeps the "4" default.
                if (value != PdfCheckStyle.Unknown)
                {
                    PdfCosDictionary other = OrderMenu[PdfNames.MK] as PdfCosDictionary;

                    if (other == null)
                    {
                        other = new PdfCosDictionary();
                        OrderMenu[PdfNames.MK] = other;
                    }

                    string characterValue = "4";

                    if (value == PdfCheckStyle.Check)
                    {
                        characterValue = "4";
                    }
                    else if (value == PdfCheckStyle.Circle)
                    {
                        characterValue = "L";
                    }
                    else if (value == PdfCheckStyle.Cross)
                    {
                        characterValue = "8";
                    }
                    else if (value == PdfCheckStyle.Diamond)
                    {
                        characterValue = "ÿ€€";
                    }
                    else if (value == PdfCheckStyle.Square)
                    {
                        characterValue = "n";
                    }
                    else if (value == PdfCheckStyle.Star)
                    {
                        characterValue = "H";
                    }

                    other[PdfNames.CA] = new PdfCosString(characterValue);
                }
                else
                {
                    // Unknown removes the caption and drops MK entirely once it holds nothing
                    // else, leaving other MK entries intact.
                    PdfCosDictionary other = OrderMenu[PdfNames.MK] as PdfCosDictionary;

                    if (other != null)
                    {
                        other[PdfNames.CA] = null;

                        if (other.Count == 0)
                        {
                            OrderMenu[PdfNames.MK] = null;
                        }
                    }
                }

                // Both branches end by rebuilding the appearance streams, so the drawn mark
                // follows the new style at once.
                this.UpdateAssistant(true);
            }
        }

        ///<summary>
        /// Gets or Sets the ExportValue of the PdfCheckWidget
        ///</summary>
        public string ExportValue
        {
            get
            {
                return exportValue;
            }
            set
            {
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentException("Na(string is empty or null"); 
                }

                // In the unindexed case the export value is also the state name, so the AP keys
                // and the checked state must be renamed with it.
                if (m_iStateIndex == -1)
                {
                    string oldValue = "/" + exportValue;
                    // The checked state is captured before exportValue changes, because after that
                    // Checked would compare against the new name.
                    bool wasChecked = CheckedState == oldValue;

                    exportValue = value;

                    PdfCosDictionary oValue = OrderMenu[PdfNames.AP] as PdfCosDictionary;

                    if (oValue != null)
                    {
                        PdfCosDictionary oState = oValue[PdfNames.N] as PdfCosDictionary;

                        if (oState != null)
                        {
                            // Example: renaming "Yes" to "Agree" reads the stream under "/Yes",
                            // calls RegisterLine on "/Yes" and stores the same stream under
                            // "/Agree"; the same move is repeated for the D and R dictionaries.
                            PdfCosObject val = oState[oldValue];
                            oState.RegisterLine(oldValue);
                            oState["/" + exportValue] = val;
                        }

                        oState = oValue[PdfNames.D] as PdfCosDictionary;

                        if (oState != null)
                        {
                            PdfCosObject val = oState[oldValue];
                            oState.RegisterLine(oldValue);
                            oState["/" + exportValue] = val;
                        }

                        oState = oValue[PdfNames.R] as PdfCosDictionary;

                        if (oState != null)
                        {
                            PdfCosObject val = oState[oldValue];
                            oState.RegisterLine(oldValue);
                            oState["/" + exportValue] = val;
                        }
                    }

                    // Setting Checked again writes the new state name into AS and V of the
                    // matching widgets, since the old name no longer has an appearance.
                    if (wasChecked)
                    {
                        Checked = true;
                    }
                }
                else
                {
                    // With an index the state name stays numeric, so only the Opt entry changes
                    // and the AP keys keep their names.
                    exportValue = value;
                    m_oItems[m_iStateIndex] = new PdfCosString(value);
                }
            }
        }

        ///<summary>
        ///Gets or sets Checked.
        ///</summary>
        public bool Checked
        {
            get
            {
                // Compares AS with the same name State builds, so the result follows whichever
                // naming scheme the widget uses.
                if(m_iStateIndex == -1)
                {
                    return CheckedState == ("/" + this.ExportValue);
                }
                else
                {
                    return this.CheckedState == ("/" + this.m_iStateIndex.ToString());
                }
            }
            set
            {
                // Kids on the field dictionary mean it is the field itself; otherwise the parent
                // dictionary, when present, holds the shared V entry.
                PdfCosDictionary field = this.Field.OrderForm;
                if(field.ReplaceContext(PdfNames.Kids, "") == "")
                {
                    field = field[PdfNames.Parent] as PdfCosDictionary ?? field;
                }

                if(value == true)
                {
                    // V is reset to Off first, so if no widget matched, the field would be left
                    // with no on value.
                    field[PdfNames.V] = PdfNames.Off;

                    // Every widget sharing this export value is switched on together and every
                    // other widget is switched off, giving the field one active value.
                    for(int i=0; i<this.Field.Widgets.Count; i++)
                    {
                        PdfCheckWidget widget = this.Field.Widgets[i] as PdfCheckWidget;

                        if(widget.ExportValue == this.ExportValue)
                        {
                            widget.CheckedState = ImageSettings.BuildPage(widget.State); 
                            // V is written from the widget's state just set, so it holds the same
                            // name as that widget's AS.
                            field[PdfNames.V] = new PdfCosName(widget.CheckedState);
                        }
                        else
                        {
                            widget.CheckedState = PdfStrings.Off;
                        }

                    }
                }
                else
                {
                    // Unchecking touches only widgets with this export value; widgets that are on
                    // for another value stay as they are.
                    for(int i=0; i<this.Field.Widgets.Count; i++)
                    {
                        PdfCheckWidget widget = this.Field.Widgets[i] as PdfCheckWidget;

                        if(widget.ExportValue == this.ExportValue)
                        {
                            // V is cleared only if it names this widget's on state, so an
                            // unchecked widget does not wipe a value set by another export value.
                            if(field.ReplaceContext(PdfNames.V, "") == widget.CheckedState)
                            {
                                field[PdfNames.V] = PdfNames.Off;
                            }

                            widget.CheckedState = PdfStrings.Off; 
                        }
                    }
                }
            }
        }

        ///<summary>
        ///Gets or sets PdfAnnotationAppearance that is used when button is checked and mouse is not pressed or hovering the button.
        ///</summary>
        public PdfAnnotationAppearance CheckedStateNormalAppearance
        {
            get
            {
                return appearance;
            }

            set
            {
                // Each appearance setter acts only on a change and stores the stream in AP through
                // SetStateAppearance; checked ones use the key from State at the time of the call,
                // unchecked ones use Off. Assigning null removes that key.
                if(appearance != value)
                {
                    appearance = value;

                    // The checked normal appearance shares the inherited appearance field, which
                    // NavigateOptions and UpdateAssistant also assign.
                    SetStateAppearance(PdfNames.N, this.State, appearance);
                }
            }
        }

        ///<summary>
        ///Gets or sets PdfAnnotationAppearance that is used when button is unchecked and mouse is not pressed or hovering the button.
        ///</summary>
        public PdfAnnotationAppearance UncheckedStateNormalAppearance
        {
            get
            {
                return m_OffNormalAppearance;
            }

            set
            {
                if(m_OffNormalAppearance != value)
                {
                    m_OffNormalAppearance = value;

                    SetStateAppearance(PdfNames.N, PdfStrings.Off, m_OffNormalAppearance);
                }
            }
        }


        ///<summary>
        ///Gets or sets PdfAnnotationAppearance that is used when button is checked and mouse is hovering the button.
        ///</summary>
        public PdfAnnotationAppearance CheckedStateRolloverAppearance
        {
            get
            {
                return m_ValueRolloverAppearance;
            }
            set
            {
                if(m_ValueRolloverAppearance != value)
                {
                    m_ValueRolloverAppearance = value;

                    SetStateAppearance(PdfNames.R, this.State, m_ValueRolloverAppearance);
                }
            }
        }


        ///<summary>
        ///Gets or sets PdfAnnotationAppearance that is used when button is unchecked and mouse is hovering the button.
        ///</summary>
        public PdfAnnotationAppearance UncheckedStateRolloverAppearance
        {
            get
            {
                return m_OffRolloverAppearance;
            }
            set
            {
                if(m_OffRolloverAppearance != value)
                {
                    m_OffRolloverAppearance = value;

                    SetStateAppearance(PdfNames.R, PdfStrings.Off, m_OffRolloverAppearance);
                }
            }
        }


        ///<summary>
        ///Gets or sets PdfAnnotationAppearance that is used when button is checked  and mouse  pressed the button.
        ///</summary>
        public PdfAnnotationAppearance CheckedStateDownAppearance
        {
            get
            {
                return m_ValueDownAppearance;
            }
            set
            {
                if(m_ValueDownAppearance != value)
                {
                    m_ValueDownAppearance = value;

                    SetStateAppearance(PdfNames.D, this.State, m_ValueDownAppearance);
                }
            }
        }


        ///<summary>
        ///Gets or sets PdfAnnotationAppearance that is used when button is unchecked and mouse pressed the button.
        ///</summary>
        public PdfAnnotationAppearance UncheckedStateDownAppearance
        {
            get
            {
                return m_OffDownAppearance;
            }
            set
            {
                if(m_OffDownAppearance != value)
                {
                    m_OffDownAppearance = value;

                    SetStateAppearance(PdfNames.D, PdfStrings.Off, m_OffDownAppearance);				
                }
            }
        }
        /// <summary>
        /// Writes or removes one state stream in AP under the given N, R or D key, creating the AP
        /// and sub-dictionaries on demand when writing.
        /// </summary>
        private void SetStateAppearance(string appearanceKey, string stateName, PdfAnnotationAppearance stateAppearance)
        {
            if (stateAppearance != null)
            {
                PdfCosDictionary appearances = OrderMenu[PdfNames.AP] as PdfCosDictionary;
                if (appearances == null)
                {
                    appearances = new PdfCosDictionary();
                    OrderMenu[PdfNames.AP] = appearances;
                }

                PdfCosDictionary states = appearances[appearanceKey] as PdfCosDictionary;
                if (states == null)
                {
                    states = new PdfCosDictionary();
                    appearances[appearanceKey] = states;
                }

                // The stream container of the appearance is stored, not a copy of its content, so
                // later drawing on that appearance reaches the same object.
                states[stateName] = stateAppearance.ContentStreamContainer;

            }
            else
            {
                // For a null appearance the state key is handed to RegisterLine, and the N, R or D
                // sub-dictionary is handed over too once it is empty; AP itself is left in place.
                PdfCosDictionary appearances = OrderMenu[PdfNames.AP] as PdfCosDictionary;
                if (appearances != null)
                {
                    PdfCosDictionary states = appearances[appearanceKey] as PdfCosDictionary;
                    if (states != null)
                    {
                        states.RegisterLine(stateName);

                        if (states.Count == 0)
                        {
                            appearances.RegisterLine(appearanceKey);
                        }
                    }
                }
            }
        }


		///<summary>
		///Internal
		///Loads the state appearances from the appearance dictionary.
		///</summary>
		internal override void NavigateOptions()
		{
			// Loads cached appearances from an existing AP without changing the dictionary; an
			// entry that is not a stream is skipped.
			PdfCosDictionary oValue = OrderMenu[PdfNames.AP] as PdfCosDictionary;

			if(oValue != null)
			{
				PdfCosDictionary oNormalStates = oValue[PdfNames.N] as PdfCosDictionary;

				if(oNormalStates != null)
				{
					// Off keys go to the unchecked fields and any other key to the checked ones;
					// if several non-Off keys exist, the last one enumerated is kept.
					foreach (string state in oNormalStates.Keys)
					{
						if (state == PdfStrings.Off)
						{
							PdfCosStream oObj = oNormalStates[state] as PdfCosStream;

							if (oObj != null)
							{
								m_OffNormalAppearance = new PdfAnnotationAppearance(oObj);
								// Every loaded container gets SplitCommand set to false; the same
								// is done for each of the six cached appearances.
								m_OffNormalAppearance.ContentStreamContainer.SplitCommand = false;
							}
						}
						else
						{	
							PdfCosStream oObj = oNormalStates[state] as PdfCosStream;

							if (oObj != null)
							{
								appearance = new PdfAnnotationAppearance(oObj);
								appearance.ContentStreamContainer.SplitCommand = false;
							}
						}
					}
				}

				PdfCosDictionary oRolloverStates = oValue[PdfNames.R] as PdfCosDictionary;

				if(oRolloverStates != null)
				{
					foreach (string state in oRolloverStates.Keys)
					{
						if (state == PdfStrings.Off)
						{
							PdfCosStream oObj = oRolloverStates[state] as PdfCosStream;

							if (oObj != null)
							{
								m_OffRolloverAppearance = new PdfAnnotationAppearance(oObj);
								m_OffRolloverAppearance.ContentStreamContainer.SplitCommand = false;
							}
						}
						else
						{
							PdfCosStream oObj = oRolloverStates[state] as PdfCosStream;

							if (oObj != null)
							{
								m_ValueRolloverAppearance = new PdfAnnotationAppearance(oObj);
								m_ValueRolloverAppearance.ContentStreamContainer.SplitCommand = false;
							}
						}
					}
				}

				PdfCosDictionary oDownStates = oValue[PdfNames.D] as PdfCosDictionary;

				if(oDownStates != null)
				{
					foreach (string state in oDownStates.Keys)
					{
						if (state == PdfStrings.Off)
						{
							PdfCosStream oObj = oDownStates[state] as PdfCosStream;

							if (oObj != null)
							{
								m_OffDownAppearance = new PdfAnnotationAppearance(oObj);
                                m_OffDownAppearance.ContentStreamContainer.SplitCommand = false;
							}
						}
						else
						{
							PdfCosStream oObj = oDownStates[state] as PdfCosStream;

							if (oObj != null)
							{
								m_ValueDownAppearance = new PdfAnnotationAppearance(oObj);
								m_ValueDownAppearance.ContentStreamContainer.SplitCommand = false;
							}
						}
					}
				}
			}
		}

	    // Update the appearance graphics
        internal override void UpdateAssistant(bool options)
        {
            // Nothing is regenerated when InsertOptions.ResolveServer is true, and
            // hasStandardAppearance is then left unchanged.
            if (InsertOptions.ResolveServer)
            {
                return;
            }

		    PdfStandardRectangle oVisibleRect = InsertOptions;
		
            // For a rotation of 90 or 270 degrees in either direction, width and height swap so
            // the stream is drawn in the unrotated frame. Example: a 20 by 10 rectangle at
            // rotation 90 gives a 10 by 20 appearance; 180 keeps 20 by 10.
            int rotation = this.Rotation;

            // determin width and height of the widget
            double width = oVisibleRect.Width;
            double height = oVisibleRect.Height;
            if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
            {
                double h = width;
                width = height;
                height = h;
            }

            // Assigning through the property also stores the new stream in AP N under State; only
            // the normal appearances are rebuilt here, while rollover and down streams stay as
            // they were.
            CheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
            CheckedStateNormalAppearance.Graphics.ResolveServer();
            // The same matrix array from TestForm goes into both the checked and unchecked
            // streams.
            PdfCosArray matrix = TestForm();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            DrawAppearance(appearance, PdfStrings.N, true);

            // The unchecked appearance is drawn with drawCheck false, so it gets the same
            // background and border but no mark.
            UncheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
            UncheckedStateNormalAppearance.Graphics.ResolveServer();
            m_OffNormalAppearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            DrawAppearance(m_OffNormalAppearance, PdfStrings.N, false);

			// Set only after both streams have been drawn.
			hasStandardAppearance = true;
        }


        ///<summary>
        ///Draws content onto appearance stream.
        ///</summary>
        ///<param name="formApp">PdfAnnotationAppearance.</param>
        ///<param name="appearanceKey">Appearance being drawn: normal, rollover or down.</param>
        ///<param name="drawCheck">true if the check mark is drawn.</param>
        private void DrawAppearance(PdfAnnotationAppearance formApp, string appearanceKey, bool drawCheck)
        {
            // Order matters: ResolveAssistant runs first, RegisterLine then returns the border
            // offsets used to inset the mark, and CompressAndClose comes last after all drawing.
            ResolveAssistant(formApp);

            // The second argument is true only when the down appearance is being drawn.
            double[] strokeData = RegisterLine(formApp, appearanceKey == PdfStrings.D);

            if (drawCheck)
            {
                DrawCheckMark(formApp, strokeData);
            }
            // Runs whether or not a mark was drawn, so the unchecked stream is finished the same
            // way.
            formApp.Graphics.CompressAndClose();
        }

        ///<summary>
        ///Draws check.
        ///</summary>
        ///<param name="formApp">Appearance to draw on.</param>
        ///<param name="vBorderData">Border offsets: left, bottom, right, top.</param>
        private void DrawCheckMark(PdfAnnotationAppearance formApp, double[] vBorderData)
        {
            // The four values are the left and bottom border offsets plus 2, then the width minus
            // the right offset minus 2 and the height minus the top offset minus 2. Example: a 20
            // by 20 appearance with offsets of 1 on each side gives 3, 3, 17, 17.
            PdfStandardRectangle oFitRectangle = new PdfStandardRectangle(vBorderData[0] + 2, vBorderData[1] + 2, 
                formApp.Width - vBorderData[2] - 2, formApp.Height - vBorderData[3] - 2);

            PdfColor fillColor = TextColor;

            // With no text color, no mark of any style is drawn and the appearance keeps only what
            // DrawAppearance drew before this call.
            if (fillColor != null)
            {
                // doubleBuffer receives the color components, and the returned count tells the
                // following calls how many of them to use.
                int componentCount = fillColor.ChangeResource(doubleBuffer, 0);
                FileManager.HideTextFile(formApp.Graphics.ReplaceFile.InternalStream, fillColor.ColorSpace.ConnectDeployment);
                FileManager.OpenPath(formApp.Graphics.ReplaceFile.InternalStream, fillColor.ColorSpace, doubleBuffer, 0, componentCount);
                FileManager.DisposeServer(formApp.Graphics.ReplaceFile.InternalStream, fillColor.ColorSpace.ConnectDeployment);
                FileManager.SortContext(formApp.Graphics.ReplaceFile.InternalStream, fillColor.ColorSpace, doubleBuffer, 0, componentCount);


                switch (CheckStyle)
                {
                    case PdfCheckStyle.Check:
                        string checkContext;

                        FileManager.FreeAddin(formApp.Graphics.ReplaceFile.InternalStream, 1, 0, 0, 1, oFitRectangle.LLX, oFitRectangle.URY);
                        FileManager.FreeAddin(formApp.Graphics.ReplaceFile.InternalStream, oFitRectangle.Width / 11.83, 0, 0, oFitRectangle.Height / 11.426, 0, 0);
                        FileManager.FreeAddin(formApp.Graphics.ReplaceFile.InternalStream, 1, 0, 0, 1, -1.3007813, 1.4000387);
                        FileManager.FreeAddin(formApp.Graphics.ReplaceFile.InternalStream, 1, 0, 0, -1, 0, 0);

                        // The literal is PDF content-stream text: a rectangle set as the clip with
                        // "re W n", then a path of Bézier curves built with "m" and "c" and filled
                        // with the even-odd rule by "f*".
                        checkContext = "6 w 12.680282 12.036934 279.15387 564.97437 re W n\n";
                        checkContext += "49 467 m\n";
                        checkContext += "41 396 53 380 71 323 c\n";
                        checkContext += "82 290 109 256 116 294 c\n";
                        checkContext += "140 357 239 382 274 493 c\n";
                        checkContext += "281 518 278 626 291 611 c\n";
                        checkContext += "301 598 306 586 317 568 c\n";
                        checkContext += "375 478 488 395 530 339 c\n";
                        checkContext += "554 306 625 234 700 153 c\n";
                        checkContext += "70 80 -55 -21 7 83 c\n";
                        checkContext += "-170 -20 -859 15 -219 119 c\nf*";

                        NodeEditor.NavigateProcess(formApp.Graphics.ReplaceFile.InternalStream, checkContext);
                        break;
                    // Circle and Square receive the fit rectangle's lower-left corner, width and
                    // height, each followed by a DetachActivator call.
                    case PdfCheckStyle.Circle:
                        FileManager.FindLine(formApp.Graphics.ReplaceFile.InternalStream, oFitRectangle.LLX, oFitRectangle.LLY, oFitRectangle.Width, oFitRectangle.Height, 0);
                        FileManager.DetachActivator(formApp.Graphics.ReplaceFile.InternalStream);
                        break;
                    case PdfCheckStyle.Cross:
                        FileManager.UpdateGroup(formApp.Graphics.ReplaceFile.InternalStream, 1);
                        // One call per diagonal: from lower-left to upper-right, then from
                        // upper-left to lower-right.
                        FileManager.ExtractDockingPane(formApp.Graphics.ReplaceFile.InternalStream, oFitRectangle.LLX, oFitRectangle.LLY, oFitRectangle.URX, oFitRectangle.URY);
                        FileManager.ExtractDockingPane(formApp.Graphics.ReplaceFile.InternalStream, oFitRectangle.LLX, oFitRectangle.URY, oFitRectangle.URX, oFitRectangle.LLY);
                        FileManager.ReplaceStub(formApp.Graphics.ReplaceFile.InternalStream);
                        break;
                    // The four points are the midpoints of the left, top, right and bottom edges.
                    // Example: for 3, 3, 17, 17 they are (3,10), (10,17), (17,10) and (10,3).
                    case PdfCheckStyle.Diamond:
                        FileManager.SelectVector(formApp.Graphics.ReplaceFile.InternalStream, oFitRectangle.LLX, oFitRectangle.LLY + oFitRectangle.Height / 2.0f);
                        FileManager.GenerateAspect(formApp.Graphics.ReplaceFile.InternalStream, oFitRectangle.LLX + oFitRectangle.Width / 2.0f, oFitRectangle.URY);
                        FileManager.GenerateAspect(formApp.Graphics.ReplaceFile.InternalStream, oFitRectangle.URX, oFitRectangle.LLY + oFitRectangle.Height / 2.0f);
                        FileManager.GenerateAspect(formApp.Graphics.ReplaceFile.InternalStream, oFitRectangle.LLX + oFitRectangle.Width / 2.0f, oFitRectangle.LLY);
                        FileManager.DetachActivator(formApp.Graphics.ReplaceFile.InternalStream);
                        break;
                    case PdfCheckStyle.Square:
                        FileManager.DeployEmulator(formApp.Graphics.ReplaceFile.InternalStream, oFitRectangle.LLX, oFitRectangle.LLY, oFitRectangle.Width, oFitRectangle.Height, 0);
                        FileManager.DetachActivator(formApp.Graphics.ReplaceFile.InternalStream);
                        break;
                    // Same scheme as Check, with its own scale, offset and path literal, again
                    // ending in an even-odd fill with "f*".
                    case PdfCheckStyle.Star:
                        FileManager.FreeAddin(formApp.Graphics.ReplaceFile.InternalStream, 1, 0, 0, 1, oFitRectangle.LLX, oFitRectangle.URY);
                        FileManager.FreeAddin(formApp.Graphics.ReplaceFile.InternalStream, oFitRectangle.Width / 11.9, 0, 0, oFitRectangle.Height / 11.324, 0, 0);
                        FileManager.FreeAddin(formApp.Graphics.ReplaceFile.InternalStream, 1, 0, 0, 1, -1.7688802, 3.052578);
                        FileManager.FreeAddin(formApp.Graphics.ReplaceFile.InternalStream, 1, 0, 0, -1, 0, 0);

                        string starContext = "6 w 12.200251 12.913077 293.61096 561.9168 re W n\n";
                        starContext += "313 458 m\n";
                        starContext += "303 318 480 25 299 145 c\n";
                        starContext += "288 20 36 158 148 526 c\n";
                        starContext += "145 526 278 108 164 31 c\n";
                        starContext += "0 152 416 218 359 541 c\n";
                        starContext += "354 553 -137 323 261 185 c\n";
                        starContext += "43 208 472 315 313 459 c\nf*";

                        NodeEditor.NavigateProcess(formApp.Graphics.ReplaceFile.InternalStream, starContext);

                        break;
                    default:
                        break;
                }
            }
        

        }
		

        /// <summary>
        /// When no font is given, the base text is prefixed with "BT" to begin a text object and a
        /// "Tm" text matrix of scale 12 with a flipped y axis placed at (3, 12).
        /// </summary>
        internal override string ListActivator(PdfFont font, string content, PdfColor color)
        {
            string stream = base.ListActivator(font, content, color);

            if (font == null)
            {
                stream = "BT\n12 0 0 -12 3 12 Tm\n" + stream;
            }

            return stream;
        }

		#endregion
    }
}

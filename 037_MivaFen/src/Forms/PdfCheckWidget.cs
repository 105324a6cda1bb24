using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Wpf;
using System.Globalization;

namespace MivaFen.Forms
{
  /// <summary>
  /// Defines check box widget of a form field.
  /// </summary>
  public class PdfCheckWidget : PdfFieldWidget
  {
    /// <summary>
    /// Index into m_optionsArray that the checked appearance key refers to, or -1 when the key is
    /// built from the export value itself. FindMenuItem, Checked and the ExportValue setter each
    /// branch on this value.
    /// </summary>
    int m_handleValue;
    /// <summary>
    /// Export value string reported by ExportValue; when m_handleValue is not -1 it is a copy of
    /// the Opt element at that index.
    /// </summary>
    protected string exportValue;
    /// <summary>
    /// Opt array from the widget or its parent, kept so the ExportValue setter can write a new
    /// value back at m_handleValue.
    /// </summary>
    PdfCosArray m_optionsArray = null;
    /// <summary>
    /// The Unchecked* and CheckedState* fields hold the appearances last set or loaded by AddQueue;
    /// the checked normal appearance uses the inherited appearance field instead.
    /// </summary>
    PdfAnnotationAppearance m_offNormalAppearance;
    PdfAnnotationAppearance m_onRolloverAppearance;
    PdfAnnotationAppearance m_offRolloverAppearance;
    PdfAnnotationAppearance m_onDownAppearance;
    PdfAnnotationAppearance m_offDownAppearance;

    /// <summary>
    /// Initializes new instance of the PdfCheckWidget.
    /// </summary>
    public PdfCheckWidget()
    {
      // Both constructors start from the same default export value and from no option index.
      exportValue = MemoryInfo.BatchBuildMethod(134952);
      m_handleValue = -1;      
    }

    // constructor to create the widget form the existing widget dictionary.
    internal PdfCheckWidget(PdfCosDictionary widgetDictionary, bool usingRootForm)
      : base(widgetDictionary, usingRootForm)
    {
      exportValue = MemoryInfo.BatchBuildMethod(134952);
      m_handleValue = -1;

      // Reads the export value back from an existing document: the first normal-appearance key
      // that is not the unchecked state key (BatchBuildMethod(132880)) names the checked state.
      PdfCosDictionary ap = SearchConnection[PdfNames.AP] as PdfCosDictionary;
      if (ap != null) // AP dictionary should be there but just in case there is a document that has no AP dictionary lets be friendly.
      {
        PdfCosDictionary normalAppearanceDictionary = ap[PdfNames.N] as PdfCosDictionary;
        if (normalAppearanceDictionary != null)
        {            
            // Every path inside the loop ends in break or return, so only the first non-unchecked
            // key is ever used, even when N holds several.
            foreach (string key in normalAppearanceDictionary.Keys)
            {
                if (key != MemoryInfo.BatchBuildMethod(132880))
                {
                    // Drops the key's first character. This value stays as the export value
                    // whenever the Opt lookup below cannot be used.
                    exportValue = key.Substring(1);

                    // the appearance key may be an index into the options array that holds the export value.
                    m_optionsArray = SearchConnection[PdfNames.Opt] as PdfCosArray; // if not exsits, parent of this widget in field hierarchy.
                    PdfCosDictionary parentDictionary = null;
                    // Opt is looked up first on the widget and then on its direct Parent; no
                    // higher level of the hierarchy is searched.
                    if (m_optionsArray == null)
                    {
                        parentDictionary = SearchConnection[PdfNames.Parent] as PdfCosDictionary;
                        if (parentDictionary != null)
                        {
                            m_optionsArray = parentDictionary[PdfNames.Opt] as PdfCosArray;
                        }
                    }

                    // if still options array null then return, exportValue is already setup with the normal appearance export value key.
                    if (m_optionsArray == null)
                        break;

                    // find the current index of the array.
                    int index = -1;
                    // The key suffix must be an invariant-culture integer to act as an index. For
                    // example, with suffix "1" and a three-element Opt array, exportValue becomes
                    // element 1 and m_handleValue becomes 1.
                    if (!int.TryParse(exportValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                        break; // cannot parse the export value to the index of the option export value.

                    // An index at or past the end of the array keeps the raw key suffix as the
                    // export value and leaves m_handleValue at -1.
                    if (index >= m_optionsArray.Length) // if index exceeds the array length, we also cannot get correct export value.
                        break;
                    exportValue = m_optionsArray.GetElementAsString(index); // exportValue is updated with the correct export value string.
                    m_handleValue = index; // also cache this index.
                    return;
                }
            }
        }
      }
    }    

    /// <summary>
    /// Builds the state name of this widget's checked appearance from the BatchBuildMethod(202)
    /// prefix plus either the export value or, when an option index is cached, that index. For
    /// example, with index 2 the suffix is "2", whatever the export value is.
    /// </summary>
    internal string FindMenuItem
    {
      get
      {
          string path = "";
          if (m_handleValue == -1)
              path =  MemoryInfo.BatchBuildMethod(202) + ExportValue;
          else
              path = MemoryInfo.BatchBuildMethod(202) + m_handleValue.ToString();

        return path;
      }
    }

    /// <summary>
    /// Current appearance state of the widget, read from the widget dictionary. When the entry is
    /// missing it reads as the unchecked state key.
    /// </summary>
    internal string ShowOptions
    {
      get
      {                
        return SearchConnection.DetachIcon(MemoryInfo.BatchBuildMethod(23846), MemoryInfo.BatchBuildMethod(132880));
      }
      set
      {
        // Comparing with the current state first means that setting the same state does not
        // rewrite AS or V.
        if (value != ShowOptions)
        {
          // The state is stored as a name object in the widget's AS entry.
          SearchConnection[PdfNames.AS] = new PdfCosName(value);

          // update field value.
          if (SearchConnection.DetachIcon(MemoryInfo.BatchBuildMethod(25895), "") != "") // widget can be connected to field.
          {
            // V is written on the widget dictionary only when that dictionary already has a
            // non-empty entry under the BatchBuildMethod(25895) key.
            SearchConnection[PdfNames.V] = new PdfCosName(value);
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets current style of the check box.
    /// </summary>
    public PdfCheckStyle CheckStyle
    {
      get
      {
        PdfCheckStyle result = PdfCheckStyle.Unknown;
        // Style is decoded from the CA string of the MK dictionary. A missing MK, a missing string
        // or an unmatched string all give Unknown.
        PdfCosDictionary mkDictionary = SearchConnection[PdfNames.MK] as PdfCosDictionary;
        if (mkDictionary != null)
        {
          string caValue = mkDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(16605), ""); // get current value.
          // Three different strings all decode to Cross, but the setter writes back only the first
          // of them.
          if (caValue == MemoryInfo.BatchBuildMethod(132889))
            result = PdfCheckStyle.Check;
          else if (caValue == MemoryInfo.BatchBuildMethod(88993))
            result = PdfCheckStyle.Circle;
          else if (caValue == MemoryInfo.BatchBuildMethod(132892) || caValue == MemoryInfo.BatchBuildMethod(132895) || caValue == MemoryInfo.BatchBuildMethod(132898))
            result = PdfCheckStyle.Cross;
          else if (caValue == MemoryInfo.BatchBuildMethod(127812))
            result = PdfCheckStyle.Diamond;
          else if (caValue == MemoryInfo.BatchBuildMethod(89001))
            result = PdfCheckStyle.Square;
          else if (caValue == MemoryInfo.BatchBuildMethod(31474))
            result = PdfCheckStyle.Star;
        }
        return result;        
      }
      set
      {
        // Any known style creates MK when needed and writes CA. The check string is the default
        // for enum values that none of the branches below match.
        if (value != PdfCheckStyle.Unknown)
        {
          PdfCosDictionary mkDictionary = SearchConnection[PdfNames.MK] as PdfCosDictionary;
          if (mkDictionary == null)
          {
            mkDictionary = new PdfCosDictionary();
            SearchConnection[PdfNames.MK] = mkDictionary;
          }
          string caValue = MemoryInfo.BatchBuildMethod(132889);
          if (value == PdfCheckStyle.Check)
            caValue = MemoryInfo.BatchBuildMethod(132889);
          else if (value == PdfCheckStyle.Circle)
            caValue = MemoryInfo.BatchBuildMethod(88993);
          else if (value == PdfCheckStyle.Cross)
            caValue = MemoryInfo.BatchBuildMethod(132892);
          else if (value == PdfCheckStyle.Diamond)
            caValue = MemoryInfo.BatchBuildMethod(127812);
          else if (value == PdfCheckStyle.Square)
            caValue = MemoryInfo.BatchBuildMethod(89001);
          else if (value == PdfCheckStyle.Star)
            caValue = MemoryInfo.BatchBuildMethod(31474);
          mkDictionary[PdfNames.CA] = new PdfCosString(caValue);
        }
        else
        {
          // Unknown removes CA and then removes MK entirely if nothing else is left in it, so no
          // empty MK dictionary stays behind.
          PdfCosDictionary mkDictionary = SearchConnection[PdfNames.MK] as PdfCosDictionary;
          if (mkDictionary != null) // if current value is unknown then we remove CA entry from the widget dictionary to set it uknown.
          {
            mkDictionary[PdfNames.CA] = null;
            if (mkDictionary.Count == 0)
              SearchConnection[PdfNames.MK] = null;
          }          
        }
        // Regenerates the standard appearance streams so the drawn mark follows the new style.
        ShowNode(true);
      }
    }

    /// <summary>
    /// Gets or sets export value of the check box widget.
    /// </summary>
    public string ExportValue
    {
      get
      {
        return exportValue;
      }
      set
      {
        // The check looks at the incoming value, so a null or empty new value is rejected here.
        if (value == null || value.Length == 0)
          throw new ArgumentException(MemoryInfo.BatchBuildMethod(132901));

        // Without an option index, the state keys in the N, D and R appearance dictionaries are
        // named after the export value, so they must be renamed.
        if (m_handleValue == -1)
        {
          // The old key is built before exportValue is overwritten, because it has to name the
          // entry that already exists.
          string key = MemoryInfo.BatchBuildMethod(202) + exportValue;
          exportValue = value;
          PdfCosDictionary apDictionary = SearchConnection[PdfNames.AP] as PdfCosDictionary;
          if (apDictionary != null)
          {
            PdfCosDictionary nDictionary = apDictionary[PdfNames.N] as PdfCosDictionary;
            if (nDictionary != null)
            {
                // The object is fetched before BuildActivator drops the old key and is then stored
                // under the new key, so the stream survives the rename. The same three steps are
                // repeated for D and R.
                PdfCosObject cosObject = nDictionary[key];
                nDictionary.BuildActivator(key);
                nDictionary[MemoryInfo.BatchBuildMethod(202) + exportValue] = cosObject;
            }
            PdfCosDictionary dDictionary = apDictionary[PdfNames.D] as PdfCosDictionary;
            if (dDictionary != null)
            {
                PdfCosObject cosObject = dDictionary[key];
                dDictionary.BuildActivator(key);
                dDictionary[MemoryInfo.BatchBuildMethod(202) + exportValue] = cosObject;
            }
            PdfCosDictionary rDictionary = apDictionary[PdfNames.R] as PdfCosDictionary;
            if (rDictionary != null)
            {
                PdfCosObject cosObject = rDictionary[key];
                rDictionary.BuildActivator(key);
                rDictionary[MemoryInfo.BatchBuildMethod(202) + exportValue] = cosObject;                
            }
          }       
        }
        else
        {
            // With an option index, the appearance keys stay index-based and only the Opt element
            // at m_handleValue is replaced.
            exportValue = value;
            m_optionsArray[m_handleValue] = new PdfCosString(value);
        }
      }
    }    

    /// <summary>
    /// Gets or sets value indicts that check box is checked.
    /// </summary>
    public bool Checked
    {
      get
      {
        // Checked when the current state equals the same name FindMenuItem builds, using the index
        // when one is cached.
        if (m_handleValue == -1)
            return ShowOptions == MemoryInfo.BatchBuildMethod(202) + ExportValue;
        return ShowOptions == MemoryInfo.BatchBuildMethod(202) + this.m_handleValue.ToString();
      }
      set
      {
        // Uses the field's dictionary. When it lacks the BatchBuildMethod(23575) entry, it is
        // treated as a widget and its Parent is used instead.
        PdfCosDictionary fieldDictionary = Field.OpenToolbar;
        if (fieldDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(23575), "") == "")
            fieldDictionary = fieldDictionary[PdfNames.Parent] as PdfCosDictionary; // it is widget, obtain field.        

        // Checking goes through every widget of the field. Widgets sharing this export value are
        // turned on, and all the others are turned off, so at most one export value stays on.
        if (value)
        {
            // V is first reset to Off and is overwritten only when a matching widget is found, so
            // it never keeps a stale value.
            fieldDictionary[PdfNames.V] = PdfNames.Off;
            for (int X = 0; X < Field.Widgets.Count; X++)            
            {
                PdfCheckWidget checkWidget = Field.Widgets[X] as PdfCheckWidget;
                if (checkWidget.ExportValue == ExportValue)
                {
                    // The on state name comes from each widget's own FindMenuItem, passed through
                    // PathSite.SelectActivator, and that same name becomes the field's V.
                    checkWidget.ShowOptions = PathSite.SelectActivator(checkWidget.FindMenuItem);
                    // update value of the field.
                    fieldDictionary[PdfNames.V] = new PdfCosName(checkWidget.ShowOptions);
                }
                else
                {
                    checkWidget.ShowOptions = MemoryInfo.BatchBuildMethod(132880);
                }
            }
        }
        else
        {
            // Unchecking touches only widgets that share this export value; widgets with other
            // export values keep their state.
            for (int X = 0; X < Field.Widgets.Count; X++)
            {
                PdfCheckWidget checkWidget = Field.Widgets[X] as PdfCheckWidget; // we accecpt only checkbox widgets
                if (checkWidget.ExportValue == ExportValue)
                {
                    // V is cleared only if it currently names this widget's state, so a field
                    // value that belongs to another widget is left alone.
                    if (fieldDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(25895), "") == checkWidget.ShowOptions)
                    {
                        fieldDictionary[PdfNames.V] = PdfNames.Off;
                    }
                    checkWidget.ShowOptions = MemoryInfo.BatchBuildMethod(132880);
                }
            }
        }
      }
    }

    /// <summary>
    /// Gets or sets checked state's normal appearance.
    /// </summary>
    public PdfAnnotationAppearance CheckedStateNormalAppearance
    {
      get
      {
        return appearance;
      }
      set
      {
        // Each appearance setter acts only on a change of reference. The checked setters store the
        // stream under FindMenuItem, and the unchecked setters store it under the
        // BatchBuildMethod(132880) state key.
        if (appearance != value)
        {
          appearance = value;
          // Normal appearances go under the BatchBuildMethod(15867) sub-dictionary key, rollover
          // appearances under 13682, and down appearances under 23570.
          SetStateAppearance(MemoryInfo.BatchBuildMethod(15867), FindMenuItem, appearance);          
        }
      }
    }

    /// <summary>
    /// Gets or sets unchecked state's normal appearance.
    /// </summary>
    public PdfAnnotationAppearance UncheckedStateNormalAppearance
    {
      get
      {
        return m_offNormalAppearance;
      }
      set
      {
        if (m_offNormalAppearance != value)
        {
            m_offNormalAppearance = value;
          SetStateAppearance(MemoryInfo.BatchBuildMethod(15867), MemoryInfo.BatchBuildMethod(132880), m_offNormalAppearance);          
        }
      }
    }

    /// <summary>
    /// Gets or sets checked state's rollover appearance.
    /// </summary>
    public PdfAnnotationAppearance CheckedStateRolloverAppearance
    {
      get
      {
        return m_onRolloverAppearance;
      }
      set
      {
        if (m_onRolloverAppearance != value)
        {
          m_onRolloverAppearance = value;
          SetStateAppearance(MemoryInfo.BatchBuildMethod(13682), FindMenuItem, m_onRolloverAppearance);
        }
      }
    }

    /// <summary>
    /// Gets or sets unchecked state's rollover appearance
    /// </summary>
    public PdfAnnotationAppearance UncheckedStateRolloverAppearance
    {
      get
      {
        return m_offRolloverAppearance;
      }
      set
      {
        if (m_offRolloverAppearance != value)
        {
            m_offRolloverAppearance = value;
          SetStateAppearance(MemoryInfo.BatchBuildMethod(13682), MemoryInfo.BatchBuildMethod(132880), m_offRolloverAppearance);          
        }
      }
    }

    /// <summary>
    /// Gets or sets checked state's down appearance. 
    /// </summary>
    public PdfAnnotationAppearance CheckedStateDownAppearance
    {
      get
      {
        return m_onDownAppearance;
      }
      set
      {
        if (m_onDownAppearance != value)
        {
          m_onDownAppearance = value;
          SetStateAppearance(MemoryInfo.BatchBuildMethod(23570), FindMenuItem, m_onDownAppearance);          
        }
      }

    }

    /// <summary>
    /// Gets or sets unchecked state's down appearance.
    /// </summary>
    public PdfAnnotationAppearance UncheckedStateDownAppearance
    {
      get
      {
        return m_offDownAppearance;
      }
      set
      {
        if (m_offDownAppearance != value)
        {
            m_offDownAppearance = value;
            SetStateAppearance(MemoryInfo.BatchBuildMethod(23570), MemoryInfo.BatchBuildMethod(132880), m_offDownAppearance);          
        }
      }

    }

    /// <summary>
    /// Keeps AP in step with an appearance property. A non-null appearance is stored under
    /// AP[key][state], and a null one removes that entry.
    /// </summary>
    private void SetStateAppearance(string key, string state, PdfAnnotationAppearance appearance)
    {
      if (appearance != null)
      {
        // get appearance dictionary.
        PdfCosDictionary apDictionary = SearchConnection[PdfNames.AP] as PdfCosDictionary;
        // AP and the sub-dictionary are created on demand, so setting an appearance works on a
        // widget that had none.
        if (apDictionary == null)
        {
          apDictionary = new PdfCosDictionary();
          SearchConnection[PdfNames.AP] = apDictionary;
        }

        // get curent apperance dictionary.
        PdfCosDictionary currentAppearanceDictionary = apDictionary[key] as PdfCosDictionary;
        if (currentAppearanceDictionary == null)
        {
          currentAppearanceDictionary = new PdfCosDictionary();
          apDictionary[key] = currentAppearanceDictionary;
        }

        // The appearance's content stream container itself is placed in the dictionary under the
        // state name.
        currentAppearanceDictionary[state] = appearance.ContentStreamContainer;        
      }
      else
      {
        PdfCosDictionary apDictionary = SearchConnection[PdfNames.AP] as PdfCosDictionary;
        if (apDictionary != null)
        {
          PdfCosDictionary appearanceDictionary = apDictionary[key] as PdfCosDictionary;
          if (appearanceDictionary != null)
          {
            // Removing the last state also removes the sub-dictionary key, but AP itself is kept
            // even if it ends up empty.
            appearanceDictionary.BuildActivator(state);
            // if the appearance dictionary is empty then remove N, R or D from the apperance dictionary.
            if (appearanceDictionary.Count == 0)
              apDictionary.BuildActivator(key);
          }
        }
      }
    }

    // loads the checked and unchecked state appearances from the appearance dictionary.
    internal override void AddQueue()
    {
      // Fills the appearance fields straight from existing N, R and D streams, bypassing the
      // property setters so that AP is not rewritten while loading.
      PdfCosDictionary apDictionary = SearchConnection[PdfNames.AP] as PdfCosDictionary;
      if (apDictionary != null)
      {
        PdfCosDictionary nDictionary = apDictionary[PdfNames.N] as PdfCosDictionary;
        if (nDictionary != null)
        {
          // Keys equal to the unchecked state key fill the unchecked field; every other key fills
          // the checked field, so with several such keys the last one enumerated wins. Entries
          // that are not streams are skipped.
          foreach (string key in nDictionary.Keys)
          {
            if (key == MemoryInfo.BatchBuildMethod(132880))
            {
              PdfCosStream offStream = nDictionary[key] as PdfCosStream;
              if (offStream != null)
              {
                m_offNormalAppearance = new PdfAnnotationAppearance(offStream);
                m_offNormalAppearance.ContentStreamContainer.BatchBuildDomain = false;
              }
            }
            else
            {      
              PdfCosStream onStream = nDictionary[key] as PdfCosStream;
              if (onStream != null)
              {
                appearance = new PdfAnnotationAppearance(onStream);
                appearance.ContentStreamContainer.BatchBuildDomain = false;
              }
            }
          }
        }

        PdfCosDictionary rDictionary = apDictionary[PdfNames.R] as PdfCosDictionary;
        if (rDictionary != null)
        {
          foreach (string key in rDictionary.Keys)
          {
            if (key == MemoryInfo.BatchBuildMethod(132880))
            {
              PdfCosStream offStream = rDictionary[key] as PdfCosStream;
              if (offStream != null)
              {
                m_offRolloverAppearance = new PdfAnnotationAppearance(offStream);
                m_offRolloverAppearance.ContentStreamContainer.BatchBuildDomain = false;
              }
            }
            else
            {
              PdfCosStream onStream = rDictionary[key] as PdfCosStream;
              if (onStream != null)
              {
                m_onRolloverAppearance = new PdfAnnotationAppearance(onStream);
                m_onRolloverAppearance.ContentStreamContainer.BatchBuildDomain = false;
              }
            }
          }
        }

        PdfCosDictionary dDictionary = apDictionary[PdfNames.D] as PdfCosDictionary;
        if (dDictionary != null)
        {
          foreach (string key in dDictionary.Keys)
          {
            if (key == MemoryInfo.BatchBuildMethod(132880))
            {
              PdfCosStream offStream = dDictionary[key] as PdfCosStream;
              if (offStream != null)
              {
                m_offDownAppearance = new PdfAnnotationAppearance(offStream);
                m_offDownAppearance.ContentStreamContainer.BatchBuildDomain = false;
              }
            }
            else
            {
              PdfCosStream onStream = dDictionary[key] as PdfCosStream;
              if (onStream != null)
              {
                m_onDownAppearance = new PdfAnnotationAppearance(onStream);
                m_onDownAppearance.ContentStreamContainer.BatchBuildDomain = false;
              }
            }
          }
        }
      }
      return;
    }

    /// <summary>
    /// Rebuilds the normal checked and unchecked appearance streams; rollover and down appearances
    /// are not regenerated.
    /// </summary>
    internal override void ShowNode(bool forceCreate)
    {      
      if (RemoveContext.AttachEmulator)
        return;

      PdfStandardRectangle rectangle = RemoveContext;

      int rotaion = Rotation;

      double width = rectangle.Width;
      double height = rectangle.Height;

      // A quarter-turn rotation swaps the box dimensions. For example, a 20 by 10 rectangle with
      // rotation 90 or -270 gives streams 10 wide and 20 high.
      switch (rotaion)
      {
        case 90:
        case 270:
        case -90:
        case -270:
          {
            double temp = width;
            width = height;
            height = temp;
          }
          break;
      }
      // create appearance streams.      
      CheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
      // Assigning through the property calls SetStateAppearance first, which stores the new stream
      // in AP before it is drawn.
      CheckedStateNormalAppearance.Graphics.AttachEmulator();
      
      // One matrix array is shared by both streams so the checked and unchecked appearances are
      // placed the same way.
      PdfCosArray matrix = CleanConfig();

      // set stream matrix.
      appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

      // draw content.
      DrawAppearance(appearance, MemoryInfo.BatchBuildMethod(15867), true);

      // The unchecked stream is drawn with draw set to false, so it gets the same preparation and
      // close as the checked one but no mark.
      UncheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
      UncheckedStateNormalAppearance.Graphics.AttachEmulator();

      // set stream matrix.
      m_offNormalAppearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

      // draw content
      DrawAppearance(m_offNormalAppearance, MemoryInfo.BatchBuildMethod(15867), false);

      // updated standard appearance flag.
      hasStandardAppearance = true;
    }

    /// <summary>
    /// Common drawing path for one appearance. BuildMethod receives true only when type is the down
    /// key (BatchBuildMethod(23570)); ShowNode always passes the normal key, so it receives false
    /// there. The stream is closed in every case, with or without a mark.
    /// </summary>
    private void DrawAppearance(PdfAnnotationAppearance text, string type, bool draw)
    {
      HideVector(text);

      // calculate clip rectangle.
      double[] clipRectangle = BuildMethod(text, (type == MemoryInfo.BatchBuildMethod(23570)));            

      // draw check mark.
      if (draw)
        DrawCheckMark(text, clipRectangle);

      // compleate drawing.
      text.Graphics.CompressAndClose();
    }    

    private void DrawCheckMark(PdfAnnotationAppearance text, double[] clip)
    {
      // Insets the clip values by 2 on each side. For example, a 20 by 20 appearance with clip {1,
      // 1, 1, 1} passes 3, 3, 17 and 17.
      PdfStandardRectangle clipRectangle = new PdfStandardRectangle(clip[0] + 2, clip[1] + 2, text.Width - clip[2] - 2, text.Height - clip[3] - 2);
      
      // When TextColor is null no mark is drawn at all, even for the checked appearance.
      PdfColor textColor = TextColor;

      // draw text
        if (textColor != null)
        {          
          int myid = textColor.ToggleAspect(doubleBuffer, 0);
          PathManager.ToggleSelection(text.Graphics.CloseConnection.InternalStream, textColor.ColorSpace.CopyDevice);
          PathManager.UnregisterTreeNode(text.Graphics.CloseConnection.InternalStream, textColor.ColorSpace, doubleBuffer, 0, myid);
          PathManager.ChangeEditor(text.Graphics.CloseConnection.InternalStream, textColor.ColorSpace.CopyDevice);
          PathManager.ReduceDisk(text.Graphics.CloseConnection.InternalStream, textColor.ColorSpace, doubleBuffer, 0, myid);

          switch (CheckStyle)
          {
              // Four six-number calls anchor at (LLX, URY), scale by the box width over 11.83 and
              // height over 11.426, shift by a fixed offset and flip the y sign, before writing a
              // string through PackageInvoker. A box 11.83 wide gives a horizontal factor of 1.
              case PdfCheckStyle.Check:
                  PathManager.CopyDevice(text.Graphics.CloseConnection.InternalStream, 1, 0, 0, 1, clipRectangle.LLX, clipRectangle.URY);
            PathManager.CopyDevice(text.Graphics.CloseConnection.InternalStream, clipRectangle.Width / 11.83, 0, 0, clipRectangle.Height / 11.426, 0, 0);
            PathManager.CopyDevice(text.Graphics.CloseConnection.InternalStream, 1, 0, 0, 1, -1.3007813, 1.4000387);
            PathManager.CopyDevice(text.Graphics.CloseConnection.InternalStream, 1, 0, 0, -1, 0, 0);
                  string zapfDingbats33 = MemoryInfo.BatchBuildMethod(133033);
                  PackageInvoker.BatchBuildMethod(text.Graphics.CloseConnection.InternalStream, zapfDingbats33);
              break;
                case PdfCheckStyle.Circle:
                    PathManager.BatchBuildDomain(text.Graphics.CloseConnection.InternalStream, clipRectangle.LLX, clipRectangle.LLY, clipRectangle.Width, clipRectangle.Height, 0);
            PathManager.UncheckDirectory(text.Graphics.CloseConnection.InternalStream);              
              break;
                // Draws two segments between opposite corners of the box, one from (LLX, LLY) to
                // (URX, URY) and one from (LLX, URY) to (URX, LLY).
                case PdfCheckStyle.Cross:
                    PathManager.OpenDevice(text.Graphics.CloseConnection.InternalStream, 1);
            PathManager.ChangeServer(text.Graphics.CloseConnection.InternalStream, clipRectangle.LLX, clipRectangle.LLY, clipRectangle.URX, clipRectangle.URY);
            PathManager.ChangeServer(text.Graphics.CloseConnection.InternalStream, clipRectangle.LLX, clipRectangle.URY, clipRectangle.URX, clipRectangle.LLY);
            PathManager.SelectStore(text.Graphics.CloseConnection.InternalStream);              
              break;
                // Starts at the middle of the left edge and then visits the top-center, mid-right
                // and bottom-center points, so the four vertices touch each side of the box.
                case PdfCheckStyle.Diamond:
                    PathManager.ListActivator(text.Graphics.CloseConnection.InternalStream, clipRectangle.LLX, clipRectangle.LLY + (clipRectangle.Height / 2));
            PathManager.CopyEmulator(text.Graphics.CloseConnection.InternalStream, clipRectangle.LLX + (clipRectangle.Width / 2), clipRectangle.URY);
            PathManager.CopyEmulator(text.Graphics.CloseConnection.InternalStream, clipRectangle.URX, clipRectangle.LLY + (clipRectangle.Height / 2));
            PathManager.CopyEmulator(text.Graphics.CloseConnection.InternalStream, clipRectangle.LLX + (clipRectangle.Width / 2), clipRectangle.LLY);
            PathManager.UncheckDirectory(text.Graphics.CloseConnection.InternalStream);
              break;
                // Circle and Square both pass the box origin, width, height and 0 to PathManager,
                // differing only in the method called.
                case PdfCheckStyle.Square:
                    PathManager.BuildRegistry(text.Graphics.CloseConnection.InternalStream, clipRectangle.LLX, clipRectangle.LLY, clipRectangle.Width, clipRectangle.Height, 0);                    
            PathManager.UncheckDirectory(text.Graphics.CloseConnection.InternalStream);
              break;
                case PdfCheckStyle.Star:
                    PathManager.CopyDevice(text.Graphics.CloseConnection.InternalStream, 1, 0, 0, 1, clipRectangle.LLX, clipRectangle.URY);
            PathManager.CopyDevice(text.Graphics.CloseConnection.InternalStream, clipRectangle.Width / 11.9, 0, 0, clipRectangle.Height / 11.324, 0, 0);
            PathManager.CopyDevice(text.Graphics.CloseConnection.InternalStream, 1, 0, 0, 1, -1.7688802, 3.052578);
            PathManager.CopyDevice(text.Graphics.CloseConnection.InternalStream, 1, 0, 0, -1, 0, 0);
                    string zapfDingbats34 = MemoryInfo.BatchBuildMethod(134481);
                    PackageInvoker.BatchBuildMethod(text.Graphics.CloseConnection.InternalStream, zapfDingbats34);
              break;
          }                    
        }

    }

    /// <summary>
    /// The widget's default appearance string comes from the base implementation. When no default
    /// font is given, a fixed prefix from BatchBuildMethod(134913) is put in front of it.
    /// </summary>
    internal override string DetachIcon(PdfFont defaultFont, string defaultFontSize, PdfColor defaultTextColor)
    {
      string da = base.DetachIcon(defaultFont, defaultFontSize, defaultTextColor);
      if (defaultFont == null)
        da = MemoryInfo.BatchBuildMethod(134913) + da;
      return da;
    }
  
  }  
}

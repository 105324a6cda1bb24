/*
 * Loads and reshapes interactive PDF form fields, resolves their fonts, and flattens widget
 * appearances into page content. Field dictionaries are split into field and widget parts, renamed
 * from their Parent chain or rebuilt from a dotted LN path, then classified by FT and Ff into
 * PdfField subclasses as DisposeDialog walks Kids arrays into a PdfFieldCollection. Font lookups
 * climb DR entries along Parent links, and font substitutes are shared through a caller-owned
 * cache dictionary. The two flattening methods fetch an appearance stream through EnableForm,
 * register or inline it in the page resources, and add drawing operators to a content stream so
 * the stream's BBox is scaled onto the annotation's Rect.
 */
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
  /// <summary>
  /// Helper methods for PDF forms handling. This class is not part of API. Do not use this class.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  class GroupHelper
  {
    /// <summary>
    /// Returns the widget dictionary for a field. A field with no Kids, FT "Btn" and an empty T is
    /// its own widget. Any other field gets a fresh one-element Kids array holding a new Widget
    /// annotation, and the widget-level keys listed below are moved onto that widget.
    /// </summary>
    internal static PdfCosDictionary PrintTeltanex(PdfCosDictionary field)
    {
      string typeString = field.BatchBuildMenuItem("FT", "");
      string nameString = field.BatchBuildMenuItem("T", "");

      PdfCosDictionaryContainer widget = null;

      PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
      // Both FT and T are read through BatchBuildMenuItem with "" as the fallback, so a missing
      // key compares as an empty string here.
      if (kids == null && typeString == "Btn" && nameString == "")
      {
        // The cast yields null when the field dictionary is not a PdfCosDictionaryContainer.
        widget = field as PdfCosDictionaryContainer;
      }
      else
      {
        // Kids is replaced by the new array, so whatever Kids held before is no longer referenced
        // by the field.
        kids = new PdfCosArray();
        field[PdfNames.Kids] = kids;

        //add widget
        widget = new PdfCosDictionaryContainer();
        widget[PdfNames.Type] = PdfNames.Annot;
        widget[PdfNames.Subtype] = PdfNames.Widget;
        widget[PdfNames.Parent] = field;
        kids.Add(widget);
        // Each moved key ends up on the widget only, because MoveKey clears it on the field when
        // it copies it across.
        MoveKey("AA", field, widget);
        MoveKey("FT", field, widget);
        MoveKey("Ff", field, widget);
        MoveKey("V", field, widget);
        MoveKey("DV", field, widget);
        MoveKey("DA", field, widget);
        MoveKey("Q", field, widget);
        MoveKey("DS", field, widget);
        MoveKey("RV", field, widget);
        MoveKey("DR", field, widget);
        MoveKey("MaxLen", field, widget);
      }


      return widget;
    }

    /// <summary>
    /// Moves one entry: the source entry is assigned null and the value is stored on the target.
    /// When the source has no value, nothing changes and any value the target already holds stays.
    /// </summary>
    private static void MoveKey(string key, PdfCosDictionary source, PdfCosDictionary target)
    {
      PdfCosObject value = source[key];
      if (value != null)
      {
        source[key] = null;
        target[key] = value;
      }
    }

    /// <summary>
    /// Returns the first non-empty T, starting at the field and climbing Parent links; returns ""
    /// when none is found. Example: the field's T is "" and its parent's T is "addr", so the result
    /// is "addr".
    /// </summary>
    internal static string UncheckTemplate(PdfCosDictionary field)
    {
      PdfCosDictionary parent = field[PdfNames.Parent] as PdfCosDictionary;
      string parentName = field.BatchBuildMenuItem("T", "");

      while (parentName == "" && parent != null)
      {
        parentName = parent.BatchBuildMenuItem("T", "");
        // A dictionary whose Parent points to itself would loop forever. Its own T has already
        // been read by this point, so breaking here keeps it.
        if (parent == parent[PdfNames.Parent])
        {
          break;
        }

        parent = parent[PdfNames.Parent] as PdfCosDictionary;
      }

      return parentName;
    }

    /// <summary>
    /// Finds the font dictionary for fontName. It checks the field's AP/N/Resources/Font by exact
    /// name first. Next it checks DR/Font on the field and its ancestors, trying fontName, then
    /// "Times-Roman", then "Courier". If all of these fail, it builds a Type1 dictionary for a
    /// fixed set of names. A font found above the field is also stored in the field's own DR.
    /// </summary>
    internal static PdfCosDictionary AttachServer(PdfCosDictionary field, string fontName)
    {
      PdfCosDictionary font = null;
      PdfCosDictionary appearance = field[PdfNames.AP] as PdfCosDictionary;
      if (appearance != null)
      {
        PdfCosDictionary appearanceN = appearance[PdfNames.N] as PdfCosDictionary;
        if (appearanceN != null)
        {
          PdfCosDictionary resources = appearanceN[PdfNames.Resources] as PdfCosDictionary;
          if (resources != null)
          {
            PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
              font = fonts[fontName] as PdfCosDictionary;
            }
          }
        }
      }

      // Candidate names are tried in order, one full ancestor walk per name. Example: fontName
      // "Arial" with only a Courier entry in DR takes three passes and finds the font on the last
      // one.
      string[] widgets = { fontName, "Times-Roman", "Courier" };
      int currentWidget = 0;
      // This flag becomes true as soon as any pass steps past the field and is never reset. A font
      // found on the field itself during a later pass is therefore still copied into the field's
      // DR.
      bool foundInAncestor = false;

      do
      {
        PdfCosDictionary current = field;

        // A font already found in the appearance resources skips every walk, and the loop exits on
        // its first pass.
        if (font == null)
        {
          HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();

          while (current != null)
          {
            visited.Add(current);
            PdfCosDictionary defaultResources = current[PdfNames.DR] as PdfCosDictionary;

            if (defaultResources != null)
            {
              PdfCosDictionary defaultFonts = defaultResources[PdfNames.Font] as PdfCosDictionary;
              if (defaultFonts != null)
              {
                // The lookup uses GenerateOptions with the current candidate name and null as the
                // second argument. A null result moves the walk up one level.
                font = defaultFonts.GenerateOptions(widgets[currentWidget], null);
              }
            }

            if (font != null)
            {
              break;
            }

            current = current[PdfNames.Parent] as PdfCosDictionary;
            foundInAncestor = true;

            // The visited set stops cyclic Parent chains. When Parent is absent, current is null,
            // Contains returns false and the while condition ends the walk.
            if (visited.Contains(current))
            {
              break;
            }
          }
        }

        if (font != null)
        {
          break;
        }

        currentWidget++;
      } while (currentWidget != widgets.Length);

      // Only the six names listed get a synthesized Type1 dictionary with WinAnsiEncoding and the
      // BaseFont shown in their case. Any other name returns null.
      if (font == null)
      {
        switch (fontName)
        {
          case "Helvetica":
          case "Arial":
          case "Times-Roman":
          case "Courier":

            font = new PdfCosDictionaryContainer();
            font[PdfNames.Type] = PdfNames.Font;
            font[PdfNames.Subtype] = PdfNames.Type1;
            font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
            font[PdfNames.BaseFont] = PdfNames.Helvetica;

            break;
          case "Times New Roman":
          case "Courier New":

            font = new PdfCosDictionaryContainer();
            font[PdfNames.Type] = PdfNames.Font;
            font[PdfNames.Subtype] = PdfNames.Type1;
            font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
            font[PdfNames.BaseFont] = PdfNames.Courier;

            break;
        }
      }
      else if (foundInAncestor)
      {
        // Stores the inherited font under fontName in the field's own DR/Font, creating DR and
        // Font when missing. The next call for this field then finds it on the first step of the
        // walk.
        PdfCosDictionary resources = field[PdfNames.DR] as PdfCosDictionary;
        if (resources == null)
        {
          resources = new PdfCosDictionary();
          field[PdfNames.DR] = resources;
        }

        PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
        if (fonts == null)
        {
          fonts = new PdfCosDictionary();
          resources[PdfNames.Font] = fonts;
        }

        fonts[fontName] = font;
      }

      return font;
    }

    /// <summary>
    /// Builds a flattened copy of a field for use below root. Walking up to, but not including,
    /// root, it prefixes each ancestor's LN onto a dotted path. Keys the copy lacks are filled from
    /// nearer ancestors first, and AA action entries are merged. Returns null for a null field, or
    /// when neither the field nor any ancestor below root has a T.
    /// </summary>
    internal static PdfCosDictionary EnableToolbar(PdfCosDictionary field, PdfCosDictionary root)
    {
      if (field == null)
      {
        return null;
      }

      // The copy starts from the field's own entries. Parent is cleared because the copy stands
      // alone, unless an unnamed ancestor later sets it.
      PdfCosDictionaryContainer widget = new PdfCosDictionaryContainer(field);
      widget[PdfNames.Parent] = null;

      string pathString = field.BatchBuildMenuItem("LN", "");
      string nameString = field.BatchBuildMenuItem("T", "");

      PdfCosDictionary nested = field[PdfNames.Parent] as PdfCosDictionary;

      HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();

      while (nested != null)
      {
        visited.Add(nested);
        // Reaching root ends the walk before root's T, LN or other keys are taken. Example: field
        // LN "city", parent LN "addr", grandparent root gives the path "addr.city".
        if (nested == root)
        {
          break;
        }

        // Only the first non-empty T found is kept; it serves solely to decide, at the end,
        // whether a copy is returned.
        if (nameString == "")
        {
          nameString = nested.BatchBuildMenuItem("T", "");
        }

        string tempPathString = nested.BatchBuildMenuItem("LN", "");

        if (tempPathString == "")
        {
          // An ancestor without LN gets a new GUID as its path segment, and Parent is set to that
          // GUID string. With several unnamed ancestors, Parent holds the GUID of the highest one
          // walked.
          tempPathString = Guid.NewGuid().ToString();
          widget[PdfNames.Parent] = new PdfCosString(tempPathString);
        }

        pathString = pathString != "" ? tempPathString + '.' + pathString : tempPathString;

        // LN and Parent are handled separately above, so they are never copied as inherited keys.
        foreach (string key in nested.Keys)
        {
          if (key != "LN" && key != "Parent")
          {
            if (widget[key] == null)
            {
              // Values come from ClearPackage on the ancestor's entry. Because nearer ancestors
              // are walked first, their values win for ordinary keys.
              widget[key] = nested[key].ClearPackage();
            }
            else if (key == "AA" || nested["AA"] != null)
            {
              // For a key the copy already has, the ancestor's AA entries are written into the
              // copy's AA dictionary, replacing same-named entries. A new AA dictionary is stored
              // only if it ends up non-empty.
              PdfCosDictionary targetAAdictionary = widget["AA"] as PdfCosDictionary;
              if (targetAAdictionary == null)
              {
                targetAAdictionary = new PdfCosDictionary();
              }

              PdfCosDictionary sourceAAdictionay = nested["AA"] as PdfCosDictionary;
              foreach (string sourceAAkey in sourceAAdictionay.Keys)
              {
                targetAAdictionary[sourceAAkey] = sourceAAdictionay[sourceAAkey].ClearPackage();
              }

              if (targetAAdictionary.Count > 0)
              {
                widget["AA"] = targetAAdictionary;
              }
            }
          }
        }

        nested = nested[PdfNames.Parent] as PdfCosDictionary;

        // A repeated ancestor ends the walk to prevent cycling. A null Parent also ends it through
        // the while condition.
        if (visited.Contains(nested))
        {
          nested = null;
        }
      }

      if (nameString != "")
      {
        // T receives the full dotted path built above, not the partial name that was found.
        widget["T"] = new PdfCosString(pathString);
      }
      else
      {
        widget = null;
      }

      return widget;
    }

    /// <summary>
    /// Walks a field array recursively and adds each terminal field to fieldCollection. Entries
    /// that are not dictionaries are skipped. Only the first kid is inspected to decide whether to
    /// descend.
    /// </summary>
    internal static void DisposeDialog(PdfCosArray fields, PdfFieldCollection fieldCollection, bool secondOption)
    {
      for (int i = 0; i < fields.Length; i++)
      {
        PdfCosDictionary widget = fields[i] as PdfCosDictionary;

        if (widget != null)
        {
          PdfCosArray kids = widget[PdfNames.Kids] as PdfCosArray;

          bool assignKids = kids != null && kids.Length > 0;
          if (assignKids)
          {
            PdfCosDictionary firstKid = kids[0] as PdfCosDictionary;

            if (firstKid != null)
            {
              string firstKidType = firstKid.BatchBuildMenuItem("FT", "");
              string firstKidName = firstKid.BatchBuildMenuItem("LN", "");

              // A first kid of type "Btn" with an empty LN marks the entry as a button whose kids
              // are widgets, so the entry is loaded as one field. Example: a radio group whose
              // first kid has FT "Btn" and no LN.
              if (firstKidType == "Btn" && firstKidName.Length == 0)
              {
                assignKids = false;
              }
            }
            else
            {
              assignKids = false;
            }
          }

          if (assignKids)
          {
            // Descends with the same collection and secondOption, so nested terminals are added in
            // array order, depth first.
            DisposeDialog(kids, fieldCollection, secondOption);
          }
          else
          {
            // Terminal fields are always built with firstOption false.
            PdfField field = LoadDialog(widget, false, secondOption);
            fieldCollection.LoadDialog(field);
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the field's Parent chain from its dotted LN and returns the topmost node. Example:
    /// "a.b.c" gives the field T "c" and creates nodes "b" (Kids [field]) and "a" (Kids [b]), and
    /// "a" is returned. An empty LN splits to one "" segment, so the field gets T "" and is
    /// returned unchanged otherwise.
    /// </summary>
    internal static PdfCosDictionary BatchBuildAction(PdfCosDictionary field)
    {
      string[] nameStrings = field.BatchBuildMenuItem("LN", "").Split(new char[] { '.' });

      PdfCosDictionary generated = field;
      field[PdfNames.T] = new PdfCosString(nameStrings[nameStrings.Length - 1]);

      for (int i = nameStrings.Length - 2; i >= 0; i--)
      {
        PdfCosDictionaryContainer widget = new PdfCosDictionaryContainer();
        widget[PdfNames.T] = new PdfCosString(nameStrings[i]);
        // Each child's Parent is set to the new node, while the returned topmost node gets no
        // Parent.
        generated[PdfNames.Parent] = widget;

        PdfCosArray kids = new PdfCosArray();
        kids.Add(generated);
        widget[PdfNames.Kids] = kids;

        generated = widget;
      }

      return generated;
    }

    /// <summary>
    /// Creates the PdfField subclass matching FT and Ff, passing both options through to its
    /// constructor unchanged.
    /// </summary>
    internal static PdfField LoadDialog(PdfCosDictionary fieldDictionary, bool firstOption, bool secondOption)
    {
      string nameString = fieldDictionary.BatchBuildMenuItem("LN", "");
      string typeString = fieldDictionary.BatchBuildMenuItem("FT", "");
      int flagsValue = fieldDictionary.TestBookmark("Ff", 0);

      PdfFieldType fieldType = GetFieldType(typeString, flagsValue);
      if (fieldType == PdfFieldType.Unknown)
      {
        // A widget without its own FT or Ff borrows its parent's type and also its parent's LN as
        // the name, even when that LN is empty.
        if (fieldDictionary[PdfNames.Parent] != null)
        {
          PdfCosDictionary parent = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
          if (parent != null)
          {
            nameString = parent.BatchBuildMenuItem("LN", "");
            string parentTypeString = parent.BatchBuildMenuItem("FT", "");
            int parentFlagsValue = parent.TestBookmark("Ff", 0);
            fieldType = GetFieldType(parentTypeString, parentFlagsValue);
          }
        }
      }

      // Each occurrence of this token in the name is turned into a '.'.
      nameString = nameString.Replace("_5B_3D_5D", ".");

      if (nameString == "")
      {
        // An empty name is replaced with a random GUID so each field still gets a distinct name.
        nameString = Guid.NewGuid().ToString();
      }

      PdfField field = null;
      switch (fieldType)
      {
        case PdfFieldType.TextBox:
          field = new PdfTextBoxField(nameString, fieldDictionary, firstOption, secondOption);
          break;

        case PdfFieldType.PushButton:
          field = new PdfPushButtonField(nameString, fieldDictionary, firstOption, secondOption);
          break;

        case PdfFieldType.CheckBox:
          field = new PdfCheckBoxField(nameString, fieldDictionary, firstOption, secondOption);
          break;

        case PdfFieldType.RadioButton:
          field = new PdfRadioButtonField(nameString, fieldDictionary, firstOption, secondOption);
          break;

        case PdfFieldType.ComboBox:
          field = new PdfComboBoxField(nameString, fieldDictionary, firstOption, secondOption);
          break;

        case PdfFieldType.ListBox:
          field = new PdfListBoxField(nameString, fieldDictionary, firstOption, secondOption);
          break;

        case PdfFieldType.Signature:
          field = new PdfSignatureField(nameString, fieldDictionary, firstOption, secondOption);
          break;

        case PdfFieldType.Unknown:
          field = new PdfField(nameString, fieldDictionary, firstOption, secondOption);
          break;
      }

      return field;
    }

    /// <summary>
    /// Maps FT and Ff to a field kind. The tests are independent, but for any typeName at most one
    /// of them matches. For "Btn", the 65536 bit wins outright. Otherwise, 32768 selects
    /// RadioButton and its absence selects CheckBox. Example: flags 49152 has 65536 clear and 32768
    /// set, so the result is RadioButton. For "Ch", 131072 selects ComboBox and otherwise ListBox.
    /// Any other type stays Unknown.
    /// </summary>
    private static PdfFieldType GetFieldType(string typeName, int flags)
    {
      PdfFieldType typeValue = PdfFieldType.Unknown;
      if (typeName == "Tx")
      {
        typeValue = PdfFieldType.TextBox;
      }
      if (typeName == "Btn" && (flags & 65536) == 65536)
      {
        typeValue = PdfFieldType.PushButton;
      }
      if (typeName == "Btn" && (flags & 65536) != 65536 && (flags & 32768) != 32768)
      {
        typeValue = PdfFieldType.CheckBox;
      }
      if (typeName == "Btn" && (flags & 65536) != 65536 && (flags & 32768) == 32768)
      {
        typeValue = PdfFieldType.RadioButton;
      }
      if (typeName == "Ch" && (flags & 131072) == 131072)
      {
        typeValue = PdfFieldType.ComboBox;
      }
      if (typeName == "Ch" && (flags & 131072) != 131072)
      {
        typeValue = PdfFieldType.ListBox;
      }
      if (typeName == "Sig")
      {
        typeValue = PdfFieldType.Signature;
      }

      return typeValue;
    }

    /// <summary>
    /// Returns a replacement font chosen by the state AddinFactory.PrintTeltanex gives for
    /// fontName. A null or empty name, state 0, or any unlisted state returns font unchanged.
    /// Replacements live in fontCache under keys that do not include the size, so later callers get
    /// the size of the font that first filled each entry.
    /// </summary>
    internal static PdfFont OpenAddin(PdfFont font, string fontName, Dictionary<string, object> fontCache)
    {
      PdfFont returnValue = font;
      if (!string.IsNullOrEmpty(fontName))
      {
        int state = AddinFactory.PrintTeltanex(fontName);

        switch (state)
        {
          case 0:
            break;
          case 1:
            PdfStandardFont standardFont = font as PdfStandardFont;
            if (standardFont != null)
            {
              // Helvetica's file is the default for any standard face not listed below.
              string filePath = "HelveticaTrueTypeFont.ttf";

              switch (standardFont.FontFace)
              {
                case PdfStandardFontFace.Helvetica:
                  filePath = "HelveticaTrueTypeFont.ttf";
                  break;
                case PdfStandardFontFace.Courier:
                  filePath = "CourierTrueTypeFont.ttf";
                  break;
                case PdfStandardFontFace.TimesRoman:
                  filePath = "TimesNewRomanTrueTypeFont.ttf";
                  break;
              }

              if (fontCache.ContainsKey("Standard_TrueType_Replacement" + filePath))
              {
                returnValue = fontCache["Standard_TrueType_Replacement" + filePath] as PdfTrueTypeFont;
                break;
              }

              // When no stream is obtained, the original standard font is returned and nothing is
              // cached.
              Stream trueTypeFontStream = OtfParser.BatchBuildAction(filePath, 0);

              if (trueTypeFontStream == null)
              {
                break;
              }

              returnValue = new PdfTrueTypeFont(trueTypeFontStream, 0, 10, true, true, null);
              // The new TrueType font takes the size of the font it replaces.
              returnValue.Size = font.Size;
              trueTypeFontStream = null;
              fontCache["Standard_TrueType_Replacement" + filePath] = returnValue;
              break;
            }

            PdfTrueTypeFont trueTypeFont = font as PdfTrueTypeFont;
            // Only TrueType fonts with BatchBuildReference set are replaced. They are cached per
            // RemoveNetwork value, using whatever EditDockingPane returns.
            if (trueTypeFont != null && trueTypeFont.BatchBuildReference)
            {
              if (fontCache.ContainsKey("Standard_TrueType_Replacement" + trueTypeFont.RemoveNetwork))
              {
                returnValue = fontCache["Standard_TrueType_Replacement" + trueTypeFont.RemoveNetwork] as PdfTrueTypeFont;
                break;
              }

              returnValue = trueTypeFont.EditDockingPane();
              fontCache["Standard_TrueType_Replacement" + trueTypeFont.RemoveNetwork] = returnValue;
            }
            break;
          case 3:

            // In states 2, 3 and 4, a font whose ShowResource is a BuilderResolver is kept as is.
            // Otherwise one shared ActivatorSite per state is created and cached.
            if (font.ShowResource != null && font.ShowResource is BuilderResolver)
            {
              returnValue = font;
              break;
            }

            if (fontCache.ContainsKey("Standard_SansSerif"))
            {
              returnValue = fontCache["Standard_SansSerif"] as ActivatorSite;
              break;
            }

            returnValue = new ActivatorSite(PathTree.propStoreLength, font.Size);
            fontCache["Standard_SansSerif"] = returnValue;

            break;
          case 4:

            if (font.ShowResource != null && font.ShowResource is BuilderResolver)
            {
              returnValue = font;
              break;
            }

            if (fontCache.ContainsKey("Standard_Serif"))
            {
              returnValue = fontCache["Standard_Serif"] as ActivatorSite;
              break;
            }

            returnValue = new ActivatorSite(PathTree.lastNames, font.Size);
            fontCache["Standard_Serif"] = returnValue;

            break;
          case 2:

            if (font.ShowResource != null && font.ShowResource is BuilderResolver)
            {
              returnValue = font;
              break;
            }

            if (fontCache.ContainsKey("Standard_Fixed_With"))
            {
              returnValue = fontCache["Standard_Fixed_With"] as ActivatorSite;
              break;
            }

            returnValue = new ActivatorSite(PathTree.previousGenerator, font.Size);
            fontCache["Standard_Fixed_With"] = returnValue;

            break;
        }
      }

      return returnValue;
    }

    /// <summary>
    /// Returns the annotation's normal appearance stream and marks it as a Form by setting Subtype
    /// on that stream in place. If AP is missing and an annotation object is given, GenerateAddin
    /// runs once and AP is read again. Returns null when no stream results.
    /// </summary>
    internal static PdfCosStream EnableForm(PdfAnnotation annotation, PdfCosDictionary annotationDictionary, bool generateOption)
    {
      PdfCosStream returnValue = null;

      PdfCosDictionary appearance = annotationDictionary[PdfNames.AP] as PdfCosDictionary;
      if (appearance == null && annotation != null)
      {
        annotation.GenerateAddin(generateOption);
        appearance = annotationDictionary[PdfNames.AP] as PdfCosDictionary;
      }

      if (appearance != null)
      {
        PdfCosDictionary appearanceN = appearance[PdfNames.N] as PdfCosDictionary;
        string appearanceNAS = annotationDictionary.GetKeyValueAsString(PdfNames.AS, "");
        // With a non-empty AS, N is treated as a state dictionary and the sub-entry named by AS is
        // used. Example: a checkbox whose AS names its checked state picks that stream.
        if (appearanceNAS != "" && appearanceN != null)
        {
          appearanceN = appearanceN[appearanceNAS] as PdfCosDictionary;
        }
        returnValue = appearanceN as PdfCosStream;
      }

      if (returnValue != null)
      {
        returnValue[PdfNames.Subtype] = PdfNames.Form;
      }

      return returnValue;
    }

    /// <summary>
    /// Flattens one widget into content. Unless the text check below skips it, it places the
    /// appearance as a Form XObject named FmN in the page resources, seeks content to its end and
    /// hands DialogDesigner the operators q, /Tx BMC, a scale-and-translate matrix, q, FmN Do, Q, Q
    /// and EMC.
    /// </summary>
    internal static void NavigateNode(PdfAnnotation annotation, PdfCosDictionary annotationDictionary, Stream content, bool skipEmptyText, bool inlineForm)
    {
      if (skipEmptyText)
      {
        // FT comes from the widget itself, or else from its parent. The parent's V is consulted
        // only when FT came from the parent.
        string fieldType = "";
        bool isParentExists = false;

        if (annotationDictionary[PdfNames.FT] != null)
        {
          fieldType = annotationDictionary.GetKeyValueAsString(PdfNames.FT, "");
        }
        else
        {
          PdfCosDictionary parent = annotationDictionary[PdfNames.Parent] as PdfCosDictionary;
          if (parent != null)
          {
            fieldType = parent.GetKeyValueAsString(PdfNames.FT, "");
            isParentExists = true;
          }
        }

        if (fieldType == "Tx")
        {
          string fieldValue = "";

          if (annotationDictionary[PdfNames.V] != null)
          {
            fieldValue = annotationDictionary.GetKeyValueAsString(PdfNames.V, "");

            if ((fieldValue == "") & isParentExists)
            {
              fieldValue = (annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
            }
          }
          else if (isParentExists)
          {
            fieldValue = (annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
          }

          // An empty text field is skipped when it has no MK, or when MK has neither a BG nor a BC
          // array, because nothing visible would be drawn.
          if (fieldValue == "")
          {
            PdfCosDictionary characteristics = annotationDictionary[PdfNames.MK] as PdfCosDictionary;

            if (characteristics == null)
            {
              return;
            }

            PdfCosArray backgroundColor = characteristics[PdfNames.BG] as PdfCosArray;
            PdfCosArray borderColor = characteristics[PdfNames.BC] as PdfCosArray;

            if (backgroundColor == null && borderColor == null)
            {
              return;
            }
          }
        }
      }

      PdfCosArray rectangle = annotationDictionary[PdfNames.Rect] as PdfCosArray;
      // Rect must be a 4-element array; otherwise nothing is written.
      if (rectangle == null || rectangle.Length != 4)
      {
        return;
      }

      double x1 = rectangle.GetElementAsNumber(0);
      double y1 = rectangle.GetElementAsNumber(1);
      double x2 = rectangle.GetElementAsNumber(2);
      double y2 = rectangle.GetElementAsNumber(3);

      // Normalizes Rect so reversed corners still give a positive origin, width and height.
      double origX = Math.Min(x1, x2);
      double origY = Math.Min(y1, y2);
      double origWidth = Math.Abs(x2 - x1);
      double origHeight = Math.Abs(y2 - y1);

      PdfCosStream form = EnableForm(annotation, annotationDictionary, true);

      // Zero-width or zero-height rectangles are skipped.
      if (form != null && origWidth > 0 && origHeight > 0)
      {
        PdfCosDictionary page = annotationDictionary[PdfNames.P] as PdfCosDictionary;
        // The annotation's P entry must be a page dictionary at this point.
        PdfCosDictionary pageResources = page[PdfNames.Resources] as PdfCosDictionary;

        if (pageResources == null)
        {
          // Page resources may be inherited. When an ancestor holds Resources, that shared
          // dictionary receives the XObject. Only when the whole chain has none does the page get
          // a new empty Resources dictionary.
          PdfCosDictionary currentAncesstor = page;
          PdfCosDictionary currentResources = currentAncesstor[PdfNames.Resources] as PdfCosDictionary;

          while (currentResources == null)
          {
            currentAncesstor = currentAncesstor[PdfNames.Parent] as PdfCosDictionary;

            if (currentAncesstor == null)
            {
              break;
            }

            currentResources = currentAncesstor[PdfNames.Resources] as PdfCosDictionary;

          }

          if (currentResources == null)
          {
            pageResources = new PdfCosDictionary();
            page[PdfNames.Resources] = pageResources;
          }
          else
          {
            pageResources = currentResources;
          }
        }


        PdfCosDictionary xObjects = pageResources[PdfNames.XObject] as PdfCosDictionary;
        if (xObjects == null)
        {
          xObjects = new PdfCosDictionary();
          pageResources[PdfNames.XObject] = xObjects;
        }

        // calculate transformation matrix
        double[] matrixValues = null;
        PdfMatrix pdfMatrix = new PdfMatrix();

        PdfCosArray matrixArray = form[PdfNames.Matrix] as PdfCosArray;
        if (matrixArray != null)
        {
          // A Matrix shorter than six numbers is padded with zeros and written back. Example: [1 0
          // 0 1] becomes [1 0 0 1 0 0]. Without a Matrix entry, the default-constructed PdfMatrix
          // is used.
          matrixValues = matrixArray.SaveTextFile();
          if (matrixValues.Length < 6)
          {
            double[] matrixValuesTemp = new double[6];
            Array.Copy(matrixValues, matrixValuesTemp, matrixValues.Length);
            matrixValues = matrixValuesTemp;
            form[PdfNames.Matrix] = new PdfCosArray(matrixValues);
          }
          pdfMatrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
        }

        PdfCosArray bbox = form[PdfNames.BBox] as PdfCosArray;

        if (bbox == null)
        {
          // A missing BBox is stored as the unit square [0 0 1 1].
          bbox = new PdfCosArray(new double[] { 0, 0, 1, 1 });
          form[PdfNames.BBox] = bbox;
        }

        double[] bboxValues = bbox.SaveTextFile();
        // The BBox transformed by the form matrix is mapped onto Rect. Example: BBox [0 0 100 20]
        // with Rect [50 700 250 740] gives scale 2 and 2, and translation 50 and 700. A degenerate
        // BBox gives a scale of 0.
        bboxValues = pdfMatrix.TransformRectangle(bboxValues[0], bboxValues[1], bboxValues[2], bboxValues[3]);
        double scaleX = bboxValues[2] == bboxValues[0] ? 0 : (origWidth) / (bboxValues[2] - bboxValues[0]);
        double scaleY = bboxValues[3] == bboxValues[1] ? 0 : (origHeight) / (bboxValues[3] - bboxValues[1]);
        double translateX = origX - bboxValues[0] * scaleX;
        double translateY = origY - bboxValues[1] * scaleY;

        long originalLength = content.Seek(0, SeekOrigin.End);

        DialogDesigner.SplitClient(content, "\nq\n/Tx BMC\n");
        // The six numbers are scaleX, 0, 0, scaleY, translateX and translateY, in that order.
        DialogDesigner.UncheckTemplate(content, new double[] { scaleX, 0, 0, scaleY, translateX, translateY });
        DialogDesigner.SplitClient(content, "\nq\n");

        // Picks the first unused FmN name; with Fm1 and Fm2 present, the form is stored as Fm3.
        int formNameNumber = 1;
        string formName = "Fm" + formNameNumber.ToString();
        while (xObjects[formName] != null)
        {
          formNameNumber++;
          formName = "Fm" + formNameNumber.ToString();
        }

        // This closes both q levels and the marked-content section opened above.
        DialogDesigner.SplitClient(content, formName + " Do\nQ\nQ\nEMC\n");
        xObjects[formName] = form;
      }
    }

    /// <summary>
    /// Same flattening as NavigateNode, but the appearance is generated with !inlineForm. When
    /// inlineForm is set and the form has a PdfCustomNames.logToken entry, the form's decoded
    /// content is copied straight into content and its fonts are merged into the page resources,
    /// instead of referencing an XObject. Both paths end with Q and EMC.
    /// </summary>
    internal static void CheckActivator(PdfAnnotation annotation, PdfCosDictionary annotationDictionary, Stream content, bool skipEmptyText, bool inlineForm)
    {
      if (skipEmptyText)
      {
        string fieldType = "";
        bool isParentExists = false;

        if (annotationDictionary[PdfNames.FT] != null)
        {
          fieldType = annotationDictionary.GetKeyValueAsString(PdfNames.FT, "");
        }
        else
        {
          PdfCosDictionary parent = annotationDictionary[PdfNames.Parent] as PdfCosDictionary;
          if (parent != null)
          {
            fieldType = parent.GetKeyValueAsString(PdfNames.FT, "");
            isParentExists = true;
          }
        }

        // For a text field, FT comes from the widget itself or from its parent. The parent's V is
        // read only when FT came from the parent.
        if (fieldType == "Tx")
        {
          string fieldValue = "";

          if (annotationDictionary[PdfNames.V] != null)
          {
            fieldValue = annotationDictionary.GetKeyValueAsString(PdfNames.V, "");
            if ((fieldValue == "") & isParentExists)
            {
              fieldValue = (annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
            }
          }
          else if (isParentExists)
          {
            fieldValue = (annotationDictionary[PdfNames.Parent] as PdfCosDictionary).GetKeyValueAsString(PdfNames.V, "");
          }

          // An empty text field is skipped when it has no MK, or when MK has neither a BG nor a BC
          // array.
          if (fieldValue == "")
          {
            PdfCosDictionary characteristics = annotationDictionary[PdfNames.MK] as PdfCosDictionary;

            if (characteristics == null)
            {
              return;
            }

            PdfCosArray backgroundColor = characteristics[PdfNames.BG] as PdfCosArray;
            PdfCosArray borderColor = characteristics[PdfNames.BC] as PdfCosArray;

            if (backgroundColor == null && borderColor == null)
            {
              return;
            }
          }
        }
      }

      PdfCosArray rectangle = annotationDictionary[PdfNames.Rect] as PdfCosArray;
      // Rect must be a 4-element array; otherwise nothing is written.
      if (rectangle == null || rectangle.Length != 4)
      {
        return;
      }

      double x1 = rectangle.GetElementAsNumber(0);
      double y1 = rectangle.GetElementAsNumber(1);
      double x2 = rectangle.GetElementAsNumber(2);
      double y2 = rectangle.GetElementAsNumber(3);

      // Normalizes Rect so reversed corners still give a positive origin, width and height.
      double origX = Math.Min(x1, x2);
      double origY = Math.Min(y1, y2);
      double origWidth = Math.Abs(x2 - x1);
      double origHeight = Math.Abs(y2 - y1);

      PdfCosStream form = EnableForm(annotation, annotationDictionary, !inlineForm);

      // Zero-width or zero-height rectangles are skipped.
      if (form != null && origWidth > 0 && origHeight > 0)
      {
        PdfCosDictionary page = annotationDictionary[PdfNames.P] as PdfCosDictionary;
        // The annotation's P entry must be a page dictionary at this point.
        PdfCosDictionary pageResources = page[PdfNames.Resources] as PdfCosDictionary;

        if (pageResources == null)
        {
          // Inherited Resources from the nearest ancestor are used directly; the page gets a new
          // empty Resources only when none is found.
          PdfCosDictionary currentAncesstor = page;
          PdfCosDictionary currentResources = currentAncesstor[PdfNames.Resources] as PdfCosDictionary;

          while (currentResources == null)
          {
            currentAncesstor = currentAncesstor[PdfNames.Parent] as PdfCosDictionary;

            if (currentAncesstor == null)
            {
              break;
            }

            currentResources = currentAncesstor[PdfNames.Resources] as PdfCosDictionary;

          }

          if (currentResources == null)
          {
            pageResources = new PdfCosDictionary();
            page[PdfNames.Resources] = pageResources;
          }
          else
          {
            pageResources = currentResources;
          }
        }
        PdfCosDictionary xObjects = pageResources[PdfNames.XObject] as PdfCosDictionary;
        if (xObjects == null)
        {
          xObjects = new PdfCosDictionary();
          pageResources[PdfNames.XObject] = xObjects;
        }

        // calculate transformation matrix
        double[] matrixValues = null;
        PdfMatrix pdfMatrix = new PdfMatrix();

        PdfCosArray matrixArray = form[PdfNames.Matrix] as PdfCosArray;
        if (matrixArray != null)
        {
          // A Matrix shorter than six numbers is padded with zeros and written back, for example
          // [1 0 0 1] becomes [1 0 0 1 0 0].
          matrixValues = matrixArray.SaveTextFile();
          if (matrixValues.Length < 6)
          {
            double[] matrixValuesTemp = new double[6];
            Array.Copy(matrixValues, matrixValuesTemp, matrixValues.Length);
            matrixValues = matrixValuesTemp;
            form[PdfNames.Matrix] = new PdfCosArray(matrixValues);
          }
          pdfMatrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
        }

        PdfCosArray bbox = form[PdfNames.BBox] as PdfCosArray;

        if (bbox == null)
        {
          // A missing BBox is stored as the unit square [0 0 1 1].
          bbox = new PdfCosArray(new double[] { 0, 0, 1, 1 });
          form[PdfNames.BBox] = bbox;
        }

        double[] bboxValues = bbox.SaveTextFile();
        // Example: BBox [0 0 100 20] under an identity matrix with Rect [50 700 250 740] gives
        // scale 2 and 2, and translation 50 and 700. A degenerate BBox gives a scale of 0.
        bboxValues = pdfMatrix.TransformRectangle(bboxValues[0], bboxValues[1], bboxValues[2], bboxValues[3]);
        double scaleX = bboxValues[2] == bboxValues[0] ? 0 : (origWidth) / (bboxValues[2] - bboxValues[0]);
        double scaleY = bboxValues[3] == bboxValues[1] ? 0 : (origHeight) / (bboxValues[3] - bboxValues[1]);
        double translateX = origX - bboxValues[0] * scaleX;
        double translateY = origY - bboxValues[1] * scaleY;

        long originalLength = content.Seek(0, SeekOrigin.End);

        DialogDesigner.SplitClient(content, "\nq\n/Tx BMC\n");
        DialogDesigner.UncheckTemplate(content, new double[] { scaleX, 0, 0, scaleY, translateX, translateY });
        DialogDesigner.SplitClient(content, "\nq\n");

        if (inlineForm && form[PdfCustomNames.logToken] != null)
        {
          // On the inline path, the form's own matrix is emitted as a cm operator unless the
          // matrix's LoadDialog property is true.
          if (!pdfMatrix.LoadDialog)
          {
            DialogDesigner.UncheckTemplate(content, new double[] { pdfMatrix.M11, pdfMatrix.M12, pdfMatrix.M21, pdfMatrix.M22, pdfMatrix.TX, pdfMatrix.TY });
            DialogDesigner.SplitClient(content, "cm\n");
          }
          form.DecodedStream.WriteTo(content);
          DialogDesigner.SplitClient(content, "\nQ\n");

          // The inline path needs the form to carry Resources with a Font dictionary. Its entries
          // are copied into the page Font dictionary, replacing same-named page fonts.
          PdfCosDictionary targetFormFonts = pageResources[PdfNames.Font] as PdfCosDictionary;
          if (targetFormFonts == null)
          {
            targetFormFonts = new PdfCosDictionary();
            pageResources[PdfNames.Font] = targetFormFonts;
          }

          PdfCosDictionary customFormFonts = ((form[PdfNames.Resources] as PdfCosDictionary)[PdfNames.Font] as PdfCosDictionary);
          foreach (string key in customFormFonts.Keys)
          {
            targetFormFonts[key] = customFormFonts[key];
          }
        }
        else
        {
          // Picks the first unused FmN name, for example Fm3 when Fm1 and Fm2 exist.
          int formNameNumber = 1;
          string formName = "Fm" + formNameNumber.ToString();
          while (xObjects[formName] != null)
          {
            formNameNumber++;
            formName = "Fm" + formNameNumber.ToString();
          }

          DialogDesigner.SplitClient(content, formName + " Do\nQ\n");
          xObjects[formName] = form;
        }


        // Closes the outer q and the marked-content section on both paths; each path has already
        // closed the inner q itself.
        DialogDesigner.SplitClient(content, "Q\nEMC\n");
      }
    }
  }
}

/*
 * Helpers for reading, restructuring and drawing interactive form fields held as raw COS
 * dictionaries. One group works on the field tree. It splits a field from its widget, looks up
 * inherited /DA values and fonts, collapses a field and its ancestors into one standalone
 * dictionary, and turns a dotted name back into a chain of parent nodes. HideRegistry walks the
 * /Kids hierarchy and hands each terminal node to RegisterView, which picks a typed PdfField from
 * /FT and /Ff. Allocate swaps a font for a cached substitute based on the text's classification,
 * and ClearStub and SelectBitmap append an annotation's normal appearance to a content stream as
 * positioned page content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MivaFen.Uwp
{
  /// <summary>
  /// All members are static; the public constructor holds no state, so the methods can be called in
  /// any order and share data only through the dictionaries passed in.
  /// </summary>
  class XmlFileSerializer
  {
    public XmlFileSerializer()
    {
    }

    /// <summary>
    /// Returns the widget dictionary for a field. A node with no /Kids, /Subtype /Widget and no /FT
    /// is treated as a field and widget in one and returned as is. Any other node gets a new widget
    /// appended to its /Kids (the array is created if absent), and the widget-level keys are moved
    /// onto it. The else branch returns null when the node is a dictionary but not a
    /// PdfCosDictionaryContainer.
    /// </summary>
    internal static Core.Cos.PdfCosDictionary ConnectDatabase(Core.Cos.PdfCosDictionary field)
    {
      string subtype = field.JoinForm("/Subtype", "");
      string fieldType = field.JoinForm("/FT", "");
      Core.Cos.PdfCosDictionaryContainer widget = null;
      Core.Cos.PdfCosArray kids = field[Core.PdfNames.Kids] as Core.Cos.PdfCosArray;
      if (kids != null || !(subtype == "/Widget") || !(fieldType == ""))
      {
        if (kids == null)
        {
          kids = new Core.Cos.PdfCosArray();
          field[Core.PdfNames.Kids] = (Core.Cos.PdfCosObject)kids;
        }
        widget = new Core.Cos.PdfCosDictionaryContainer();
        // These two entries are overwritten by the moves below whenever the field itself carries
        // /Type or /Subtype, since UnregisterClient copies the field's values over them.
        widget[Core.PdfNames.Type] = (Core.Cos.PdfCosObject)Core.PdfNames.Annot;
        widget[Core.PdfNames.Subtype] = (Core.Cos.PdfCosObject)Core.PdfNames.Widget;
        widget[Core.PdfNames.Parent] = (Core.Cos.PdfCosObject)field;
        kids.Add((Core.Cos.PdfCosObject)widget);
        // Each call removes the key from the field and sets it on the widget, so afterwards the
        // field keeps only field-level data, such as /T, /FT and /V, while /Rect, /AP, /MK and the
        // rest sit on the new kid.
        MivaFen.Uwp.XmlFileSerializer.UnregisterClient("/Type", field, widget);
        MivaFen.Uwp.XmlFileSerializer.UnregisterClient("/Subtype", field, widget);
        MivaFen.Uwp.XmlFileSerializer.UnregisterClient("/Rect", field, widget);
        MivaFen.Uwp.XmlFileSerializer.UnregisterClient("/AP", field, widget);
        MivaFen.Uwp.XmlFileSerializer.UnregisterClient("/A", field, widget);
        MivaFen.Uwp.XmlFileSerializer.UnregisterClient("/AA", field, widget);
        MivaFen.Uwp.XmlFileSerializer.UnregisterClient("/AS", field, widget);
        MivaFen.Uwp.XmlFileSerializer.UnregisterClient("/F", field, widget);
        MivaFen.Uwp.XmlFileSerializer.UnregisterClient("/MK", field, widget);
        MivaFen.Uwp.XmlFileSerializer.UnregisterClient("/BS", field, widget);
        MivaFen.Uwp.XmlFileSerializer.UnregisterClient("/P", field, widget);
      }
      else
        widget = field as Core.Cos.PdfCosDictionaryContainer;
      return widget;
    }

    /// <summary>
    /// Moves one entry from source to target. An absent key leaves both dictionaries untouched, so
    /// a value already on the target is not cleared.
    /// </summary>
    private static void UnregisterClient(string key, Core.Cos.PdfCosDictionary source, Core.Cos.PdfCosDictionary target)
    {
      Core.Cos.PdfCosObject value = source[key];
      if (value != null)
      {
        source[key] = (Core.Cos.PdfCosObject)null;
        target[key] = value;
      }
    }

    /// <summary>
    /// Resolves the default appearance string: it takes the field's own /DA, or the first non-empty
    /// /DA found walking up /Parent links, or "" if none is found. The walk stops early when a node
    /// lists itself as its own parent.
    /// </summary>
    internal static string EnableClient(Core.Cos.PdfCosDictionary field)
    {
      Core.Cos.PdfCosDictionary parent = field[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;
      string defaultAppearance = field.JoinForm("/DA", "");
      while (defaultAppearance == "" && parent != null)
      {
        defaultAppearance = parent.JoinForm("/DA", "");
        if ((object)parent == (object)parent[Core.PdfNames.Parent])
          break;
        parent = parent[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;
      }
      return defaultAppearance;
    }

    /// <summary>
    /// Finds the font dictionary for a resource name. It looks first in the field's /AP /N
    /// /Resources /Font. Then, trying fontName, /Helv and /Helvetica in that order, it walks the
    /// field and its ancestors' /DR /Font through RebuildDeployment. If nothing is found, it builds
    /// a Type1 font for the Helvetica or Courier name sets and returns null for any other name.
    /// </summary>
    internal static Core.Cos.PdfCosDictionary ToggleView(Core.Cos.PdfCosDictionary field, string fontName)
    {
      Core.Cos.PdfCosDictionary font = (Core.Cos.PdfCosDictionary)null;
      Core.Cos.PdfCosDictionary appearance = field[Core.PdfNames.AP] as Core.Cos.PdfCosDictionary;
      if (appearance != null)
      {
        Core.Cos.PdfCosDictionary normalAppearance = appearance[Core.PdfNames.N] as Core.Cos.PdfCosDictionary;
        if (normalAppearance != null)
        {
          Core.Cos.PdfCosDictionary resources = normalAppearance[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
          if (resources != null)
          {
            Core.Cos.PdfCosDictionary fonts = resources[Core.PdfNames.Font] as Core.Cos.PdfCosDictionary;
            if (fonts != null)
              font = fonts[fontName] as Core.Cos.PdfCosDictionary;
          }
        }
      }
      // Fallback order matters: a hit under /Helv or /Helvetica is accepted even when fontName was
      // something else, and the result is still stored under fontName below.
      string[] candidates = new string[3]
      {
        fontName,
        "/Helv",
        "/Helvetica"
      };
      int index = 0;
      // Set as soon as any walk moves past the field to an ancestor, and never reset for later
      // candidates. A font found on the field itself on a second pass still counts as inherited if
      // an earlier pass climbed.
      bool inherited = false;
      do
      {
        Core.Cos.PdfCosDictionary current = field;
        // When the /AP lookup already succeeded, this block is skipped and the loop exits on the
        // first pass with inherited still false.
        if (font == null)
        {
          // Guards the /Parent walk against cycles: reaching a node seen before ends the search
          // for this candidate.
          HashSet<Core.Cos.PdfCosDictionary> visited = new HashSet<Core.Cos.PdfCosDictionary>();
          while (current != null)
          {
            visited.Add(current);
            Core.Cos.PdfCosDictionary resources = current[Core.PdfNames.DR] as Core.Cos.PdfCosDictionary;
            if (resources != null)
            {
              Core.Cos.PdfCosDictionary fonts = resources[Core.PdfNames.Font] as Core.Cos.PdfCosDictionary;
              if (fonts != null)
                font = fonts.RebuildDeployment(candidates[index], null);
            }
            if (font != null)
              break;
            current = current[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;
            inherited = true;
            if (visited.Contains(current))
              break;
          }
        }
        if (font != null)
          break;
        ++index;
      }
      while (index != candidates.Length);
      // Only reached after every candidate failed. Names outside the two case lists fall through
      // and the method returns null.
      if (font == null)
      {
        switch (fontName)
        {
          case "/Arial":
          case "/ArialMT":
          case "/Helv":
          case "/Helvetica":
              // A freshly built Type1 dictionary with WinAnsiEncoding. It is returned but not
              // written into any /DR, unlike an inherited hit.
              font = (Core.Cos.PdfCosDictionary) new Core.Cos.PdfCosDictionaryContainer();
              font[Core.PdfNames.Type] = (Core.Cos.PdfCosObject)Core.PdfNames.Font;
              font[Core.PdfNames.Subtype] = (Core.Cos.PdfCosObject)Core.PdfNames.Type1;
              font[Core.PdfNames.Encoding] = (Core.Cos.PdfCosObject)Core.PdfNames.WinAnsiEncoding;
              font[Core.PdfNames.BaseFont] = (Core.Cos.PdfCosObject)Core.PdfNames.Helvetica;
              break;
          case "/Cour":
          case "/Courier":
              font = (Core.Cos.PdfCosDictionary) new Core.Cos.PdfCosDictionaryContainer();
              font[Core.PdfNames.Type] = (Core.Cos.PdfCosObject)Core.PdfNames.Font;
              font[Core.PdfNames.Subtype] = (Core.Cos.PdfCosObject)Core.PdfNames.Type1;
              font[Core.PdfNames.Encoding] = (Core.Cos.PdfCosObject)Core.PdfNames.WinAnsiEncoding;
              font[Core.PdfNames.BaseFont] = (Core.Cos.PdfCosObject)Core.PdfNames.Courier;
              break;
        }
      }
      else if (inherited)
      {
        // An inherited font is copied into the field's own /DR /Font under the requested name,
        // creating /DR and /Font as needed, so later lookups on this field find it without
        // climbing.
        Core.Cos.PdfCosDictionary resources = field[Core.PdfNames.DR] as Core.Cos.PdfCosDictionary;
        if (resources == null)
        {
          resources = new Core.Cos.PdfCosDictionary();
          field[Core.PdfNames.DR] = (Core.Cos.PdfCosObject)resources;
        }
        Core.Cos.PdfCosDictionary fonts = resources[Core.PdfNames.Font] as Core.Cos.PdfCosDictionary;
        if (fonts == null)
        {
          fonts = new Core.Cos.PdfCosDictionary();
          resources[Core.PdfNames.Font] = (Core.Cos.PdfCosObject)fonts;
        }
        fonts[fontName] = (Core.Cos.PdfCosObject)font;
      }
      return font;
    }

    /// <summary>
    /// Builds a standalone copy of a field with every inherited entry folded in and /T replaced by
    /// the fully qualified dotted name. Ancestors are merged from the nearest upward, and the walk
    /// stops at root, at a cycle, or when /Parent runs out. It returns null for a null field, or
    /// when neither the field nor any merged ancestor has an /FT.
    /// </summary>
    internal static Core.Cos.PdfCosDictionary CloseConnection(Core.Cos.PdfCosDictionary field, Core.Cos.PdfCosDictionary root)
    {
      if (field == null)
        return (Core.Cos.PdfCosDictionary)null;
      // The copy is what gets filled and returned; the original field's /Parent is still used to
      // drive the walk below.
      Core.Cos.PdfCosDictionaryContainer flattened = new Core.Cos.PdfCosDictionaryContainer(field);
      flattened[Core.PdfNames.Parent] = (Core.Cos.PdfCosObject)null;
      string fullName = field.JoinForm("/T", "");
      string fieldType = field.JoinForm("/FT", "");
      Core.Cos.PdfCosDictionary parent = field[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;
      HashSet<Core.Cos.PdfCosDictionary> visited = new HashSet<Core.Cos.PdfCosDictionary>();
      while (parent != null)
      {
        visited.Add(parent);
        // The root dictionary is excluded: its /T does not join the name and its keys are not
        // merged.
        if (parent != root)
        {
          // The nearest ancestor with a non-empty /FT supplies the type when the field has none.
          if (fieldType == "")
            fieldType = parent.JoinForm("/FT", "");
          string partialName = parent.JoinForm("/T", "");
          // An ancestor with no /T gets a random GUID as its name segment, and the copy's /Parent
          // is set to a string holding that GUID.
          if (partialName == "")
          {
            partialName = Guid.NewGuid().ToString();
            flattened[Core.PdfNames.Parent] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosString(partialName);
          }
          // Segments are prepended, so a field "city" under "address" under "form" yields
          // "form.address.city". An empty starting /T makes the first segment stand alone without
          // a leading dot.
          fullName = fullName != "" ? partialName + "." + fullName : partialName;
          foreach (string key in parent.Keys)
          {
            if (key != "/Kids" && key != "/Parent")
            {
              // Only missing keys are filled, so an entry from a nearer ancestor is never replaced
              // by a farther one. /Kids and /Parent are never copied.
              if (flattened[key] == null)
                flattened[key] = parent[key].EditView();
              else if (key == "/AA" || parent[Core.PdfNames.AA] != null)
              {
                // Action merging: the ancestor's /AA entries are written over any existing entry
                // of the same name. The loop runs again for every key already present on the copy
                // while the ancestor has /AA, so parent actions win over the field's own for that
                // trigger.
                Core.Cos.PdfCosDictionary actions = flattened[Core.PdfNames.AA] as Core.Cos.PdfCosDictionary;
                if (actions == null)
                  actions = new Core.Cos.PdfCosDictionary();
                Core.Cos.PdfCosDictionary parentActions = parent[Core.PdfNames.AA] as Core.Cos.PdfCosDictionary;
                foreach (string actionKey in parentActions.Keys)
                  actions[actionKey] = parentActions[actionKey].EditView();
                if (actions.Count > 0)
                  flattened[Core.PdfNames.AA] = (Core.Cos.PdfCosObject)actions;
              }
            }
          }
          // Advancing before the visited check means a /Parent loop ends the walk instead of
          // repeating a level.
          parent = parent[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;
          if (visited.Contains(parent))
            parent = (Core.Cos.PdfCosDictionary)null;
        }
        else
          break;
      }
      // A copy with no resolvable field type is dropped entirely, so callers must handle a null
      // result for pure widgets or containers.
      if (fieldType != "")
        flattened[Core.PdfNames.T] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosString(fullName);
      else
        flattened = (Core.Cos.PdfCosDictionaryContainer)null;
      return (Core.Cos.PdfCosDictionary)flattened;
    }

    /// <summary>
    /// Recursively registers every terminal field under the given /Kids or /Fields array. A node
    /// counts as a container only if its first kid is a dictionary that is not a nameless widget.
    /// Each terminal node is built by RegisterView with isNew false and added through
    /// collection.ExtractResource.
    /// </summary>
    internal static void HideRegistry(Core.Cos.PdfCosArray fields, Forms.PdfFieldCollection collection, bool fieldFlag)
    {
      for (int index = 0; index < fields.Length; ++index)
      {
        Core.Cos.PdfCosDictionary field = fields[index] as Core.Cos.PdfCosDictionary;
        if (field != null)
        {
          Core.Cos.PdfCosArray kids = field[Core.PdfNames.Kids] as Core.Cos.PdfCosArray;
          // Only the first kid is inspected: a node whose first kid is a widget without /T is
          // treated as a terminal field, even if later kids carry names.
          bool hasChildFields = kids != null && kids.Length != 0;
          if (hasChildFields)
          {
            Core.Cos.PdfCosDictionary firstKid = kids[0] as Core.Cos.PdfCosDictionary;
            if (firstKid != null)
            {
              string subtype = firstKid.JoinForm("/Subtype", "");
              string title = firstKid.JoinForm("/T", "");
              if (subtype == "/Widget" && title.Length == 0)
                hasChildFields = false;
            }
            else
              hasChildFields = false;
          }
          if (hasChildFields)
            MivaFen.Uwp.XmlFileSerializer.HideRegistry(kids, collection, fieldFlag);
          else
            collection.ExtractResource(MivaFen.Uwp.XmlFileSerializer.RegisterView(field, false, fieldFlag));
        }
      }
    }

    /// <summary>
    /// Turns a flat field with a dotted /T into a chain of new container nodes. For "a.b.c", the
    /// field's /T becomes "c", a node "b" gets /Kids [field], and a node "a" gets /Kids [b]. The
    /// topmost node "a" is returned, without a /Parent. A /T with no dot leaves a single part, so
    /// the field is returned with its /T unchanged.
    /// </summary>
    internal static Core.Cos.PdfCosDictionary RebuildActivity(Core.Cos.PdfCosDictionary field)
    {
      string[] parts = field.JoinForm("/T", "").Split(new char[1]
      {
        '.'
      });
      Core.Cos.PdfCosDictionary node = field;
      // Must run before the loop, because the field becomes the first child and keeps only the
      // last segment as its partial name.
      field[Core.PdfNames.T] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosString(parts[parts.Length - 1]);
      for (int index = parts.Length - 2; index >= 0; --index)
      {
        Core.Cos.PdfCosDictionaryContainer container = new Core.Cos.PdfCosDictionaryContainer();
        container[Core.PdfNames.T] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosString(parts[index]);
        node[Core.PdfNames.Parent] = (Core.Cos.PdfCosObject)container;
        Core.Cos.PdfCosArray kids = new Core.Cos.PdfCosArray();
        kids.Add((Core.Cos.PdfCosObject)node);
        container[Core.PdfNames.Kids] = (Core.Cos.PdfCosObject)kids;
        node = (Core.Cos.PdfCosDictionary)container;
      }
      return node;
    }

    internal static Forms.PdfField RegisterView(Core.Cos.PdfCosDictionary field, bool isNew, bool fieldFlag)
    {
      // Creates the typed field wrapper for a dictionary. When the dictionary's own /FT and /Ff
      // give an unknown type, it uses the parent's /T, /FT and /Ff, so a bare widget kid takes its
      // parent's name as well as its type.
      string title = field.JoinForm("/T", "");
      string typeName = field.JoinForm("/FT", "");
      int flags = field.HideIcon("/Ff", 0);
      Forms.PdfFieldType fieldType = MivaFen.Uwp.XmlFileSerializer.ExtractResource(typeName, flags);
      if (fieldType == Forms.PdfFieldType.Unknown && field[Core.PdfNames.Parent] != null)
      {
        Core.Cos.PdfCosDictionary parent = field[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;
        if (parent != null)
        {
          title = parent.JoinForm("/T", "");
          typeName = parent.JoinForm("/FT", "");
          flags = parent.HideIcon("/Ff", 0);
          fieldType = MivaFen.Uwp.XmlFileSerializer.ExtractResource(typeName, flags);
        }
      }
      // Every non-breaking space in the title becomes "€". An empty name is replaced by a new
      // GUID, so the field always has a non-empty name.
      string name = title.Replace("\u00A0", "€");
      if (name == "")
        name = Guid.NewGuid().ToString();
      Forms.PdfField pdfField = (Forms.PdfField)null;
      // Every value of the enum the classifier can return has a case, so pdfField is null only if
      // ExtractResource gains a new result without a matching case here.
      switch (fieldType)
      {
        case Forms.PdfFieldType.TextBox:
          pdfField = (Forms.PdfField)new Forms.PdfTextBoxField(name, field, isNew, fieldFlag);
          break;
        case Forms.PdfFieldType.ListBox:
          pdfField = (Forms.PdfField)new Forms.PdfListBoxField(name, field, isNew, fieldFlag);
          break;
        case Forms.PdfFieldType.ComboBox:
          pdfField = (Forms.PdfField)new Forms.PdfComboBoxField(name, field, isNew, fieldFlag);
          break;
        case Forms.PdfFieldType.PushButton:
          pdfField = (Forms.PdfField)new Forms.PdfPushButtonField(name, field, isNew, fieldFlag);
          break;
        case Forms.PdfFieldType.CheckBox:
          pdfField = (Forms.PdfField)new Forms.PdfCheckBoxField(name, field, isNew, fieldFlag);
          break;
        case Forms.PdfFieldType.RadioButton:
          pdfField = (Forms.PdfField)new Forms.PdfRadioButtonField(name, field, isNew, fieldFlag);
          break;
        case Forms.PdfFieldType.Signature:
          pdfField = (Forms.PdfField)new Forms.PdfSignatureField(name, field, isNew, fieldFlag);
          break;
        case Forms.PdfFieldType.Unknown:
          pdfField = new Forms.PdfField(name, field, isNew, fieldFlag);
          break;
      }
      return pdfField;
    }

    /// <summary>
    /// Maps /FT plus the /Ff bits to a field kind. For /Btn, bit 65536 set gives a push button;
    /// otherwise bit 32768 chooses radio button over check box. For /Ch, bit 131072 picks a combo
    /// box over a list box. /Tx and /Sig ignore the flags, and any other type name stays Unknown.
    /// </summary>
    private static Forms.PdfFieldType ExtractResource(string typeName, int flags)
    {
      Forms.PdfFieldType pdfFieldType = Forms.PdfFieldType.Unknown;
      bool isText = typeName == "/Tx";
      if (isText)
        pdfFieldType = Forms.PdfFieldType.TextBox;
      if (typeName == "/Btn" && (flags & 65536) == 65536)
        pdfFieldType = Forms.PdfFieldType.PushButton;
      // Example: /Btn with /Ff 49152 (32768 + 16384) has bit 65536 clear and bit 32768 set, so it
      // falls to the radio button test below.
      if (typeName == "/Btn" && (flags & 65536) != 65536 && (flags & 32768) != 32768)
        pdfFieldType = Forms.PdfFieldType.CheckBox;
      if (typeName == "/Btn" && (flags & 65536) != 65536 && (flags & 32768) == 32768)
        pdfFieldType = Forms.PdfFieldType.RadioButton;
      if (typeName == "/Ch" && (flags & 131072) == 131072)
        pdfFieldType = Forms.PdfFieldType.ComboBox;
      if (typeName == "/Ch" && (flags & 131072) != 131072)
        pdfFieldType = Forms.PdfFieldType.ListBox;
      bool isSignature = typeName == "/Sig";
      if (isSignature)
        pdfFieldType = Forms.PdfFieldType.Signature;
      return pdfFieldType;
    }

    /// <summary>
    /// Chooses the font to draw the given text with. Null or empty text, a classification of 0, or
    /// any value outside 1 to 4 returns the input font. Substitutes are stored in fontCache under
    /// "Font:" plus a key, so one instance is shared across calls that pass the same dictionary.
    /// </summary>
    internal static Graphics.PdfFont Allocate(Graphics.PdfFont font, string text, Dictionary<string, object> fontCache)
    {
      Graphics.PdfFont result = font;
      if (!string.IsNullOrEmpty(text))
      {
        switch (MivaFen.Uwp.DialogLayout.ConnectDatabase(text))
        {
          case 0:
            result = font;
            break;
          case 1:
            // Standard fonts are swapped for a TrueType font loaded from OtfParser, using the face
            // to choose the key. Faces other than Helvetica, Courier and TimesRoman default to the
            // "Arial" key.
            Graphics.PdfStandardFont standardFont = font as Graphics.PdfStandardFont;
            if (standardFont != null)
            {
              string key = "Arial";
              switch (standardFont.FontFace)
              {
                case Graphics.PdfStandardFontFace.Helvetica:
                  key = "Arial";
                  break;
                case Graphics.PdfStandardFontFace.Courier:
                  key = "Courier New";
                  break;
                case Graphics.PdfStandardFontFace.TimesRoman:
                  key = "Times New Roman";
                  break;
              }
              // A cache hit is returned as stored; its Size is not updated to the current
              // font.Size.
              if (fontCache.ContainsKey("Font:" + key))
              {
                result = fontCache["Font:" + key] as Graphics.PdfTrueTypeFont;
                break;
              }
              Stream fontStream = Graphics.Fonts.Otf.OtfParser.RegisterView(key, 0);
              // No font stream for the key leaves result as the original font and caches nothing,
              // so the next call retries the load.
              if (fontStream == null)
                break;
              Graphics.PdfTrueTypeFont trueTypeFont = new Graphics.PdfTrueTypeFont(fontStream, 0, 10.0, true, true, (Graphics.PdfTrueTypeFontFeatures)null);
              trueTypeFont.Size = font.Size;
              result = (Graphics.PdfFont)trueTypeFont;
              fontCache["Font:" + key] = (object)result;
              break;
            }
            Graphics.PdfTrueTypeFont sourceTrueTypeFont = font as Graphics.PdfTrueTypeFont;
            // A TrueType font with ShowPlugin set is replaced by the UncheckConnection result,
            // cached under its SortWindow value. TrueType fonts without the flag, and fonts of
            // other kinds, are returned unchanged.
            if (sourceTrueTypeFont != null && sourceTrueTypeFont.ShowPlugin)
            {
              if (fontCache.ContainsKey("Font:" + sourceTrueTypeFont.SortWindow))
              {
                result = fontCache["Font:" + sourceTrueTypeFont.SortWindow] as Graphics.PdfTrueTypeFont;
                break;
              }
              result = (Graphics.PdfFont)sourceTrueTypeFont.UncheckConnection();
              fontCache["Font:" + sourceTrueTypeFont.SortWindow] = (object)result;
              break;
            }
            break;
          case 2:
            // Cases 2 to 4 follow the same pattern: a font whose SplitAssistant is an ImageLayout
            // is kept. Otherwise one RegistryService per case, built from a ConditionInfo value at
            // the current size, is created once and reused.
            if (font.SplitAssistant != null && font.SplitAssistant is MivaFen.Uwp.ImageLayout)
            {
              result = font;
              break;
            }
            if (fontCache.ContainsKey("Font:HanyangSystemsGothicMedium"))
            {
              result = fontCache["Font:HanyangSystemsGothicMedium"] as MivaFen.Uwp.RegistryService;
              break;
            }
            MivaFen.Uwp.RegistryService koreanFont = new MivaFen.Uwp.RegistryService(MivaFen.Uwp.ConditionInfo.nextVersion, font.Size);
            result = (Graphics.PdfFont)koreanFont;
            fontCache["Font:HanyangSystemsGothicMedium"] = (object)result;
            break;
          case 3:
            if (font.SplitAssistant != null && font.SplitAssistant is MivaFen.Uwp.ImageLayout)
            {
              result = font;
              break;
            }
            if (fontCache.ContainsKey("Font:SinoTypeSongLight"))
            {
              result = fontCache["Font:SinoTypeSongLight"] as MivaFen.Uwp.RegistryService;
              break;
            }
            MivaFen.Uwp.RegistryService chineseFont = new MivaFen.Uwp.RegistryService(MivaFen.Uwp.ConditionInfo.userDataHandle, font.Size);
            result = (Graphics.PdfFont)chineseFont;
            fontCache["Font:SinoTypeSongLight"] = (object)result;
            break;
          case 4:
            if (font.SplitAssistant != null && font.SplitAssistant is MivaFen.Uwp.ImageLayout)
            {
              result = font;
              break;
            }
            if (fontCache.ContainsKey("Font:KozMinProVIRegular"))
            {
              result = fontCache["Font:KozMinProVIRegular"] as MivaFen.Uwp.RegistryService;
              break;
            }
            MivaFen.Uwp.RegistryService japaneseFont = new MivaFen.Uwp.RegistryService(MivaFen.Uwp.ConditionInfo.childContainer, font.Size);
            result = (Graphics.PdfFont)japaneseFont;
            fontCache["Font:KozMinProVIRegular"] = (object)result;
            break;
        }
      }
      return result;
    }

    /// <summary>
    /// Returns the stream for an annotation's normal appearance. If /AP is missing and an
    /// annotation object is supplied, it calls CleanContext(refresh) first and reads /AP again.
    /// With a non-empty /AS, the state's sub-entry of /N is used instead. The result is null when
    /// that entry is missing or is not a stream.
    /// </summary>
    internal static Core.Cos.PdfCosStream RemoveProject(Annotations.PdfAnnotation annotation, Core.Cos.PdfCosDictionary annotationDictionary, bool refresh)
    {
      Core.Cos.PdfCosStream appearanceStream = (Core.Cos.PdfCosStream)null;
      Core.Cos.PdfCosDictionary appearance = annotationDictionary[Core.PdfNames.AP] as Core.Cos.PdfCosDictionary;
      if (appearance == null && annotation != null)
      {
        annotation.CleanContext(refresh);
        appearance = annotationDictionary[Core.PdfNames.AP] as Core.Cos.PdfCosDictionary;
      }
      if (appearance != null)
      {
        Core.Cos.PdfCosDictionary normalAppearance = appearance[Core.PdfNames.N] as Core.Cos.PdfCosDictionary;
        string state = annotationDictionary.GetKeyValueAsString(Core.PdfNames.AS, "");
        if (state != "" && normalAppearance != null)
          normalAppearance = normalAppearance[state] as Core.Cos.PdfCosDictionary;
        appearanceStream = normalAppearance as Core.Cos.PdfCosStream;
      }
      // The stream is marked as a form XObject so it can be invoked with Do from page content.
      if (appearanceStream != null)
        appearanceStream[Core.PdfNames.Subtype] = (Core.Cos.PdfCosObject)Core.PdfNames.Form;
      return appearanceStream;
    }

    /// <summary>
    /// Appends drawing commands for an annotation's appearance to the page content stream output,
    /// registering the appearance under a fresh /AnN name in the page's XObject resources. It
    /// returns without writing anything when the skip test, the /Rect, the appearance, the page or
    /// the resources prevent drawing. The inlineContent argument does not affect this method; its
    /// appearance lookup always passes refresh true.
    /// </summary>
    internal static void ClearStub(Annotations.PdfAnnotation annotation, Core.Cos.PdfCosDictionary annotationDictionary, Stream output, bool skipEmpty, bool inlineContent)
    {
      // With skipEmpty, a text field whose value is empty, on the widget or its parent, is skipped
      // unless its /MK has a /BG or /BC array, so nothing visible would be lost.
      if (skipEmpty)
      {
        bool inheritedType = false;
        string fieldType = "";
        if (annotationDictionary[Core.PdfNames.FT] != null)
        {
          fieldType = annotationDictionary.GetKeyValueAsString(Core.PdfNames.FT, "");
        }
        else
        {
          Core.Cos.PdfCosDictionary parentField = annotationDictionary[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;
          if (parentField != null)
          {
            fieldType = parentField.GetKeyValueAsString(Core.PdfNames.FT, "");
            inheritedType = true;
          }
        }
        // /FT and /V fall back to the parent only one level up, which fits a widget kid under its
        // field.
        if (fieldType == "/Tx")
        {
          string value = "";
          if (annotationDictionary[Core.PdfNames.V] != null)
          {
            value = annotationDictionary.GetKeyValueAsString(Core.PdfNames.V, "");
            if (value == "" && inheritedType)
              value = (annotationDictionary[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary).GetKeyValueAsString(Core.PdfNames.V, "");
          }
          else if (inheritedType)
            value = (annotationDictionary[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary).GetKeyValueAsString(Core.PdfNames.V, "");
          bool isEmpty = value == "";
          if (isEmpty)
          {
            Core.Cos.PdfCosDictionary characteristics = annotationDictionary[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;
            if (characteristics == null)
              return;
            bool noBackground = characteristics[Core.PdfNames.BG] as Core.Cos.PdfCosArray == null;
            bool noBorder = characteristics[Core.PdfNames.BC] as Core.Cos.PdfCosArray == null;
            if (noBackground & noBorder)
              return;
          }
        }
      }
      // Anything other than exactly four numbers in /Rect makes the annotation unplaceable and
      // ends the method early.
      Core.Cos.PdfCosArray rectangle = annotationDictionary[Core.PdfNames.Rect] as Core.Cos.PdfCosArray;
      if (rectangle == null || rectangle.Length != 4)
        return;
      double x1 = rectangle.GetElementAsNumber(0);
      double y1 = rectangle.GetElementAsNumber(1);
      double x2 = rectangle.GetElementAsNumber(2);
      double y2 = rectangle.GetElementAsNumber(3);
      // Normalises corners given in any order. Example: /Rect [300 250 100 200] gives left 100,
      // bottom 200, width 200, height 50.
      double left = Math.Min(x1, x2);
      double bottom = Math.Min(y1, y2);
      double width = Math.Abs(x2 - x1);
      double height = Math.Abs(y2 - y1);
      Core.Cos.PdfCosStream appearance = MivaFen.Uwp.XmlFileSerializer.RemoveProject(annotation, annotationDictionary, true);
      if (appearance == null || width <= 0.0 || height <= 0.0)
        return;
      // /P is the page to draw on; without it there are no resources to register the XObject in,
      // so nothing is written.
      Core.Cos.PdfCosDictionary page = annotationDictionary[Core.PdfNames.P] as Core.Cos.PdfCosDictionary;
      if (page == null)
        return;
      Core.Cos.PdfCosDictionary resources = page[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
      if (resources == null)
      {
        Core.Cos.PdfCosDictionary node = page;
        Core.Cos.PdfCosDictionary inheritedResources;
        // Climbs the page tree through /Parent for inherited /Resources. When an ancestor supplies
        // them, the new XObject is added to that shared dictionary, which other pages inheriting
        // it also see.
        for (inheritedResources = node[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary; inheritedResources == null; inheritedResources = node[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary)
        {
          node = node[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;
          if (node == null)
            break;
        }
        // With no resources anywhere up the chain, a new empty /Resources is attached to the page
        // itself.
        if (inheritedResources == null)
        {
          resources = new Core.Cos.PdfCosDictionary();
          page[Core.PdfNames.Resources] = (Core.Cos.PdfCosObject)resources;
        }
        else
          resources = inheritedResources;
      }
      Core.Cos.PdfCosDictionary xObjects = resources[Core.PdfNames.XObject] as Core.Cos.PdfCosDictionary;
      if (xObjects == null)
      {
        xObjects = new Core.Cos.PdfCosDictionary();
        resources[Core.PdfNames.XObject] = (Core.Cos.PdfCosObject)xObjects;
      }
      double[] coordinates = (double[])null;
      Graphics.PdfMatrix pdfMatrix = new Graphics.PdfMatrix();
      // A /Matrix shorter than six numbers is padded with zeros and written back, so the stored
      // matrix and the one used for layout stay the same.
      if (appearance[Core.PdfNames.Matrix] is Core.Cos.PdfCosArray matrixArray)
      {
        coordinates = matrixArray.DisableDeployment();
        if (coordinates.Length < 6)
        {
          double[] destinationArray = new double[6];
          Array.Copy((Array)coordinates, (Array)destinationArray, coordinates.Length);
          coordinates = destinationArray;
          appearance[Core.PdfNames.Matrix] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosArray(coordinates);
        }
        pdfMatrix = new Graphics.PdfMatrix(coordinates[0], coordinates[1], coordinates[2], coordinates[3], coordinates[4], coordinates[5]);
      }
      // A missing /BBox defaults to the unit square [0 0 1 1] and is stored on the appearance.
      if (!(appearance[Core.PdfNames.BBox] is Core.Cos.PdfCosArray boundingBox))
      {
        boundingBox = new Core.Cos.PdfCosArray(new double[4]
        {
          0.0,
          0.0,
          1.0,
          1.0
        });
        appearance[Core.PdfNames.BBox] = (Core.Cos.PdfCosObject)boundingBox;
      }
      // The box is transformed by the form matrix, and the result is stretched onto the rectangle.
      // Example: /Rect [100 200 300 250] with identity matrix and /BBox [0 0 100 25] gives scale 2
      // and 2 with offset 100, 200. A zero-width or zero-height box gives scale 0 on that axis.
      double[] box = boundingBox.DisableDeployment();
      double[] bounds = pdfMatrix.TransformRectangle(box[0], box[1], box[2], box[3]);
      double scaleX = bounds[2] == bounds[0] ? 0.0 : width / (bounds[2] - bounds[0]);
      double scaleY = bounds[3] == bounds[1] ? 0.0 : height / (bounds[3] - bounds[1]);
      double offsetX = left - bounds[0] * scaleX;
      double offsetY = bottom - bounds[1] * scaleY;
      // Commands are always appended at the end of the stream, whatever its current position.
      output.Seek(0L, SeekOrigin.End);
      MivaFen.Uwp.ControlFactory.UnregisterClient(output, "q ");
      MivaFen.Uwp.ControlFactory.EnableClient(output, new double[6]
      {
        scaleX,
        0.0,
        0.0,
        scaleY,
        offsetX,
        offsetY
      });
      MivaFen.Uwp.ControlFactory.UnregisterClient(output, " cm ");
      // Picks the first name /An1, /An2 and so on not yet in /XObject, so earlier appearances on
      // the same page are never overwritten.
      int index = 1;
      string xObjectName = "/An" + index.ToString();
      for (; xObjects[xObjectName] != null; xObjectName = "/An" + index.ToString())
        ++index;
      // The placement matrix is written inside q ... Q between "q " and " cm ", so it affects only
      // this Do and not later content.
      MivaFen.Uwp.ControlFactory.UnregisterClient(output, xObjectName + " Do Q\n");
      xObjects[xObjectName] = (Core.Cos.PdfCosObject)appearance;
    }

    /// <summary>
    /// Works like ClearStub, but inlineContent changes two things. The appearance lookup passes
    /// refresh as !inlineContent. An appearance carrying the firstOptions custom key is written
    /// straight into output, instead of being registered and invoked with Do. Both branches write
    /// inside one q ... Q pair, closed by the final write.
    /// </summary>
    internal static void SelectBitmap(Annotations.PdfAnnotation annotation, Core.Cos.PdfCosDictionary annotationDictionary, Stream output, bool skipEmpty, bool inlineContent)
    {
      if (skipEmpty)
      {
        bool inheritedType = false;
        string fieldType = "";
        if (annotationDictionary[Core.PdfNames.FT] != null)
        {
          fieldType = annotationDictionary.GetKeyValueAsString(Core.PdfNames.FT, "");
        }
        else
        {
          Core.Cos.PdfCosDictionary parentField = annotationDictionary[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;
          if (parentField != null)
          {
            fieldType = parentField.GetKeyValueAsString(Core.PdfNames.FT, "");
            inheritedType = true;
          }
        }
        if (fieldType == "/Tx")
        {
          string value = "";
          if (annotationDictionary[Core.PdfNames.V] != null)
          {
            value = annotationDictionary.GetKeyValueAsString(Core.PdfNames.V, "");
            if (value == "" && inheritedType)
              value = (annotationDictionary[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary).GetKeyValueAsString(Core.PdfNames.V, "");
          }
          else if (inheritedType)
            value = (annotationDictionary[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary).GetKeyValueAsString(Core.PdfNames.V, "");
          bool isEmpty = value == "";
          if (isEmpty)
          {
            Core.Cos.PdfCosDictionary characteristics = annotationDictionary[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;
            if (characteristics == null)
              return;
            bool noBackground = characteristics[Core.PdfNames.BG] as Core.Cos.PdfCosArray == null;
            bool noBorder = characteristics[Core.PdfNames.BC] as Core.Cos.PdfCosArray == null;
            if (noBackground & noBorder)
              return;
          }
        }
      }
      Core.Cos.PdfCosArray rectangle = annotationDictionary[Core.PdfNames.Rect] as Core.Cos.PdfCosArray;
      if (rectangle == null || rectangle.Length != 4)
        return;
      double x1 = rectangle.GetElementAsNumber(0);
      double y1 = rectangle.GetElementAsNumber(1);
      double x2 = rectangle.GetElementAsNumber(2);
      double y2 = rectangle.GetElementAsNumber(3);
      double left = Math.Min(x1, x2);
      double bottom = Math.Min(y1, y2);
      double width = Math.Abs(x2 - x1);
      double height = Math.Abs(y2 - y1);
      Core.Cos.PdfCosStream appearance = MivaFen.Uwp.XmlFileSerializer.RemoveProject(annotation, annotationDictionary, !inlineContent);
      if (appearance == null || width <= 0.0 || height <= 0.0)
        return;
      Core.Cos.PdfCosDictionary page = annotationDictionary[Core.PdfNames.P] as Core.Cos.PdfCosDictionary;
      if (page == null)
        return;
      Core.Cos.PdfCosDictionary resources = page[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
      if (resources == null)
      {
        Core.Cos.PdfCosDictionary node;
        Core.Cos.PdfCosDictionary inheritedResources;
        for (node = page, inheritedResources = node[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary; inheritedResources == null; inheritedResources = node[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary)
        {
          node = node[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;
          if (node == null)
            break;
        }
        if (inheritedResources == null)
        {
          resources = new Core.Cos.PdfCosDictionary();
          page[Core.PdfNames.Resources] = (Core.Cos.PdfCosObject)resources;
        }
        else
          resources = inheritedResources;
      }
      Core.Cos.PdfCosDictionary xObjects = resources[Core.PdfNames.XObject] as Core.Cos.PdfCosDictionary;
      if (xObjects == null)
      {
        xObjects = new Core.Cos.PdfCosDictionary();
        resources[Core.PdfNames.XObject] = (Core.Cos.PdfCosObject)xObjects;
      }
      double[] coordinates = (double[])null;
      Graphics.PdfMatrix pdfMatrix = new Graphics.PdfMatrix();
      if (appearance[Core.PdfNames.Matrix] is Core.Cos.PdfCosArray matrixArray)
      {
        coordinates = matrixArray.DisableDeployment();
        if (coordinates.Length < 6)
        {
          double[] destinationArray = new double[6];
          Array.Copy((Array)coordinates, (Array)destinationArray, coordinates.Length);
          coordinates = destinationArray;
          appearance[Core.PdfNames.Matrix] = (Core.Cos.PdfCosObject)new Core.Cos.PdfCosArray(coordinates);
        }
        pdfMatrix = new Graphics.PdfMatrix(coordinates[0], coordinates[1], coordinates[2], coordinates[3], coordinates[4], coordinates[5]);
      }
      if (!(appearance[Core.PdfNames.BBox] is Core.Cos.PdfCosArray boundingBox))
      {
        boundingBox = new Core.Cos.PdfCosArray(new double[4]
        {
          0.0,
          0.0,
          1.0,
          1.0
        });
        appearance[Core.PdfNames.BBox] = (Core.Cos.PdfCosObject)boundingBox;
      }
      double[] box = boundingBox.DisableDeployment();
      double[] bounds = pdfMatrix.TransformRectangle(box[0], box[1], box[2], box[3]);
      double scaleX = bounds[2] == bounds[0] ? 0.0 : width / (bounds[2] - bounds[0]);
      double scaleY = bounds[3] == bounds[1] ? 0.0 : height / (bounds[3] - bounds[1]);
      double offsetX = left - bounds[0] * scaleX;
      double offsetY = bottom - bounds[1] * scaleY;
      output.Seek(0L, SeekOrigin.End);
      MivaFen.Uwp.ControlFactory.UnregisterClient(output, "q ");
      MivaFen.Uwp.ControlFactory.EnableClient(output, new double[6]
      {
        scaleX,
        0.0,
        0.0,
        scaleY,
        offsetX,
        offsetY
      });
      MivaFen.Uwp.ControlFactory.UnregisterClient(output, " cm ");
      // Appearances without the custom key always go through the XObject branch, even when
      // inlineContent is set.
      if (inlineContent && appearance[(Core.Cos.PdfCosName)Core.PdfCustomNames.firstOptions] != null)
      {
        // The form's own matrix is emitted after the placement cm, so it applies to the content
        // first, as Do would apply it. The call is skipped when pdfMatrix.ExtractResource is true.
        if (!pdfMatrix.ExtractResource)
        {
          MivaFen.Uwp.ControlFactory.EnableClient(output, new double[6]
          {
            pdfMatrix.M11,
            pdfMatrix.M12,
            pdfMatrix.M21,
            pdfMatrix.M22,
            pdfMatrix.TX,
            pdfMatrix.TY
          });
          MivaFen.Uwp.ControlFactory.UnregisterClient(output, " cm\n");
        }
        // The decoded content is copied verbatim, so any resource names it uses must resolve on
        // the page. This is why its fonts are merged into the page's /Font next.
        appearance.DecodedStream.WriteTo(output);
        // Fonts are copied by name into the page's /Font, created if absent. A page font with the
        // same name is replaced, and only /Font entries are carried over, not other resource
        // kinds.
        Core.Cos.PdfCosDictionary pageFonts = resources[Core.PdfNames.Font] as Core.Cos.PdfCosDictionary;
        if (pageFonts == null)
        {
          pageFonts = new Core.Cos.PdfCosDictionary();
          resources[Core.PdfNames.Font] = (Core.Cos.PdfCosObject)pageFonts;
        }
        Core.Cos.PdfCosDictionary appearanceFonts = (appearance[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary)?[Core.PdfNames.Font] as Core.Cos.PdfCosDictionary;
        if (appearanceFonts != null)
        foreach (string key in appearanceFonts.Keys)
          pageFonts[key] = appearanceFonts[key];
      }
      else
      {
        // Same naming scheme as ClearStub. The Q is written after both branches, so this Do
        // carries only a newline.
        int index = 1;
        string xObjectName = "/An" + index.ToString();
        for (; xObjects[xObjectName] != null; xObjectName = "/An" + index.ToString())
          ++index;
        MivaFen.Uwp.ControlFactory.UnregisterClient(output, xObjectName + " Do\n");
        xObjects[xObjectName] = (Core.Cos.PdfCosObject)appearance;
      }
      // Closes the q opened before the placement matrix, on both the inline and the XObject path.
      MivaFen.Uwp.ControlFactory.UnregisterClient(output, "Q\n");
    }
  }
}

/*
 * Builds ConditionSettings objects that describe a PDF font for rendering, starting from its COS
 * font dictionary. JoinMemory handles fonts addressed by single-byte codes with
 * Widths/FirstChar/LastChar, UpdateGroup handles fonts built from DescendantFonts, and
 * DisposeDrive handles fonts whose glyphs come from CharProcs. Each path resolves a font program
 * through ReferenceContext.RegisterOutline, mostly via JoinSymbol's priority chain of substitution
 * entries, embedded FontFile streams and name lookups. It then fills code-to-glyph ids in
 * ShowMenuItem and width ranges in LoadPackage. The PdfFontSubstitution argument is shared state:
 * its JoinSymbol dictionary caches the ConditionSettings first loaded for each substitution key,
 * so later fonts reuse that InsertClient.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Has no fields; all members are static and pass results through the ConditionSettings they
    /// fill in.
    /// </summary>
    internal class EditorProvider
    {

        #region [.members.]

        #region [.private static methods.]

        #region [.JoinMemory.]
        /// <summary>
        /// Entry point for fonts whose codes are single bytes. When a FontDescriptor exists, the
        /// font program is resolved through JoinSymbol. Otherwise it is looked up by BaseFont name
        /// alone. JoinSelection and EditMethod then add the code-to-glyph table and the widths.
        /// Returns null when no font program could be obtained. The substitution object may be
        /// null; JoinSymbol checks it before every use.
        /// </summary>
        internal static ConditionSettings JoinMemory(PdfCosDictionary userDataCollection, PdfFontSubstitution urlDisposed)
        {
          var propertyRectangle = userDataCollection.GetKeyValueAsString(PdfNames.BaseFont, "");
          var kind = userDataCollection.GetKeyValueAsString(PdfNames.Subtype, "");
          // Only a dictionary-valued Encoding is kept here; a name-valued Encoding leaves this
          // null, which later counts as "no encoding dictionary" in the CheckStub call.
          var iveIdentified = userDataCollection[PdfNames.Encoding] as PdfCosDictionary;
          ConditionSettings userConfiguration = new ConditionSettings();
          PdfCosDictionary tablesUi = userDataCollection[PdfNames.FontDescriptor] as PdfCosDictionary;
          if (tablesUi != null)
          {
            JoinSymbol(userConfiguration, tablesUi, propertyRectangle, kind, false, urlDisposed);
          }
          else
          {
            // For this one BaseFont value the encoding dictionary is disregarded, so CheckStub is
            // called with its last flag set to true, as if no dictionary were present.
            if (propertyRectangle == PathAttribute.UpdateGroup(36658))
            {
              iveIdentified = null;
            }
            CheckStub(userConfiguration, propertyRectangle, false, (iveIdentified == null));
          }

          // Both branches above may still leave DisposeDrive unset; callers must treat null as
          // "font could not be loaded".
          if (userConfiguration.InsertClient.DisposeDrive == null)
          {
            return null;
          }

          // The order matters: JoinSelection stores the glyph-name list on the font, and
          // EditMethod's fallback width lookup (used when no Widths array exists) reads that list.
          JoinSelection(userConfiguration, userDataCollection);
          EditMethod(userConfiguration, userDataCollection);

          return userConfiguration;
        }
        #endregion

        #region [.UpdateGroup.]
        /// <summary>
        /// Entry point for fonts that carry a DescendantFonts array. Only the first descendant is
        /// used, and its Subtype must equal one of two accepted strings, otherwise null is
        /// returned. The work then passes to ConnectGroup with the parent's Encoding object and the
        /// substitution table.
        /// </summary>
        internal static ConditionSettings UpdateGroup(PdfCosDictionary userDataCollection, PdfFontSubstitution urlDisposed)
        {
          PdfCosArray providerQualifier = userDataCollection[PdfNames.DescendantFonts] as PdfCosArray;

          // A missing or empty DescendantFonts array means there is no descendant to build from,
          // so no settings are produced.
          if ((providerQualifier == null) || (providerQualifier.Length == 0))
          {
            return null;
          }

          PdfCosDictionary driveWindows = providerQualifier[0] as PdfCosDictionary;

          if (driveWindows == null)
            return null;

          string settingsResource = driveWindows.GetKeyValueAsString(PdfNames.Subtype, "");

          // These two Subtype strings are the same ones that JoinSelection maps to
          // DeviceDesigner.urlDisposed and DeviceDesigner.userDataCollection.
          if ((settingsResource != PathAttribute.UpdateGroup(41065)) && (settingsResource != PathAttribute.UpdateGroup(41092)))
            return null;


          PdfCosObject userMethod = userDataCollection[PdfNames.Encoding];

          PdfCosStream updateFile = userDataCollection[PdfNames.ToUnicode] as PdfCosStream;

          var ifDeferring = (userDataCollection.GetKeyValueAsString(PdfNames.BaseFont, ""));
          var fontName = driveWindows.GetKeyValueAsString(PdfNames.BaseFont, "");

          // Writes the parent's BaseFont into the descendant dictionary in place, so that
          // JoinSymbol (called from ConnectGroup) uses the parent's name for substitution keys and
          // lookups. An empty parent name also overwrites a non-empty descendant name.
          if (ifDeferring != fontName)
          {
            driveWindows[PdfNames.BaseFont] = new PdfCosName(ifDeferring);
          }

          return ConnectGroup(driveWindows, userMethod, updateFile, urlDisposed);
        }
        #endregion





        #region [.JoinSymbol.]
        /// <summary>
        /// Fills the metric fields from a FontDescriptor and picks the font program in fixed
        /// priority order. First come a mapping under the fixed key 41119, then base name plus
        /// suffix 41172, then an embedded FontFile/FontFile2/FontFile3 stream, then a mapping under
        /// the exact base name, then the fixed key 41209, and finally a name-based load. A
        /// substitution mapping is loaded only once: the ConditionSettings that loads it is stored
        /// in variableHeader.JoinSymbol, and later calls copy its InsertClient. parentWrapper is
        /// true for descendant fonts and suppresses the final fallback font.
        /// </summary>
        private static void JoinSymbol(ConditionSettings userDataCollection, PdfCosDictionary urlDisposed, string valuesAvailable, string captionSet, bool parentWrapper, PdfFontSubstitution variableHeader)
        {
          var id = valuesAvailable;

          // The name used for loading falls back to the descriptor's FontName when BaseFont is
          // empty. The substitution keys below still use the original valuesAvailable, so an empty
          // BaseFont is looked up as an empty key.
          if (id == "")
          {
            id = urlDisposed.GetKeyValueAsString(PdfNames.FontName, "");
          }

          // The raw descriptor Flags value. CheckStub may later replace it with the loaded font's
          // own value, and JoinSelection tests bit value 4 of it.
          userDataCollection.JoinActivator = (int)urlDisposed.GetKeyValueAsNumber(PdfNames.Flags, 0d);


          userDataCollection.AddFunction = urlDisposed.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0d);

          userDataCollection.OrderReference = urlDisposed.GetKeyValueAsNumber(PdfNames.Ascent, 0d);
          userDataCollection.UnregisterActivator = urlDisposed.GetKeyValueAsNumber(PdfNames.Descent, 0d);
          userDataCollection.ViewStore = urlDisposed.GetKeyValueAsNumber(PdfNames.CapHeight, 0d);
          userDataCollection.SaveForm = urlDisposed.GetKeyValueAsNumber(PdfNames.XHeight, 0d);
          userDataCollection.DisablePartition = urlDisposed.GetKeyValueAsNumber(PdfNames.MissingWidth, 0d);

          PdfCosStream source = urlDisposed[PdfNames.FontFile] as PdfCosStream;
          PdfCosStream source2 = urlDisposed[PdfNames.FontFile2] as PdfCosStream;
          PdfCosStream source3 = urlDisposed[PdfNames.FontFile3] as PdfCosStream;

          // When several font file streams are present, FontFile wins over FontFile2, and
          // FontFile2 wins over FontFile3.
          PdfCosStream updateFile = source ?? source2 ?? source3;

          // ShowDialog marks that an embedded program is in use. Each substitution branch below
          // resets it to false, because the substitute replaces the embedded data.
          userDataCollection.ShowDialog = (updateFile != null);

          // This substitution key takes precedence over everything else, including an embedded
          // font program.
          if (((variableHeader != null) && variableHeader.Mappings.ContainsKey(PathAttribute.UpdateGroup(41119))))
          {
            if (!variableHeader.JoinSymbol.ContainsKey(PathAttribute.UpdateGroup(41119)))
            {
              TogglePage(userDataCollection, id, captionSet, variableHeader.Mappings[PathAttribute.UpdateGroup(41119)], false, parentWrapper);
              variableHeader.JoinSymbol[PathAttribute.UpdateGroup(41119)] = userDataCollection;
            }

            // Whether this call loaded the mapping or an earlier one did, the font object comes
            // from the cached entry, so all fonts mapped to the same key share one InsertClient.
            userDataCollection.InsertClient = variableHeader.JoinSymbol[PathAttribute.UpdateGroup(41119)].InsertClient;
            userDataCollection.ShowDialog = false;
          }
          else if (((variableHeader != null) && variableHeader.Mappings.ContainsKey(valuesAvailable + PathAttribute.UpdateGroup(41172))))
          {
            if (!variableHeader.JoinSymbol.ContainsKey(valuesAvailable + PathAttribute.UpdateGroup(41172)))
            {
              TogglePage(userDataCollection, id, captionSet, variableHeader.Mappings[valuesAvailable + PathAttribute.UpdateGroup(41172)],
                  false, parentWrapper);
              variableHeader.JoinSymbol[valuesAvailable + PathAttribute.UpdateGroup(41172)] = userDataCollection;
            }

            userDataCollection.InsertClient = variableHeader.JoinSymbol[valuesAvailable + PathAttribute.UpdateGroup(41172)].InsertClient;
            userDataCollection.ShowDialog = false;
          }
          else if (updateFile != null)
          {
            TogglePage(userDataCollection, id, captionSet, updateFile, parentWrapper);
          }
          else if ((variableHeader != null) && variableHeader.Mappings.ContainsKey(valuesAvailable))
          {
            if (!variableHeader.JoinSymbol.ContainsKey(valuesAvailable))
            {
              TogglePage(userDataCollection, id, captionSet, variableHeader.Mappings[valuesAvailable], false, parentWrapper);
              variableHeader.JoinSymbol[valuesAvailable] = userDataCollection;
            }

            userDataCollection.InsertClient = variableHeader.JoinSymbol[valuesAvailable].InsertClient;
            userDataCollection.ShowDialog = false;
          }
          else if (((variableHeader != null) && variableHeader.Mappings.ContainsKey(PathAttribute.UpdateGroup(41209))))
          {
            if (!variableHeader.JoinSymbol.ContainsKey(PathAttribute.UpdateGroup(41209)))
            {
              TogglePage(userDataCollection, id, captionSet, variableHeader.Mappings[PathAttribute.UpdateGroup(41209)], false, parentWrapper);
              variableHeader.JoinSymbol[PathAttribute.UpdateGroup(41209)] = userDataCollection;
            }

            userDataCollection.InsertClient = variableHeader.JoinSymbol[PathAttribute.UpdateGroup(41209)].InsertClient;
            userDataCollection.ShowDialog = false;
          }
          else
          {
            // For non-descendant fonts whose name ConnectionStack.DisposeXmlFile accepts, and
            // whose Subtype is not the 28631 string, the font is loaded by CheckStub. Every other
            // case goes through UnregisterDirectory, which also passes the subtype.
            if (!parentWrapper && ConnectionStack.DisposeXmlFile(id) && (captionSet != PathAttribute.UpdateGroup(28631)))
            {
              CheckStub(userDataCollection, valuesAvailable, true, false);
            }
            else
            {
              UnregisterDirectory(userDataCollection, valuesAvailable, captionSet, true, parentWrapper);
            }
          }

          // Last resort for non-descendant fonts: the fixed name from UpdateGroup(41226) is
          // loaded, so JoinMemory rarely sees a null font. Descendant fonts are left unresolved,
          // and ConnectGroup then returns null.
          if (userDataCollection.InsertClient == null || userDataCollection.InsertClient.DisposeDrive == null)
          {
            if (!parentWrapper)
            {
              CheckStub(userDataCollection, PathAttribute.UpdateGroup(41226), false, false);
            }
          }
        }
        #endregion

        #region [.CheckStub.]
        /// <summary>
        /// Loads a font by name only, with no stream and an empty subtype. When a font results, its
        /// own AllocateBookmark value replaces the descriptor Flags in JoinActivator, which changes
        /// the symbolic test in JoinSelection.
        /// </summary>
        private static void CheckStub(ConditionSettings userDataCollection, string urlDisposed, bool valuesAvailable, bool captionSet)
        {
          userDataCollection.ShowDialog = false;
          userDataCollection.InsertClient = ReferenceContext.RegisterOutline(null, "", urlDisposed, 0, true, false, captionSet);

          if (userDataCollection.InsertClient.DisposeDrive != null)
            userDataCollection.JoinActivator = userDataCollection.InsertClient.DisposeDrive.AllocateBookmark;
        }
        #endregion

        #region [.UnregisterDirectory.]
        /// <summary>
        /// Loads a font by name with the given subtype. The parentWrapper flag is passed on, and
        /// ShowDialog is cleared because no embedded stream is involved.
        /// </summary>
        private static void UnregisterDirectory(ConditionSettings userDataCollection, string urlDisposed, string valuesAvailable,
            bool captionSet, bool parentWrapper)
        {
          userDataCollection.ShowDialog = false;
          userDataCollection.InsertClient = ReferenceContext.RegisterOutline(null, valuesAvailable, urlDisposed, 0, true, parentWrapper, false);
        }
        #endregion

        #region [.TogglePage.]
        /// <summary>
        /// Loads an embedded font file stream. A Subtype on the stream itself overrides the font
        /// dictionary's subtype, and ShowDialog is set to true.
        /// </summary>
        private static bool TogglePage(ConditionSettings userDataCollection, string urlDisposed, string valuesAvailable, PdfCosStream captionSet, bool parentWrapper)
        {
          valuesAvailable = captionSet.GetKeyValueAsString(PdfNames.Subtype, valuesAvailable);
          Stream compareData = captionSet.DecodedStream;

          return TogglePage(userDataCollection, urlDisposed, valuesAvailable, compareData, true, parentWrapper);
        }

        /// <summary>
        /// Shared loader for embedded and substituted streams. parentWrapper becomes the ShowDialog
        /// value: true for embedded data, false for substitutions.
        /// </summary>
        private static bool TogglePage(ConditionSettings userDataCollection, string urlDisposed, string valuesAvailable, Stream captionSet, bool parentWrapper, bool variableHeader)
        {
          // The stream position is saved and restored around the load so that the same stream can
          // be read again later from where it was.
          long valuesCount = captionSet.Position;
          userDataCollection.ShowDialog = parentWrapper;
          userDataCollection.InsertClient = ReferenceContext.RegisterOutline(captionSet, valuesAvailable, urlDisposed, 0, true, variableHeader, false);

          captionSet.Position = valuesCount;
          return userDataCollection.InsertClient != null;
        }
        #endregion

        #region [.JoinSelection.]
        /// <summary>
        /// Builds the 256-entry code-to-glyph table (ShowMenuItem) and the matching glyph-name list
        /// for a font addressed by single-byte codes. It first chooses a cmap subtable on the font,
        /// then builds per-code glyph names from the Encoding entry and Differences. Each code is
        /// resolved either by glyph name or through the chosen cmap, depending on the font kind.
        /// Requires InsertClient.DisposeDrive to be non-null.
        /// </summary>
        private static void JoinSelection(ConditionSettings userDataCollection, PdfCosDictionary urlDisposed)
        {
          AddinToken fontInternal = userDataCollection.InsertClient.DisposeDrive;
          int valuesCount = 0;

          // Bit value 4 of the descriptor Flags, which the PDF font flags define as Symbolic. It
          // switches off the default encodings and the name-based cmap lookups below.
          bool updateLookup = ((userDataCollection.JoinActivator & 4) == 4);
          OtfEncodingRecordTable windows30Cmap = null;

          // The first subtable is the default. The loop below overrides it, and because it never
          // stops early, the last matching subtable wins.
          if ((fontInternal.RebuildForm != null) && fontInternal.RebuildForm.Length > 0)
            windows30Cmap = fontInternal.RebuildForm[0];

          DeviceDesigner fontKind = fontInternal.CloneEmulator;

          if (fontInternal.RebuildForm != null)
          {
            valuesCount = 0;

            for (; valuesCount < fontInternal.RebuildForm.Length; valuesCount++)
            {
              OtfEncodingRecordTable cmap = fontInternal.RebuildForm[valuesCount];

              // For this font kind, a subtable with platform 7, or platform 3 with encoding 1, is
              // accepted.
              if (fontKind == DeviceDesigner.urlDisposed)
              {
                if (cmap.PlatformID == 7)
                  windows30Cmap = cmap;
                else if (cmap.PlatformID == 3)
                {
                  if (cmap.EncodingID == 1)
                    windows30Cmap = cmap;
                }
                continue;
              }

              // For this font kind, (1,0) and (3,1) are accepted, and (3,0) is accepted only for
              // symbolic fonts. For example, subtables [(3,1),(1,0)] end with (1,0) chosen.
              if (fontKind == DeviceDesigner.userDataCollection)
              {
                if ((cmap.PlatformID == 1) && (cmap.EncodingID == 0))
                {
                  windows30Cmap = cmap;
                  continue;
                }

                if (cmap.PlatformID == 3)
                {
                  if (cmap.EncodingID == 1)
                  {
                    windows30Cmap = cmap;
                    continue;
                  }
                }

                if (updateLookup)
                {
                  if (cmap.PlatformID == 3)
                  {
                    if (cmap.EncodingID == 0)
                    {
                      windows30Cmap = cmap;
                    }
                  }
                }
              }
            }
          }

          if (windows30Cmap != null)
          {
            fontInternal.BuildDomain = windows30Cmap;
          }

          var cid = 0;
          // Both arrays are indexed by the single-byte code 0..255. updateReference holds glyph
          // ids, and listMenu holds glyph names, with null meaning no name.
          var updateReference = new ushort[256];

          var listMenu = new string[256];
          var iveIdentified = urlDisposed[PdfNames.Encoding] as PdfCosName;

          // A name-valued Encoding selects a whole predefined table by that name.
          if (iveIdentified != null)
          {
            listMenu = ToolbarSite.ConnectGroup(iveIdentified.Value);
          }
          else
          {
            var capid = urlDisposed[PdfNames.Encoding] as PdfCosDictionary;

            if (capid != null)
            {
              var bootstrap = capid[PdfNames.BaseEncoding] as PdfCosName;

              if (bootstrap != null)
              {
                listMenu = ToolbarSite.ConnectGroup(bootstrap.Value);
              }
              else if (!userDataCollection.ShowDialog && !updateLookup)
              {
                listMenu = ToolbarSite.ConnectGroup(PathAttribute.UpdateGroup(36551));
              }

              var differences = capid[PdfNames.Differences] as PdfCosArray;
              if (differences != null)
              {
                // Differences alternates numbers and names. A number sets the current code, and
                // each following name fills that code and advances it. For example, 65 followed by
                // two names fills codes 65 and 66.
                for (valuesCount = 0; valuesCount < differences.Length; valuesCount++)
                {
                  var number = differences[valuesCount] as PdfCosNumber;
                  if (number != null)
                  {
                    cid = (int)number.Value;
                  }

                  var name = differences[valuesCount] as PdfCosName;
                  // Codes outside 0..255 are ignored. A name whose value is one character or
                  // shorter is skipped and does not advance the code; longer values lose their
                  // first character.
                  if ((name != null) && cid >= 0 && cid < listMenu.Length)
                  {
                    if (name.Value.Length > 1)
                    {
                      listMenu[cid++] = name.Value.Substring(1);
                    }
                  }
                }
              }
            }
            else if (userDataCollection.ShowDialog && (userDataCollection.InsertClient.DisposeDrive.CloneEmulator == DeviceDesigner.urlDisposed))
            {
              listMenu = (userDataCollection.InsertClient.DisposeDrive as PackageService).ListBookmark;
            }
            else if (!userDataCollection.ShowDialog && !updateLookup)
            {
              listMenu = ToolbarSite.ConnectGroup(PathAttribute.UpdateGroup(36551));
            }
            else if (userDataCollection.InsertClient.DisposeDrive.OpenToolbar == PathAttribute.UpdateGroup(41249))
            {
              listMenu = ToolbarSite.ConnectGroup(PathAttribute.UpdateGroup(28696));
            }
            else if (userDataCollection.InsertClient.DisposeDrive.OpenToolbar == PathAttribute.UpdateGroup(41262))
            {
              listMenu = ToolbarSite.ConnectGroup(PathAttribute.UpdateGroup(36658));
            }
          }

          fontInternal.ListBookmark = listMenu;

          // Initial mapping: each code is passed to the font's own UpdatePage lookup. Later
          // branches overwrite only codes that have a glyph name.
          for (valuesCount = 0; valuesCount < 256; valuesCount++)
          {
            updateReference[valuesCount] = (ushort)fontInternal.UpdatePage(valuesCount);
          } // end for

          // The font kind is recomputed from the dictionary's Subtype. Where ContextOptions and
          // SelectionEventArgs both apply, the SelectionEventArgs check comes last and wins.
          // Subtypes not listed keep the CloneEmulator value read earlier.
          string fontSubtype = urlDisposed.GetKeyValueAsString(PdfNames.Subtype, "");

          if (fontSubtype == PathAttribute.UpdateGroup(28601))
          {
            fontKind = DeviceDesigner.urlDisposed;

            if (fontInternal is ContextOptions)
              fontKind = (fontInternal as ContextOptions).SelectPlugin;
            if (fontInternal is SelectionEventArgs)
              fontKind = DeviceDesigner.userDataCollection;
          }
          else if (fontSubtype == PathAttribute.UpdateGroup(28614))
          {
            fontKind = DeviceDesigner.urlDisposed;

            if (fontInternal is ContextOptions)
              fontKind = (fontInternal as ContextOptions).SelectPlugin;
            if (fontInternal is SelectionEventArgs)
              fontKind = DeviceDesigner.userDataCollection;
          }
          else if (fontSubtype == PathAttribute.UpdateGroup(28631))
          {
            if ((fontInternal is ConnectionStack) || (fontInternal is TextFileService))
            {
              fontKind = DeviceDesigner.urlDisposed;
            }
            else if (fontInternal is ContextOptions)
              fontKind = (fontInternal as ContextOptions).SelectPlugin;
            else
              fontKind = DeviceDesigner.userDataCollection;
          }
          else if (fontSubtype == PathAttribute.UpdateGroup(41065))
          {
            fontKind = DeviceDesigner.urlDisposed;
          }
          else if (fontSubtype == PathAttribute.UpdateGroup(41092))
          {
            fontKind = DeviceDesigner.userDataCollection;
          }

          // Fonts of this kind map every named code directly by glyph name through ChangeControl.
          if (fontKind == DeviceDesigner.urlDisposed)
          {
            for (valuesCount = 0; valuesCount < 256; valuesCount++)
            {
              if (listMenu[valuesCount] != null)
              {
                updateReference[valuesCount] = (ushort)fontInternal.ChangeControl(listMenu[valuesCount]);
              }
            }
          }
          else if (fontKind == DeviceDesigner.userDataCollection)
          {
            // Non-symbolic font with a platform 3 cmap: the glyph name is turned into a code
            // through the Adobe glyph list and then looked up in the cmap. For example, a name the
            // list maps to 0x41 becomes UpdatePage(0x41). A name the list does not know gives
            // glyph 0.
            if (!updateLookup && (fontInternal.BuildDomain != null) && fontInternal.BuildDomain.PlatformID == 3)
            {
              for (valuesCount = 0; valuesCount < 256; valuesCount++)
              {
                if (listMenu[valuesCount] != null)
                {
                  int index = PdfAdobeGlyphList.LookupGlyphCode(listMenu[valuesCount]);
                  if (index == 0)
                  {
                    updateReference[valuesCount] = 0;
                  }
                  else
                  {
                    updateReference[valuesCount] = (ushort)fontInternal.UpdatePage(index);
                  }
                }
              }
            }
            else if (!updateLookup && (fontInternal.BuildDomain != null) && fontInternal.BuildDomain.PlatformID == 1)
            {
              for (valuesCount = 0; valuesCount < 256; valuesCount++)
              {
                if (listMenu[valuesCount] != null)
                {
                  // Platform 1 cmap: the name's position in ToolbarSite.valuesAvailable is used as
                  // the cmap code. Not found (-1) or position 0 falls back to lookup by name.
                  int index = System.Array.IndexOf(ToolbarSite.valuesAvailable, listMenu[valuesCount]);
                  if (index <= 0)
                  {
                    updateReference[valuesCount] = (ushort)fontInternal.ChangeControl(listMenu[valuesCount]);
                  }
                  else
                  {
                    updateReference[valuesCount] = (ushort)fontInternal.UpdatePage(index);
                  }
                }
              }
            }
            else if ((fontInternal.BuildDomain == null) || (fontInternal.BuildDomain.Encoding != PdfFontEncoding.Standard))
            {
              for (valuesCount = 0; valuesCount < 256; valuesCount++)
              {
                if (listMenu[valuesCount] != null)
                {
                  updateReference[valuesCount] = (ushort)fontInternal.ChangeControl(listMenu[valuesCount]);

                  if (updateReference[valuesCount] == 0)
                  {
                    updateReference[valuesCount] = (ushort)fontInternal.UpdatePage(valuesCount);
                  }
                }
              }
            }
          }

          // Gives a name to every code that maps to a glyph but has none yet. The font's list is
          // tried first, then the ToolbarSite.parentWrapper table for the same code.
          for (valuesCount = 0; valuesCount < 256; valuesCount++)
          {
            if ((updateReference[valuesCount] != 0) && (listMenu[valuesCount] == null))
            {
              if ((fontInternal.ListBookmark != null) && (fontInternal.ListBookmark[valuesCount] != null))
              {
                listMenu[valuesCount] = fontInternal.ListBookmark[valuesCount];
              }
              else
              {
                listMenu[valuesCount] = ToolbarSite.parentWrapper[valuesCount];
              }
            }
          } // end for

          fontInternal.ListBookmark = listMenu;

          userDataCollection.ShowMenuItem = updateReference;
          // One-byte code handling for the text decoder; the Encoding name is recorded when the
          // Encoding entry was a name.
          userDataCollection.ClearDirectory = MemoryTable.JoinActivator(true, 1);

          if (iveIdentified != null)
            userDataCollection.ClearDirectory.EditMethod = iveIdentified.Value;
        } // end method
        #endregion

        #region [.EditMethod.]
        /// <summary>
        /// Applies the width array without scaling, i.e. a factor of 1.
        /// </summary>
        private static void EditMethod(ConditionSettings userDataCollection, PdfCosDictionary urlDisposed)
        {
          EditMethod(userDataCollection, urlDisposed, 1d);
        }

        /// <summary>
        /// Builds LoadPackage as (firstCode, lastCode, width) triples, one per code, from Widths,
        /// with each width multiplied by captionSet. Without Widths, it uses a catch-all default of
        /// 1000 and a table from ConnectionStack.NavigateConnection keyed by the base font name.
        /// The second path needs the glyph-name list that JoinSelection stores.
        /// </summary>
        private static void EditMethod(ConditionSettings userDataCollection, PdfCosDictionary urlDisposed, double captionSet)
        {
          // Uses MissingWidth as the default width. This relies on CloseAssistant already holding
          // at least three elements.
          userDataCollection.CloseAssistant[2] = (ushort)(userDataCollection.DisablePartition);

          PdfCosArray haveGeometry = urlDisposed[PdfNames.Widths] as PdfCosArray;

          if (haveGeometry != null)
          {
            int createValue = (int)urlDisposed.GetKeyValueAsNumber(PdfNames.FirstChar, 0d);
            int isValid = (int)urlDisposed.GetKeyValueAsNumber(PdfNames.LastChar, 0d);

            // An invalid FirstChar/LastChar range collapses to a single entry for code 0, instead
            // of allocating a negative or oversized array.
            if ((createValue < 0) || (isValid > 255) || (createValue > isValid))
              createValue = isValid = 0;

            int width = 0;

            // One triple per code in FirstChar..LastChar. For example, FirstChar 32, LastChar 34,
            // Widths [250 333 408] and scale 1 give [32,32,250, 33,33,333, 34,34,408].
            userDataCollection.LoadPackage = new int[3 * (isValid - createValue + 1)];
            int count = isValid - createValue + 1;

            // When Widths is shorter than the code range, only the available widths are copied and
            // the trailing triples stay all-zero.
            if (count > haveGeometry.Length)
              count = haveGeometry.Length;

            for (int i = 0; i < count; i++)
            {
              // The width is truncated to int after scaling. With a scale of 10, a width of 50.7
              // becomes 507.
              width = (int)(haveGeometry.GetElementAsNumber(i) * captionSet);
              userDataCollection.LoadPackage[3 * i] = i + createValue;
              userDataCollection.LoadPackage[3 * i + 1] = i + createValue;
              userDataCollection.LoadPackage[3 * i + 2] = width;
            } // end for
          }
          else
          {
            // The range 0..65535 with width 1000 acts as the default for every code not covered by
            // LoadPackage.
            userDataCollection.CloseAssistant = new int[] { 0, 65535, 1000 };
            var fontName = urlDisposed.GetKeyValueAsString(PdfNames.BaseFont, "");

            // An empty BaseFont is replaced by the fixed name from UpdateGroup(28567), so
            // NavigateConnection always receives a name.
            if (fontName == "")
            {
              fontName = PathAttribute.UpdateGroup(28567);
            }

            userDataCollection.LoadPackage = ConnectionStack.NavigateConnection(fontName, userDataCollection.InsertClient.DisposeDrive.ListBookmark);
          }

        }
        #endregion

        #region [.ConnectGroup.]
        /// <summary>
        /// Builds settings for a descendant font. It works out the code decoder (ClearDirectory)
        /// from the Encoding name or stream, resolves the font program through JoinSymbol in
        /// descendant mode, and reads CIDToGIDMap into ShowMenuItem. It then turns DW/W into width
        /// triples and W2 into five-value vertical metric ranges, both sorted by start code.
        /// Returns null without a FontDescriptor or without a resolved font program.
        /// </summary>
        private static ConditionSettings ConnectGroup(PdfCosDictionary userDataCollection, PdfCosObject urlDisposed, PdfCosStream valuesAvailable, PdfFontSubstitution captionSet)
        {
          ConditionSettings userConfiguration = new ConditionSettings();
          PdfCosDictionary tablesUi = userDataCollection[PdfNames.FontDescriptor] as PdfCosDictionary;
          if (tablesUi == null)
            return null;


          string fontRegistryOrdering = "";

          PdfCosDictionary cidSystemInfo = userDataCollection[PdfNames.CIDSystemInfo] as PdfCosDictionary;
          if (cidSystemInfo != null)
          {
            var fontRegistry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
            var fontOrdering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
            // Registry and Ordering joined by the separator from UpdateGroup(36548). The result is
            // compared below against five known combinations and stays empty when CIDSystemInfo is
            // missing.
            fontRegistryOrdering = fontRegistry + PathAttribute.UpdateGroup(36548) + fontOrdering;
          }

          var cmapName = urlDisposed as PdfCosName;
          if (cmapName != null)
          {
            // Two predefined encoding names get a built-in two-byte decoder, with the first
            // argument true for one and false for the other. Any other name is loaded by name
            // through MemoryTable.SaveForm.
            if (cmapName.Value == PathAttribute.UpdateGroup(41287))
            {
              userConfiguration.ClearDirectory = MemoryTable.JoinActivator(true, 2);
            }
            else if (cmapName.Value == PathAttribute.UpdateGroup(41310))
            {
              userConfiguration.ClearDirectory = MemoryTable.JoinActivator(false, 2);
            }
            else
            {
              userConfiguration.ClearDirectory = MemoryTable.SaveForm(cmapName.Value);
            }
          }
          else if (urlDisposed is PdfCosStream)
          {
            var stream = urlDisposed as PdfCosStream;
            var cmapPrefix = stream[PdfNames.CMapName] as PdfCosName;

            if (cmapPrefix != null)
            {
              if (cmapPrefix.Value == PathAttribute.UpdateGroup(41333))
              {
                userConfiguration.ClearDirectory = MemoryTable.SaveForm(PathAttribute.UpdateGroup(41352));
              }
              else if (cmapPrefix.Value == PathAttribute.UpdateGroup(41373))
              {
                userConfiguration.ClearDirectory = MemoryTable.JoinActivator(true, 2);
              }
            }

            if (userConfiguration.ClearDirectory == null)
            {
              userConfiguration.ClearDirectory = MemoryTable.AddFunction(stream);
            }
          }

          var fontSubtype = userDataCollection.GetKeyValueAsString(PdfNames.Subtype, "");


          // Descendant mode (parentWrapper true): no fallback font is loaded, so an unresolved
          // font leads to the null return just below.
          JoinSymbol(userConfiguration, tablesUi, userDataCollection.GetKeyValueAsString(PdfNames.BaseFont, ""), fontSubtype, true, captionSet);

          var updateDrive = userConfiguration.InsertClient.DisposeDrive;
          if (updateDrive == null)
            return null;

          var addControl = updateDrive.CloneEmulator;

          // CIDToGIDMap is a stream of big-endian 16-bit glyph ids, one per CID. The bytes 0x00
          // 0x05 give glyph 5. An odd final byte is dropped by the division by 2.
          var createGeometry = userDataCollection[PdfNames.CIDToGIDMap] as PdfCosStream;
          if (createGeometry != null)
          {
            var stubStream = createGeometry.DecodedStream;

            userConfiguration.ShowMenuItem = new ushort[stubStream.Length / 2];

            for (var i = 0; i < userConfiguration.ShowMenuItem.Length; i++)
            {
              // C# evaluates the operands left to right, so the first byte read is the high byte.
              userConfiguration.ShowMenuItem[i] = (ushort)((stubStream.ReadByte() << 8) + stubStream.ReadByte());
            }
          } // end if

          else if (!userConfiguration.ShowDialog)
          {
            updateDrive.ClearToolbar();
            if (fontRegistryOrdering == PathAttribute.UpdateGroup(41394))
            {
              userConfiguration.CheckSelection = MemoryTable.SaveForm(PathAttribute.UpdateGroup(41509));
            }
            else if (fontRegistryOrdering == PathAttribute.UpdateGroup(41415))
            {
              userConfiguration.CheckSelection = MemoryTable.SaveForm(PathAttribute.UpdateGroup(41542));
            }
            else if (fontRegistryOrdering == PathAttribute.UpdateGroup(41434))
            {
              userConfiguration.CheckSelection = MemoryTable.SaveForm(PathAttribute.UpdateGroup(41573));
            }
            else if (fontRegistryOrdering == PathAttribute.UpdateGroup(41459))
            {
              userConfiguration.CheckSelection = MemoryTable.SaveForm(PathAttribute.UpdateGroup(41610));
            }
            else if (fontRegistryOrdering == PathAttribute.UpdateGroup(41484))
            {
              userConfiguration.CheckSelection = MemoryTable.SaveForm(PathAttribute.UpdateGroup(41647));
            }
          }

          userConfiguration.SplitMenu = userConfiguration.ClearDirectory.DisposeDrive;

          // For these two font kinds, an existing CIDToGIDMap is read again through
          // PdfNumberReader.ReadUShort, and the result replaces the array built above.
          if ((addControl == DeviceDesigner.userDataCollection) || (addControl == DeviceDesigner.valuesAvailable))
          {
            var cidToGidMap = userDataCollection[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (cidToGidMap != null)
            {
              byte[] buf = new byte[64];
              var stubStream = cidToGidMap.DecodedStream;
              userConfiguration.ShowMenuItem = new ushort[stubStream.Length / 2];

              for (var i = 0; i < userConfiguration.ShowMenuItem.Length; i++)
              {
                userConfiguration.ShowMenuItem[i] = PdfNumberReader.ReadUShort(stubStream, buf);
              }
            } // end if
          }

          // DW defaults to 1000 and is cast to ushort, so values outside 0..65535 wrap.
          var createValue = (ushort)userDataCollection.GetKeyValueAsNumber(PdfNames.DW, 1000);

          // The range 0..65535 with the DW width is the default for CIDs that W does not cover.
          userConfiguration.CloseAssistant = new int[] { 0, 65535, createValue };

          // W is read as pairs "c [w1 w2 ...]", which give consecutive CIDs from c, or as triples
          // "cFirst cLast w". Both become (first, last, width) triples. A trailing, incomplete
          // entry stops the loop.
          PdfCosArray haveGeometry = userDataCollection[PdfNames.W] as PdfCosArray;

          if (haveGeometry != null)
          {
            System.Collections.Generic.List<int> createDisplay = new System.Collections.Generic.List<int>();
            int listeningDispatcher, registerFormat, forgetSchema, mapLength, locateIndex, listeningIndex;
            PdfCosArray updateImage = null;
            int welcomeListener = 0;
            int registerLength = haveGeometry.Length;

            for (var i = 0; i < registerLength; i++)
            {

              listeningDispatcher = (ushort)haveGeometry.GetElementAsNumber(i);
              if (i + 1 >= registerLength)
                break;
              updateImage = haveGeometry[i + 1] as PdfCosArray;
              welcomeListener = createDisplay.Count;

              // Scans the list back in steps of three to find the insertion point that keeps the
              // triples sorted by start code. A start below an earlier entry's start is inserted
              // before that entry.
              for (locateIndex = createDisplay.Count - 3; locateIndex >= 0; locateIndex -= 3)
              {
                if (listeningDispatcher >= createDisplay[locateIndex])
                  break;
                welcomeListener = locateIndex;
              }

              // Array form: one triple per element. For example, 1 [500 600] gives [1,1,500,
              // 2,2,600]. The extra i++ skips the array itself.
              if (updateImage != null)
              {
                for (mapLength = updateImage.Length, listeningIndex = 0; listeningIndex < mapLength; listeningIndex++)
                {
                  forgetSchema = (int)updateImage.GetElementAsNumber(listeningIndex);

                  createDisplay.Insert(welcomeListener++, ((ushort)(listeningDispatcher + listeningIndex)));
                  createDisplay.Insert(welcomeListener++, ((ushort)(listeningDispatcher + listeningIndex)));
                  createDisplay.Insert(welcomeListener++, forgetSchema);
                } // end for
                i++;
              }
              else
              {
                // Range form needs two more numbers; when they are missing, the remaining entries
                // are dropped.
                if (i + 2 >= registerLength)
                  break;
                registerFormat = (int)haveGeometry.GetElementAsNumber(i + 1);
                forgetSchema = (int)haveGeometry.GetElementAsNumber(i + 2);

                createDisplay.Insert(welcomeListener++, listeningDispatcher);
                createDisplay.Insert(welcomeListener++, registerFormat);
                createDisplay.Insert(welcomeListener++, forgetSchema);
                i += 2;
              }
            } // end for

            // When the lowest start code is not 0, an all-zero triple is put first. The example
            // above becomes [0,0,0, 1,1,500, 2,2,600].
            if (createDisplay.Count > 0)
            {
              if (createDisplay[0] != 0)
                createDisplay.InsertRange(0, new int[3]);
            }
            userConfiguration.LoadPackage = createDisplay.ToArray();
          }

          // W2 uses the same layout with groups of five: the array form "c [w1y vx vy ...]" takes
          // three numbers per CID, and the range form "cFirst cLast w1y vx vy" takes five numbers.
          // Both give (first, last, w1y, vx, vy) records.
          PdfCosArray haveMapping = userDataCollection[PdfNames.W2] as PdfCosArray;

          if (haveMapping != null)
          {
            System.Collections.Generic.List<int> map = new System.Collections.Generic.List<int>();

            int listeningDispatcher, forgetLength, registerFormat, forgetSchema, mapLength,
            locateIndex, i, mapValue;

            PdfCosArray updateImage = null;
            int welcomeListener = 0;
            mapValue = haveMapping.Length;

            for (var index = 0; index < mapValue; index++)
            {

              listeningDispatcher = (ushort)haveMapping.GetElementAsNumber(index);
              if (index + 1 >= mapValue)
                break;
              updateImage = haveMapping[index + 1] as PdfCosArray;
              welcomeListener = map.Count;

              // Same sorted insertion as for W, but stepping by five values per record.
              for (locateIndex = map.Count - 5; locateIndex >= 0; locateIndex -= 5)
              {
                if (listeningDispatcher >= map[locateIndex])
                  break;
                welcomeListener = locateIndex;
              }

              if (updateImage != null)
              {
                // Integer division drops any incomplete final group of fewer than three numbers.
                for (mapLength = updateImage.Length / 3, i = 0; i < mapLength; i++)
                {
                  forgetLength = (int)updateImage.GetElementAsNumber(3 * i);
                  registerFormat = (int)updateImage.GetElementAsNumber(3 * i + 1);
                  forgetSchema = (int)updateImage.GetElementAsNumber(3 * i + 2);

                  map.Insert(welcomeListener++, ((ushort)(listeningDispatcher + i)));
                  map.Insert(welcomeListener++, ((ushort)(listeningDispatcher + i)));
                  map.Insert(welcomeListener++, forgetLength);
                  map.Insert(welcomeListener++, registerFormat);
                  map.Insert(welcomeListener++, forgetSchema);
                }

                index++;
              }
              else
              {
                // The range form needs four further numbers after the start code; when fewer
                // remain, parsing stops.
                if (index + 4 >= mapValue)
                  break;
                forgetLength = (int)haveMapping.GetElementAsNumber(index + 1);
                registerFormat = (int)haveMapping.GetElementAsNumber(index + 2);
                forgetSchema = (int)haveMapping.GetElementAsNumber(index + 3);
                var touchDirectory = (int)haveMapping.GetElementAsNumber(index + 4);

                map.Insert(welcomeListener++, listeningDispatcher);
                map.Insert(welcomeListener++, forgetLength);
                map.Insert(welcomeListener++, registerFormat);
                map.Insert(welcomeListener++, forgetSchema);
                map.Insert(welcomeListener++, touchDirectory);
                index += 4;
              }
            } // end for

            // As with W, a leading all-zero record is added when the first start code is not 0.
            if (map.Count > 0 && map[0] != 0)
              map.InsertRange(0, new int[5]);


            userConfiguration.ReplaceReference = map.ToArray();
          }

          return userConfiguration; // end ConnectGroup
        }
        #endregion

        #region [.DisposeDrive.]

        /// <summary>
        /// Builds settings for a font defined by CharProcs. A font object of type ActivityStack is
        /// created by the fixed name from UpdateGroup(28650), and FontMatrix and FontBBox are
        /// applied to it. The standard encoding and width passes then run, with widths scaled by
        /// the matrix, and the glyph procedures are registered last.
        /// </summary>
        internal static ConditionSettings DisposeDrive(PdfCosDictionary userDataCollection)
        {
          var ifDeferring = userDataCollection.GetKeyValueAsString(PdfNames.BaseFont, "");

          ConditionSettings userConfiguration = new ConditionSettings();
          userConfiguration.InsertClient = ReferenceContext.RegisterOutline(null, PathAttribute.UpdateGroup(28650), "", 0, false, false, false);

          ActivityStack type3Font = userConfiguration.InsertClient.DisposeDrive as ActivityStack;

          PdfCosArray generateArray;

          generateArray = userDataCollection[PdfNames.FontMatrix] as PdfCosArray;

          // FontMatrix is applied only when it has exactly six numbers; otherwise the font
          // object's existing matrix is kept.
          if (generateArray != null)
          {
            switch (generateArray.Length)
            {
              case 6:
                var createMatrix = PaneProvider.UpdateGroup(generateArray);
                type3Font.InsertImage = new PdfMatrix(createMatrix[0], createMatrix[1], createMatrix[2], createMatrix[3], createMatrix[4], createMatrix[5]);
                break;
            }
          }

          generateArray = userDataCollection[PdfNames.FontBBox] as PdfCosArray;

          if (generateArray != null)
          {
            switch (generateArray.Length)
            {
              case 4:
                type3Font.FreeNetwork = PaneProvider.UpdateGroup(generateArray);
                break;
            }
          }

          // Maps the bounding box through the font matrix. This relies on InsertImage and
          // FreeNetwork being set on the font object even when the dictionary lacks FontMatrix or
          // FontBBox.
          type3Font.FreeNetwork = type3Font.InsertImage.TransformRectangle(type3Font.FreeNetwork[0], type3Font.FreeNetwork[1], type3Font.FreeNetwork[2], type3Font.FreeNetwork[3]);

          JoinSelection(userConfiguration, userDataCollection);
          // Widths are given in glyph space, so they are multiplied by M11 × 1000. For example,
          // with M11 = 0.001 the factor is 1, and with M11 = 0.01 a width of 50 becomes 500.
          EditMethod(userConfiguration, userDataCollection, type3Font.InsertImage.M11 * 1000);

          PdfCosDictionary projectDefinition = userDataCollection[PdfNames.CharProcs] as PdfCosDictionary;
          if (projectDefinition != null)
          {
            // The glyph procedures are registered after encoding and widths; registration is
            // skipped when CharProcs is missing or is not a dictionary.
            type3Font.RegisterAssistant(projectDefinition);
          }

          return userConfiguration;
        }

        #endregion



        #endregion

        #endregion







    }
}

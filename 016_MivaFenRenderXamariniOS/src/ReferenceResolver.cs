/*
 * Turns PDF font dictionaries into CommandStream objects that carry a loaded font, a
 * character-to-glyph table, encoding names and width ranges. FindView handles simple fonts.
 * EditConnection handles composite fonts by checking the first descendant and passing it to
 * RebuildTextFile. RegisterAssembly handles fonts whose glyphs are given as CharProcs. The simple
 * and composite paths both go through OrderImage, which copies descriptor metrics, chooses between
 * a substitution mapping, an embedded program and a system font, and shares loaded fonts across
 * calls through the PdfFontSubstitution cache. On the simple and CharProcs paths ShowQueue must
 * run before RebuildAddin, because the width fallback reads the encoding names that ShowQueue
 * stores on the font.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

using MivaFen.Rendering;
using MivaFen.Services;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Xamarin.iOS
{
    // Handles fonts in pdf files

    class ReferenceResolver
    {
        //------------------------------------------------------
        //
        //  Public Static Methods
        //
        //------------------------------------------------------

        #region Public Static Methods

        #region CIDFontType2ToOtfFont
        // Create a CommandStream that references a system font
        internal static CommandStream FindView(PdfCosDictionary previousOutput, PdfFontSubstitution activeLock)
        {
            // Entry for simple fonts: BaseFont and Subtype are read first, a font is resolved
            // through the FontDescriptor when one exists or by name alone otherwise, and the
            // encoding and width tables are only built once a loaded font is known to exist.
            string lastNames;
            lastNames = previousOutput.GetKeyValueAsString(PdfNames.BaseFont, "");

            string firstColor;
            firstColor = previousOutput.GetKeyValueAsString(PdfNames.Subtype, "");

            bool nextCategory;
            // True when Encoding is a name or is absent; the flag only reaches the font loader on
            // the path without a FontDescriptor, where it becomes the last ShowDatabase argument.
            nextCategory = !(previousOutput[PdfNames.Encoding] is PdfCosDictionary);

            CommandStream queueRoot;
            queueRoot = new CommandStream();

            PdfCosDictionary buildStream;
            buildStream = previousOutput[PdfNames.FontDescriptor] as PdfCosDictionary;

            // Passing false for rootSession lets OrderImage try system fonts and, as a last step,
            // a fixed substitute name, so this path only fails when even the substitute cannot be
            // loaded.
            if (buildStream != null)
            {
                OrderImage(queueRoot, buildStream, lastNames, firstColor, false, activeLock);
            }
            else
            {
                // One particular BaseFont forces the flag to true whatever the Encoding entry
                // holds.
                if (lastNames == AddinLayout.EditConnection(37511))
                    nextCategory = true;

                NavigateTemplate(queueRoot, lastNames, false, nextCategory);
            }

            // A null return means no tables are built at all, so callers must expect null for
            // fonts that could not be loaded.
            if (queueRoot.EditIcon.RebuildTextFile == null)
                return null;

            // ShowQueue fills ClearSymbol and stores encoding names on the font, which
            // RebuildAddin then needs when the dictionary has no Widths array; the default scale
            // of 1 keeps the widths as written.
            ShowQueue(queueRoot, previousOutput);
            RebuildAddin(queueRoot, previousOutput);

            return queueRoot;
        }
        #endregion CIDFontType2ToOtfFont

        internal static CommandStream EditConnection(PdfCosDictionary previousOutput, PdfFontSubstitution activeLock)
        {
            PdfCosArray rebuildCoordinator;
            rebuildCoordinator = previousOutput[PdfNames.DescendantFonts] as PdfCosArray;

            if (rebuildCoordinator == null || rebuildCoordinator.Length == 0)
            {
                return null;
            }

            PdfCosDictionary rebuildTextFile;
            rebuildTextFile = rebuildCoordinator[0] as PdfCosDictionary;

            if (rebuildTextFile == null)
            {
                return null;
            }

            string ignoreFolder;
            ignoreFolder = rebuildTextFile.GetKeyValueAsString(PdfNames.Subtype, "");

            if (ignoreFolder != AddinLayout.EditConnection(41918) &&
                ignoreFolder != AddinLayout.EditConnection(41945))
            {
                return null;
            }

            PdfCosObject distance;
            // The Encoding object may be a name or a CMap stream; RebuildTextFile branches on
            // which one it is.
            distance = previousOutput[PdfNames.Encoding];

            PdfCosStream lastLevel;
            lastLevel = previousOutput[PdfNames.ToUnicode] as PdfCosStream;

            string lastNames;
            string registerAssembly;

            lastNames = previousOutput.GetKeyValueAsString(PdfNames.BaseFont, "");
            registerAssembly = rebuildTextFile.GetKeyValueAsString(PdfNames.BaseFont, "");

            // When the names differ, the descendant dictionary itself is changed so that it
            // carries the parent's BaseFont, which OrderImage then uses as the substitution key
            // and load name; the document object stays changed after this call.
            if (lastNames.Equals(registerAssembly) == false)
            {
                rebuildTextFile[PdfNames.BaseFont] = new PdfCosName(lastNames);
            }

            return RebuildTextFile(rebuildTextFile, distance, lastLevel, activeLock);
        }
        #endregion Public Static Methods

        #region Private Static Methods

        #region FindView

        /// <summary>
        /// Copies the descriptor's Flags, ItalicAngle, Ascent, Descent, CapHeight, XHeight and
        /// MissingWidth into the CommandStream, each defaulting to 0, and then resolves a font into
        /// EditIcon. As used here, activeLock is the descriptor, lastNames the BaseFont, firstColor
        /// the Subtype, rootSession true on the composite path, and nextCategory the substitution
        /// table, which may be null. With a table, the order is: a fixed global key, BaseFont plus
        /// a fixed suffix, the embedded program, the BaseFont key, a second fixed key, and finally
        /// system fonts. Without a table only the embedded program and system fonts are tried.
        /// </summary>
        private static void OrderImage(CommandStream previousOutput, PdfCosDictionary activeLock, string lastNames, string firstColor, bool rootSession, PdfFontSubstitution nextCategory)
        {
            // Get font name
            string firstName = lastNames;
            // An empty BaseFont falls back to the descriptor's FontName, but only for loading and
            // for the AttachMemory test; cache keys and the NavigateTemplate and SplitStore
            // lookups below still use the raw BaseFont.
            if (firstName == "")
            {
                firstName = activeLock.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Flags
            previousOutput.CopyDevice = (int)activeLock.GetKeyValueAsNumber(PdfNames.Flags, 0d);
            // ItalicAngle
            previousOutput.CleanAssistant = activeLock.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0d);
            // Ascent
            previousOutput.OrderTemplate = activeLock.GetKeyValueAsNumber(PdfNames.Ascent, 0d);
            // Decent
            previousOutput.BatchBuildMenuItem = activeLock.GetKeyValueAsNumber(PdfNames.Descent, 0d);
            // CapHeight
            previousOutput.RemoveBitmap = activeLock.GetKeyValueAsNumber(PdfNames.CapHeight, 0d);
            // XHeight
            previousOutput.DisconnectCondition = activeLock.GetKeyValueAsNumber(PdfNames.XHeight, 0d);
            // MissingWidth
            previousOutput.InsertCommand = activeLock.GetKeyValueAsNumber(PdfNames.MissingWidth, 0d);

            // Make sure that embedded fonts are only enumarated once.

            PdfCosStream bitSource;
            bitSource = activeLock[PdfNames.FontFile] as PdfCosStream;

            PdfCosStream disconnectBitmap;
            disconnectBitmap = activeLock[PdfNames.FontFile2] as PdfCosStream;

            PdfCosStream addAssembly;
            addAssembly = activeLock[PdfNames.FontFile3] as PdfCosStream;

            PdfCosStream lastLevel;
            // The first stream present wins, in the order FontFile, FontFile2, FontFile3; for
            // example, a descriptor with both FontFile2 and FontFile3 uses FontFile2.
            lastLevel = (bitSource != null) ? bitSource : (disconnectBitmap != null) ? disconnectBitmap : addAssembly;

            // ReduceAddin records whether an embedded program is present; ShowQueue and
            // RebuildTextFile read it to choose encoding defaults and whether a CID font gets an
            // ordering table. Every substitution branch below resets it to false.
            previousOutput.ReduceAddin = lastLevel != null;

            if (nextCategory != null)
            {
                // The global mapping key is checked before the embedded program, so a table that
                // holds it redirects every font, embedded or not.
                if (nextCategory.Mappings.ContainsKey(AddinLayout.EditConnection(41972)))
                {
                    // OrderImage in the table acts as a cache with the same keys as Mappings, so
                    // each mapped stream is loaded once. The first CommandStream that loads it is
                    // stored, and later fonts with the same key share its EditIcon while keeping
                    // their own descriptor metrics.
                    if (nextCategory.OrderImage.ContainsKey(AddinLayout.EditConnection(41972)) == false)
                    {
                        ProcessDockingPane(previousOutput, firstName, firstColor, nextCategory.Mappings[AddinLayout.EditConnection(41972)], false, rootSession);
                        nextCategory.OrderImage[AddinLayout.EditConnection(41972)] = previousOutput;
                    }

                    previousOutput.EditIcon = nextCategory.OrderImage[AddinLayout.EditConnection(41972)].EditIcon;

                    previousOutput.ReduceAddin = false;
                }
                else if (nextCategory.Mappings.ContainsKey(lastNames + AddinLayout.EditConnection(42025)))
                {
                    // The per-font key is BaseFont with a fixed suffix appended; because it is
                    // tested before the embedded program, it can replace embedded fonts as well.
                    if (nextCategory.OrderImage.ContainsKey(lastNames + AddinLayout.EditConnection(42025)) == false)
                    {
                        ProcessDockingPane(previousOutput, firstName, firstColor, nextCategory.Mappings[lastNames + AddinLayout.EditConnection(42025)], false, rootSession);
                        nextCategory.OrderImage[lastNames + AddinLayout.EditConnection(42025)] = previousOutput;
                    }
                    previousOutput.EditIcon = nextCategory.OrderImage[lastNames + AddinLayout.EditConnection(42025)].EditIcon;

                    previousOutput.ReduceAddin = false;
                }
                else if (lastLevel != null)
                {
                    // The embedded program is loaded directly and is not cached; the five-argument
                    // overload sets ReduceAddin to true.
                    ProcessDockingPane(previousOutput, firstName, firstColor, lastLevel, rootSession);
                }
                else if (nextCategory.Mappings.ContainsKey(lastNames))
                {
                    // The plain BaseFont key applies only when nothing is embedded, unlike the
                    // suffixed key above.
                    if (nextCategory.OrderImage.ContainsKey(lastNames) == false)
                    {
                        ProcessDockingPane(previousOutput, firstName, firstColor, nextCategory.Mappings[lastNames], false, rootSession);
                        nextCategory.OrderImage[lastNames] = previousOutput;
                    }
                    previousOutput.EditIcon = nextCategory.OrderImage[lastNames].EditIcon;

                    previousOutput.ReduceAddin = false;
                }
                else if (nextCategory.Mappings.ContainsKey(AddinLayout.EditConnection(42062)))
                {
                    if (nextCategory.OrderImage.ContainsKey(AddinLayout.EditConnection(42062)) == false)
                    {
                        ProcessDockingPane(previousOutput, firstName, firstColor, nextCategory.Mappings[AddinLayout.EditConnection(42062)], false, rootSession);
                        nextCategory.OrderImage[AddinLayout.EditConnection(42062)] = previousOutput;
                    }
                    previousOutput.EditIcon = nextCategory.OrderImage[AddinLayout.EditConnection(42062)].EditIcon;

                    previousOutput.ReduceAddin = false;
                }
                else if (rootSession == false)
                {
                    // When AttachMemory accepts the name and the Subtype differs from one fixed
                    // value, the font is loaded by BaseFont alone through NavigateTemplate, which
                    // also replaces the flags; in every other case SplitStore loads it by name and
                    // Subtype.
                    if (SelectionInvoker.AttachMemory(firstName))
                    {
                        if (firstColor != AddinLayout.EditConnection(3206))
                        {
                            NavigateTemplate(previousOutput, lastNames, true, false);
                        }
                        else
                        {
                            SplitStore(previousOutput, lastNames, firstColor, true, rootSession);
                        }
                    }
                    else
                    {
                        SplitStore(previousOutput, lastNames, firstColor, true, rootSession);
                    }
                }
                else
                {
                    // On the composite path the AttachMemory test is skipped and SplitStore
                    // receives rootSession as true.
                    SplitStore(previousOutput, lastNames, firstColor, true, rootSession);
                }
            }
            else if (lastLevel != null)
            {
                // The same order applies when no substitution table is given, minus all mapping
                // keys; the boolean result is not read.
                bool firstSortColumn;
                firstSortColumn = ProcessDockingPane(previousOutput, firstName, firstColor, lastLevel, rootSession);
            }
            else if (rootSession == false)
            {
                    if (SelectionInvoker.AttachMemory(firstName))
                    {
                        if (firstColor != AddinLayout.EditConnection(3206))
                        {
                            NavigateTemplate(previousOutput, lastNames, true, false);
                        }
                        else
                        {
                            SplitStore(previousOutput, lastNames, firstColor, true, rootSession);
                        }
                    }
                    else
                    {
                        SplitStore(previousOutput, lastNames, firstColor, true, rootSession);
                    }
                }
            else
            {
                SplitStore(previousOutput, lastNames, firstColor, true, rootSession);
            }

            // When there is no font object, or the object has no loaded font, one last load runs
            // under a fixed substitute name. The composite path skips it, so RebuildTextFile can
            // return null for an unknown font instead.
            if (previousOutput.EditIcon == null || previousOutput.EditIcon.RebuildTextFile == null)
            {
                // No font found. if not in ignore mode replace with substitute font.

                if (rootSession == false)
                {
                    NavigateTemplate(previousOutput, AddinLayout.EditConnection(42079), false, false);
                }
            }
        }

        /// <summary>
        /// Loads a font by name only, with no stream and an empty subtype. The second bool is
        /// passed on as the last ShowDatabase argument and the first is not read. On success the
        /// loaded font's BuildConfig replaces the descriptor Flags in CopyDevice, which changes the
        /// symbolic test in ShowQueue.
        /// </summary>
        private static void NavigateTemplate(CommandStream previousOutput, string activeLock, bool lastNames, bool firstColor)
        {
            previousOutput.ReduceAddin = false;

            previousOutput.EditIcon = OutlineDesigner.ShowDatabase(null, "", activeLock, 0, true, false, firstColor);
            if (previousOutput.EditIcon.RebuildTextFile != null)
            {
                previousOutput.CopyDevice = previousOutput.EditIcon.RebuildTextFile.BuildConfig;
            }
        }

        /// <summary>
        /// Loads by name and Subtype without a stream. rootSession goes into the same ShowDatabase
        /// slot that ProcessDockingPane fills with its last argument, and the bool firstColor is
        /// not read.
        /// </summary>
        private static void SplitStore(CommandStream previousOutput, string activeLock, string lastNames, bool firstColor, bool rootSession)
        {
            previousOutput.ReduceAddin = false;

            previousOutput.EditIcon = OutlineDesigner.ShowDatabase(null, lastNames, activeLock, 0, true, rootSession, false);
        }

        /// <summary>
        /// Loads an embedded PDF font stream. A Subtype key inside the stream overrides the font's
        /// Subtype, otherwise the font's value is kept. The decoded stream goes to the general
        /// overload with the embedded flag set, so ReduceAddin ends up true.
        /// </summary>
        private static bool ProcessDockingPane(CommandStream previousOutput, string activeLock, string lastNames, PdfCosStream firstColor, bool rootSession)
        {
            lastNames = firstColor.GetKeyValueAsString(PdfNames.Subtype, lastNames);

            Stream rebuildAddOn;
            rebuildAddOn = firstColor.DecodedStream;
            return ProcessDockingPane(previousOutput, activeLock, lastNames, rebuildAddOn, true, rootSession);
        }

        /// <summary>
        /// Loads a font from any Stream. Here rootSession is the embedded flag stored in
        /// ReduceAddin and nextCategory is forwarded to ShowDatabase. The result tells whether a
        /// font object came back, which is not the same as a font having loaded.
        /// </summary>
        private static bool ProcessDockingPane(CommandStream previousOutput, string activeLock, string lastNames, Stream firstColor, bool rootSession, bool nextCategory)
        {
            // Save current position in stream and reset it at the end. In some cases we need to enumerate font more than once ...

            long previous;
            previous = firstColor.Position;

            previousOutput.ReduceAddin = rootSession;

            previousOutput.EditIcon = OutlineDesigner.ShowDatabase(firstColor, lastNames, activeLock, 0, true, nextCategory, false);

            // Restoring Position lets a stream held in the substitution Mappings be read again by
            // a later call; the restore does not run if ShowDatabase throws.
            firstColor.Position = previous;
            return previousOutput.EditIcon != null;
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph table (ClearSymbol) and the matching array of 256
        /// glyph names for a simple or CharProcs font. It picks a cmap subtable, collects glyph
        /// names from the PDF Encoding entry, chooses from the Subtype and the font object's type
        /// how names map to glyphs, fills the table, and then names codes that reach a glyph but
        /// have no name. EditIcon.RebuildTextFile must already hold the loaded font.
        /// </summary>
        private static void ShowQueue(CommandStream previousOutput, PdfCosDictionary activeLock)
        {
            DialogManager disposeSession;
            disposeSession = previousOutput.EditIcon.RebuildTextFile;

            int lastNames;
            bool firstColor;

            lastNames = 0;
            // Value 4 of the flags, taken from the descriptor or from BuildConfig after
            // NavigateTemplate; it blocks the standard-encoding defaults and admits the platform 3
            // encoding 0 subtable.
            firstColor = (previousOutput.CopyDevice & 0x4) == 0x4;       // Symbolic

            OtfEncodingRecordTable nextCategory;
            nextCategory = null;

            // The font's first subtable is the default. The loop below can replace it, and because
            // later matches overwrite earlier ones, the last matching subtable in the font's order
            // wins: for example, subtables (1,0) then (3,1) in AttachClickHandler mode end on
            // (3,1).
            if (disposeSession.DeleteQueue != null)
            {
                if (disposeSession.DeleteQueue.Length > 0)
                {
                    nextCategory = disposeSession.DeleteQueue[0];
                }
            }

            TextFileResolver rootSession;
            rootSession = disposeSession.SaveNetwork;

            // Build cmap lookup.

            if (disposeSession.DeleteQueue != null)
            {
                for (lastNames = 0; lastNames < disposeSession.DeleteQueue.Length; lastNames++)
                {
                    OtfEncodingRecordTable buildStream;
                    buildStream = disposeSession.DeleteQueue[lastNames];

                    // Which subtables qualify depends on the mode the font reports in SaveNetwork;
                    // in any other mode the first subtable stays.
                    if (rootSession == TextFileResolver.activeLock)
                    {
                        // Symbol fonts symbol cmap is used if exists, otherwise 3,1 is used.

                        if (buildStream.PlatformID == 7)            // Mac Resources
                        {
                            nextCategory = buildStream;
                        }
                        else if (buildStream.PlatformID == 3)       // Windows
                        {
                            if (buildStream.EncodingID == 1)        // Unicode
                            {
                                nextCategory = buildStream;
                            }
                        }
                    }
                    else if (rootSession == TextFileResolver.AttachClickHandler)
                    {
                        // ISOAdobe font

                        if (buildStream.PlatformID == 1 && buildStream.EncodingID == 0)      // Macintosh / Roman
                        {
                            nextCategory = buildStream;
                        }
                        else if (buildStream.PlatformID == 3 && buildStream.EncodingID == 1) // Windows / Unicode
                        {
                            nextCategory = buildStream;
                        }
                        else if (firstColor && buildStream.PlatformID == 3 && buildStream.EncodingID == 0)   // Windows / Symbol
                        {
                            // Platform 3 encoding 0 only qualifies for fonts whose flags carry
                            // value 4.
                            nextCategory = buildStream;
                        }
                    }
                }
            }

            // BatchBuildStream is only replaced when a subtable was found; otherwise the font
            // keeps the one it already held.
            if (nextCategory != null)
            {
                disposeSession.BatchBuildStream = nextCategory;
            }

            int insertCommand;
            ushort[] buildAddin;
            string[] updateContext;

            insertCommand = 0;
            // buildAddin is the final code-to-glyph table. updateContext holds one glyph name per
            // code and starts with all entries null, so a font that no branch below assigns names
            // to keeps codes without names.
            buildAddin = new ushort[256];
            updateContext = new string[256];

            PdfCosName removeBitmap;
            removeBitmap = activeLock[PdfNames.Encoding] as PdfCosName;

            PdfCosDictionary lastNames2;

            // An Encoding given by name uses that name's table as is, without Differences.
            if (removeBitmap != null)
            {
                updateContext = MenuItemConverter.RebuildAddin(removeBitmap.Value);
            }
            else if ((lastNames2 = activeLock[PdfNames.Encoding] as PdfCosDictionary) != null)
            {
                PdfCosName renameSession;
                renameSession = lastNames2[PdfNames.BaseEncoding] as PdfCosName;

                // BaseEncoding wins when present. Without it, the standard table is used only for
                // fonts that are neither embedded nor symbolic, so embedded or symbolic fonts
                // start from empty names that only Differences fills.
                if (renameSession != null)
                {
                    updateContext = MenuItemConverter.RebuildAddin(renameSession.Value);
                }
                else if (previousOutput.ReduceAddin == false && firstColor == false)
                {
                    updateContext = MenuItemConverter.RebuildAddin(AddinLayout.EditConnection(37404));      // StandardEncoding
                }

                PdfCosArray displayOptions;
                displayOptions = lastNames2[PdfNames.Differences] as PdfCosArray;

                // Differences is read as runs: a number sets the current code, and each name after
                // it fills that code and moves on by one. For example, [32 /space /exclam 65 /A]
                // fills codes 32, 33 and 65. A name at a code outside 0..255, or one whose value
                // has one character or less, is skipped without moving the code on.
                if (displayOptions != null)
                {
                    for (lastNames = 0; lastNames < displayOptions.Length; lastNames++)
                    {
                        PdfCosNumber disconnectCondition;

                        if ((disconnectCondition = displayOptions[lastNames] as PdfCosNumber) != null)
                        {
                            insertCommand = (int)disconnectCondition.Value;
                        }

                        PdfCosName addAssembly;

                        if ((addAssembly = displayOptions[lastNames] as PdfCosName) != null && (insertCommand >= 0 && insertCommand < updateContext.Length))
                        {
                            if (addAssembly.Value.Length > 1)
                            {
                                updateContext[insertCommand++] = addAssembly.Value.Substring(1);
                            }
                        }
                    }
                }
            }
            else
            {
                // With no Encoding entry, an embedded font in built-in mode supplies its own names
                // through PluginEditor's TestMemory.
                if (previousOutput.ReduceAddin && previousOutput.EditIcon.RebuildTextFile.SaveNetwork == TextFileResolver.activeLock)
                {
                    updateContext = (previousOutput.EditIcon.RebuildTextFile as PluginEditor).TestMemory;
                }
                else
                {
                    // Fonts that are neither embedded nor symbolic get the standard table.
                    // Otherwise two specific font names, read from DisconnectClient, get their own
                    // fixed tables, and any other font keeps the empty array.
                    if (previousOutput.ReduceAddin == false && firstColor == false)
                    {
                        updateContext = MenuItemConverter.RebuildAddin(AddinLayout.EditConnection(37404));   // StandardEncoding
                    }
                    else if (previousOutput.EditIcon.RebuildTextFile.DisconnectClient == AddinLayout.EditConnection(42102))
                    {
                        // ZapfDingbats (Symbolic);
                        updateContext = MenuItemConverter.RebuildAddin(AddinLayout.EditConnection(3271));  
                    }
                    else if (previousOutput.EditIcon.RebuildTextFile.DisconnectClient == AddinLayout.EditConnection(42115))
                    {
                        // Symbol (Symbolic) take the logic used with non embedded Symbol
                        updateContext = MenuItemConverter.RebuildAddin(AddinLayout.EditConnection(37511)); 
                    }
                }
            }

            disposeSession.TestMemory = updateContext;

            // Builds the glyph index array.

            for (lastNames = 0; lastNames < 256; lastNames++)
            {
                // Every code first maps through QuoteStream applied to the code itself; the
                // mode-specific passes below only override codes that have a name.
                buildAddin[lastNames] = (ushort)disposeSession.QuoteStream(lastNames);
            }

            string heightMap;
            // The PDF Subtype sets the mapping mode and overrides the one read from SaveNetwork; a
            // subtype not listed keeps the font's own mode. For the first two subtypes the rule is
            // the same: built-in mode, or CleanDeployment for FormAttribute, or previousOutput
            // mode for ProjectDictionary. Because the ProjectDictionary test comes second, it wins
            // when both types apply.
            heightMap = activeLock.GetKeyValueAsString(PdfNames.Subtype, "");

            if (heightMap == AddinLayout.EditConnection(3176))
            {
                // Type1 font

                rootSession = TextFileResolver.activeLock;

                if (disposeSession is FormAttribute)
                {
                    rootSession = (disposeSession as FormAttribute).CleanDeployment;
                }

                if (disposeSession is ProjectDictionary)
                {
                    rootSession = TextFileResolver.previousOutput;
                }
            }
            else if (heightMap == AddinLayout.EditConnection(3189))
            {
                // Type1C font

                rootSession = TextFileResolver.activeLock;

                if (disposeSession is FormAttribute)
                {
                    rootSession = (disposeSession as FormAttribute).CleanDeployment;
                }

                if (disposeSession is ProjectDictionary)
                {
                    rootSession = TextFileResolver.previousOutput;
                }
            }
            else if (heightMap == AddinLayout.EditConnection(3206))
            {
                // OpenType CFF Font (Otf)
                // Adobe Implementation Notes for Technical Notes #5176:
                // Otf fonts that contains CFF tables use Unicode latin encoding and not the builtin font encoding to show text.

                if (disposeSession is SelectionInvoker || disposeSession is StreamLayout)
                {
                    // For this subtype, SelectionInvoker and StreamLayout fonts use built-in mode,
                    // FormAttribute fonts their own CleanDeployment, and all other fonts
                    // previousOutput mode.
                    rootSession = TextFileResolver.activeLock;
                }
                else if (disposeSession is FormAttribute)
                {
                    rootSession = (disposeSession as FormAttribute).CleanDeployment;
                }
                else
                {
                    rootSession = TextFileResolver.previousOutput;
                }
            }
            else if (heightMap == AddinLayout.EditConnection(41918))
            {
                // Type 0 CIDFontType0C fonts (use font builtin encoding)
                rootSession = TextFileResolver.activeLock;
            }
            else if (heightMap == AddinLayout.EditConnection(41945))
            {
                // Type 0 CIDFontType2 fonts (TrueType / OpenType). We refer to the cmap table to choose latin encoding.
                rootSession = TextFileResolver.previousOutput;
            }

            // In built-in mode each named code maps by glyph name through UpdateResource. Any mode
            // other than activeLock and AttachClickHandler leaves every default from QuoteStream
            // in place, and so does a subtable whose Encoding is MacSymbol.
            if (rootSession == TextFileResolver.activeLock)
            {
                // the font program's built-in encoding is used.
                for (lastNames = 0; lastNames < 256; lastNames++)
                {
                    // use builtin font program encoding.
                    if (updateContext[lastNames] != null)
                    {
                        buildAddin[lastNames] = (ushort)disposeSession.UpdateResource(updateContext[lastNames]);
                    }
                }
            }
            else if (rootSession == TextFileResolver.AttachClickHandler)
            {
                // Latin is used.

                // Mac Symbol.ttf
                if (firstColor == false && disposeSession.BatchBuildStream != null && disposeSession.BatchBuildStream.PlatformID == 3)
                {
                    // MS Windows symbol cmap. Map name to glyph index in  cmap table [0-255], U+0000, U+F000

                    for (lastNames = 0; lastNames < 256; lastNames++)
                    {
                        if (updateContext[lastNames] != null)
                        {
                            int lookupGlyphCode;
                            // For a font that is not symbolic and whose chosen subtable is on
                            // platform 3, each name is turned into a code point through the glyph
                            // list and then looked up with QuoteStream. A name the list does not
                            // know gives 0 and maps to glyph 0 rather than keeping the default.
                            lookupGlyphCode = PdfAdobeGlyphList.LookupGlyphCode(updateContext[lastNames]);

                            if (lookupGlyphCode == 0)
                            {
                                // non existing character.
                                buildAddin[lastNames] = 0;
                            }
                            else
                            {
                                // map glyph
                                buildAddin[lastNames] = (ushort)disposeSession.QuoteStream(lookupGlyphCode);
                            }
                        }
                    }
                }
                else if (firstColor == false && disposeSession.BatchBuildStream != null && disposeSession.BatchBuildStream.PlatformID == 1)
                {
                    // Mac Roman encoding. Map name to glyph index in  cmap table [0-255]

                    for (lastNames = 0; lastNames < 256; lastNames++)
                    {
                        if (updateContext[lastNames] != null)
                        {
                            // The name's position in MenuItemConverter.lastNames serves as the
                            // character code for the platform 1 subtable, so a name at index 65
                            // maps through QuoteStream(65). A result of 0 or -1 (index 0 or not
                            // found) falls back to lookup by name.
                            insertCommand = Array.IndexOf(MenuItemConverter.lastNames, updateContext[lastNames]);
                            if (insertCommand <= 0)
                            {
                                // map name to glyph using Unicode / PostScript naming conventions.
                                buildAddin[lastNames] = (ushort)disposeSession.UpdateResource(updateContext[lastNames]);
                            }
                            else
                            {
                                // map to glyph with same index.
                                buildAddin[lastNames] = (ushort)disposeSession.QuoteStream(insertCommand);
                            }
                        }
                    }
                }
                else if (disposeSession.BatchBuildStream != null && disposeSession.BatchBuildStream.Encoding == PdfFontEncoding.MacSymbol)
                {
                    // map name to glyph index, there is a possibility the the glyph will not end up beеing the good one.
                }
                else
                {
                    for (lastNames = 0; lastNames < 256; lastNames++)
                    {
                        // use Latin. map name to unicode.
                        if (updateContext[lastNames] != null)
                        {
                            // Lookup by name comes first. A result of 0 falls back to QuoteStream
                            // with the code itself, so code 65 with an unknown name still reaches
                            // whatever glyph the cmap gives code 65.
                            buildAddin[lastNames] = (ushort)disposeSession.UpdateResource(updateContext[lastNames]);
                            if (buildAddin[lastNames] == 0)
                            {
                                // Assume that Adobe attempted to map to the correct Unicode value for that character. We map glyph index to character code
                                buildAddin[lastNames] = (ushort)disposeSession.QuoteStream(lastNames);
                            }
                        }
                    }
                }
            }

            // Codes that reach a glyph but have no name get one, from the font's stored names when
            // present, otherwise from MenuItemConverter.rootSession. The completed array replaces
            // the font's TestMemory, which RebuildAddin passes on when the dictionary has no
            // Widths.
            for (lastNames = 0; lastNames < 256; lastNames++)
            {
                if (buildAddin[lastNames] != 0 && updateContext[lastNames] == null)
                {
                    if (disposeSession.TestMemory != null && disposeSession.TestMemory[lastNames] != null)
                    {
                        updateContext[lastNames] = disposeSession.TestMemory[lastNames];
                    }
                    else
                    {
                        updateContext[lastNames] = MenuItemConverter.rootSession[lastNames];
                    }
                }
            }
            disposeSession.TestMemory = updateContext;

            previousOutput.ClearSymbol = buildAddin;

            // NavigateDrive is created on every call and carries the Encoding name only when
            // Encoding was a name.
            previousOutput.NavigateDrive = ActivityEditor.CopyDevice(true, 1);
            if (removeBitmap != null)
                previousOutput.NavigateDrive.ShowQueue = removeBitmap.Value;
        }

        /// <summary>
        /// Simple fonts use scale 1, while RegisterAssembly passes a scale derived from its
        /// FontMatrix.
        /// </summary>
        private static void RebuildAddin(CommandStream previousOutput, PdfCosDictionary activeLock)
        {
            RebuildAddin(previousOutput, activeLock, 1d);
        }

        /// <summary>
        /// Builds width ranges as triples of first code, last code and width. NavigatePath holds
        /// the default triple and SplitPage the triples for each code; the existing default triple
        /// first takes MissingWidth as its width.
        /// </summary>
        private static void RebuildAddin(CommandStream previousOutput, PdfCosDictionary activeLock, double lastNames)
        {
            // Make sure that fonts use the .Notdef glyph for character signs that are not defined
            previousOutput.NavigatePath[2] = (ushort)previousOutput.InsertCommand;

            PdfCosArray firstColor;
            firstColor = activeLock[PdfNames.Widths] as PdfCosArray;

            if (firstColor != null)
            {
                int nextCategory;
                int registerAssembly;
                int queueTree;

                // FirstChar and LastChar are truncated to int. Any pair that is out of range or
                // reversed collapses to 0..0, so only the first width is kept, for code 0: for
                // example, FirstChar -1 gives the single triple [0, 0, w0].
                nextCategory = (int)activeLock.GetKeyValueAsNumber(PdfNames.FirstChar, 0d);
                registerAssembly = (int)activeLock.GetKeyValueAsNumber(PdfNames.LastChar, 0d);

                // FirstChar LastChar values must be in the range [0 255]
                if (nextCategory < 0 || registerAssembly > 255 || nextCategory > registerAssembly)
                {
                    nextCategory = registerAssembly = 0;
                }

                queueTree = 0;

                // The triple count follows LastChar - FirstChar + 1, but only as many triples are
                // filled as Widths has entries. For example, FirstChar 32, LastChar 34 and Widths
                // [250 333] give [32,32,250, 33,33,333, 0,0,0], with the last triple left at zero.
                previousOutput.SplitPage = new int[3 * (registerAssembly - nextCategory + 1)];

                int firstLength;
                firstLength = (registerAssembly - nextCategory + 1);

                if (firstLength > firstColor.Length)
                {
                    firstLength = firstColor.Length;
                }

                int charIndex;
                // Each width is multiplied by the scale and truncated toward zero; width 50 with
                // scale 10 stores 500, and 333 with scale 1.5 stores 499.
                for (charIndex = 0; charIndex < firstLength; charIndex++)
                {
                    // Scaling calculated according to formula given in PDF 1.7 reference - Chapter 9.2.4 Glyph Metrics
                    queueTree = (int)(firstColor.GetElementAsNumber(charIndex) * lastNames);

                    previousOutput.SplitPage[3 * charIndex] = charIndex + nextCategory;
                    previousOutput.SplitPage[3 * charIndex + 1] = charIndex + nextCategory;
                    previousOutput.SplitPage[3 * charIndex + 2] = queueTree;
                }
            }
            else
            {
                // Without Widths, the default triple covers codes 0 to 0xFFFF at 1000, which
                // replaces the MissingWidth set above. The per-code widths come from
                // SelectionInvoker.UpdateControl, keyed by BaseFont (a fixed name when it is
                // empty) together with the encoding names that ShowQueue stored.
                previousOutput.NavigatePath = new int[] { 0, 0xFFFF, 1000 };
                string headerFormat;

                headerFormat = activeLock.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (headerFormat == "") headerFormat = AddinLayout.EditConnection(3142);

                // Load the Adobe AFM file.
                previousOutput.SplitPage = SelectionInvoker.UpdateControl(headerFormat, previousOutput.EditIcon.RebuildTextFile.TestMemory);
            }
        }

        /// <summary>
        /// Builds a CommandStream for a CID font dictionary. activeLock is the parent's Encoding
        /// and firstColor the substitution table; lastNames is not read. The steps are: encoding
        /// CMap, font through OrderImage without system fallback, CID-to-glyph table or ordering
        /// table, then horizontal and vertical metrics. It returns null when the descriptor, the
        /// font or the CMap is missing.
        /// </summary>
        private static CommandStream RebuildTextFile(PdfCosDictionary previousOutput, PdfCosObject activeLock, PdfCosStream lastNames, PdfFontSubstitution firstColor)
        {
            CommandStream queueRoot;
            queueRoot = new CommandStream();

            PdfCosDictionary cleanOutline;
            cleanOutline = previousOutput[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (cleanOutline == null)
            {
                // FontDescriptor dictionary is required.
                return null;
            }

            string registerFile = "";

            PdfCosDictionary viewCondition;
            viewCondition = previousOutput[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (viewCondition != null)
            {
                string buildAddon;
                buildAddon = viewCondition.GetKeyValueAsString(PdfNames.Registry, "");

                string disconnectPlugin;
                disconnectPlugin = viewCondition.GetKeyValueAsString(PdfNames.Ordering, "");

                // Registry and Ordering are joined with a fixed separator and compared below to
                // pick an ordering table; without CIDSystemInfo the value stays the empty string.
                registerFile = buildAddon + AddinLayout.EditConnection(37401) + disconnectPlugin;
            }

            // Try to load the standard fonts CMaps
            PdfCosName queueBitmap;
            queueBitmap = activeLock as PdfCosName;

            // Two fixed names choose predefined CMaps through CopyDevice, one with true and one
            // with false as its first argument; any other name is passed to DisconnectCondition as
            // it stands.
            if (queueBitmap != null)
            {
                if (queueBitmap.Value == AddinLayout.EditConnection(42140))
                {
                    // Horizontal encoding
                    queueRoot.NavigateDrive = ActivityEditor.CopyDevice(true, 2);
                }
                else if (queueBitmap.Value == AddinLayout.EditConnection(42163))
                {
                    // Vertical encoding
                    queueRoot.NavigateDrive = ActivityEditor.CopyDevice(false, 2);
                }
                else
                {
                    // workaround for not implemented encoding.
                    queueRoot.NavigateDrive = ActivityEditor.DisconnectCondition(queueBitmap.Value);
                }
            }
            else if (activeLock is PdfCosStream)
            {
                // A CMap stream is matched by its CMapName first; when the name is unknown or
                // absent, the stream is parsed through CleanAssistant. An Encoding that is neither
                // a name nor a stream leaves NavigateDrive null, and the method returns null
                // further down.
                PdfCosName signalSourceChanged;
                signalSourceChanged = (activeLock as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

                if (signalSourceChanged != null)
                {
                    if (signalSourceChanged.Value == AddinLayout.EditConnection(42186))
                    {
                        queueRoot.NavigateDrive = ActivityEditor.DisconnectCondition(AddinLayout.EditConnection(759));
                    }
                    else if (signalSourceChanged.Value == AddinLayout.EditConnection(42205))
                    {
                        queueRoot.NavigateDrive = ActivityEditor.CopyDevice(true, 2);
                    }
                }

                if (queueRoot.NavigateDrive == null)
                {
                    queueRoot.NavigateDrive = ActivityEditor.CleanAssistant(activeLock as PdfCosStream);
                }
            }

            string firstLevel;

            firstLevel = previousOutput.GetKeyValueAsString(PdfNames.Subtype, "");

            // rootSession is true here, so OrderImage skips the AttachMemory test and the final
            // substitute; a font that cannot be found gives null just below.
            OrderImage(queueRoot, cleanOutline, previousOutput.GetKeyValueAsString(PdfNames.BaseFont, ""), firstLevel, true, firstColor);

            DialogManager rebuildTextFile;
            rebuildTextFile = queueRoot.EditIcon != null ? queueRoot.EditIcon.RebuildTextFile : null;

            if (rebuildTextFile == null)
            {
                return null;
            }

            TextFileResolver copyDevice;
            copyDevice = rebuildTextFile.SaveNetwork;

            PdfCosStream insertCommand;
            insertCommand = previousOutput[PdfNames.CIDToGIDMap] as PdfCosStream;

            // The CIDToGIDMap stream holds two bytes per CID, high byte first: bytes 01 2C give
            // glyph 300. C# evaluates the left ReadByte first, which keeps that order, and an odd
            // trailing byte is ignored.
            if (insertCommand != null)
            {
                PdfStream rebuildTextFile2;
                rebuildTextFile2 = insertCommand.DecodedStream;

                queueRoot.ClearSymbol = new ushort[rebuildTextFile2.Length / 2];

                for (int index = 0; index < queueRoot.ClearSymbol.Length; index++)
                {
                    queueRoot.ClearSymbol[index] = (ushort)((rebuildTextFile2.ReadByte() << 8) + rebuildTextFile2.ReadByte());
                }
            }
            else if (queueRoot.ReduceAddin == false)
            {
                // This runs only for fonts that are not embedded and have no map. AddAssembly is
                // called on the font, and one of five fixed Registry-Ordering strings selects the
                // table stored in PrintDatabase; any other ordering leaves PrintDatabase unset.
                rebuildTextFile.AddAssembly();

                if (registerFile == AddinLayout.EditConnection(42226))
                {
                    queueRoot.PrintDatabase = ActivityEditor.DisconnectCondition(AddinLayout.EditConnection(339));
                }
                else if (registerFile == AddinLayout.EditConnection(42247))
                {
                    queueRoot.PrintDatabase = ActivityEditor.DisconnectCondition(AddinLayout.EditConnection(372));
                }
                else if (registerFile == AddinLayout.EditConnection(42266))
                {
                    queueRoot.PrintDatabase = ActivityEditor.DisconnectCondition(AddinLayout.EditConnection(403));
                }
                else if (registerFile == AddinLayout.EditConnection(42291))
                {
                    queueRoot.PrintDatabase = ActivityEditor.DisconnectCondition(AddinLayout.EditConnection(440));
                }
                else if (registerFile == AddinLayout.EditConnection(42316))
                {
                    queueRoot.PrintDatabase = ActivityEditor.DisconnectCondition(AddinLayout.EditConnection(477));
                }
            }

            // A missing CMap gives null even when a font was loaded above.
            if (queueRoot.NavigateDrive == null)
            {
                return null;
            }

            queueRoot.ClosePane = queueRoot.NavigateDrive.RebuildTextFile;

            // For two resolver modes the map is read again with PdfNumberReader and replaces the
            // table built above; the 64-byte buffer is handed to each ReadUShort call.
            if (copyDevice == TextFileResolver.AttachClickHandler || copyDevice == TextFileResolver.lastNames)
            {
                // CIDToGlyphMap defines the mapping from character codes to glyph identifiers. we use this map to find glyphs.

                PdfCosStream folderSel;
                folderSel = previousOutput[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (folderSel != null)
                {
                    byte[] doubleClickBar = new byte[64];

                    PdfStream fileInBackground;
                    fileInBackground = folderSel.DecodedStream;

                    queueRoot.ClearSymbol = new ushort[fileInBackground.Length / 2];

                    for (int index = 0; index < queueRoot.ClearSymbol.Length; index++)
                    {
                        queueRoot.ClearSymbol[index] = PdfNumberReader.ReadUShort(fileInBackground, doubleClickBar);
                    }
                }
            }

            ushort codeWarning;
            // DW defaults to 1000 and is truncated to ushort, so the default triple covers CIDs 0
            // to 0xFFFF with that width.
            codeWarning = (ushort)previousOutput.GetKeyValueAsNumber(PdfNames.DW, 1000d);

            queueRoot.NavigatePath = new int[] { 0, 0xFFFF, codeWarning };

            PdfCosArray lastNames2;
            lastNames2 = previousOutput[PdfNames.W] as PdfCosArray;

            // W is parsed into triples of first CID, last CID and width. The form "c [w1 w2 ...]"
            // gives one triple per width, and "cfirst clast w" gives one triple for the whole
            // range. Each group is inserted where a backward scan stops at the last triple whose
            // start is not greater, which keeps triples ordered by first CID. For example, W [10
            // 20 700 1 [500 600]] gives [1,1,500, 2,2,600, 10,20,700], and a zero triple is then
            // put in front.
            if (lastNames2 != null)
            {
                int updateContext;
                int registerClickHandler;
                int fileSel;
                int clearSource;
                int lastLength;
                int widthCount;
                int lastIndex;

                PdfCosArray buildMenuItem = null;
                List<int> insertOrderedList = new List<int>();

                int lastInsertIndex = 0;
                lastLength = lastNames2.Length;

                int lastEnd = 0;
                while (lastEnd + 1 < lastLength)
                {
                    // The start CID is truncated to ushort, and the CIDs of the array form also
                    // pass through ushort, so values past 65535 wrap around to 0.
                    updateContext = (ushort)lastNames2.GetElementAsNumber(lastEnd);
                    buildMenuItem = lastNames2[lastEnd + 1] as PdfCosArray;

                    lastInsertIndex = insertOrderedList.Count;
                    for (lastIndex = insertOrderedList.Count - 3; lastIndex >= 0; lastIndex -= 3)
                    {
                        if (updateContext >= insertOrderedList[lastIndex])
                        {
                            break;
                        }
                        lastInsertIndex = lastIndex;
                    }
                    if (buildMenuItem != null)
                    {
                        for (widthCount = buildMenuItem.Length, clearSource = 0; clearSource < widthCount; clearSource++)
                        {
                            fileSel = (int)buildMenuItem.GetElementAsNumber(clearSource);
                            insertOrderedList.Insert(lastInsertIndex++, (ushort)(updateContext + clearSource));
                            insertOrderedList.Insert(lastInsertIndex++, (ushort)(updateContext + clearSource));
                            insertOrderedList.Insert(lastInsertIndex++, fileSel);
                        }
                        lastEnd = lastEnd + 2;
                    }
                    else
                    {
                        // The range form needs three elements, so a start followed by only one
                        // more element ends parsing; the while condition already requires two.
                        if (lastEnd + 2 >= lastLength)
                        {
                            break;
                        }

                        registerClickHandler = (int)lastNames2.GetElementAsNumber(lastEnd + 1);
                        fileSel = (int)lastNames2.GetElementAsNumber(lastEnd + 2);

                        insertOrderedList.Insert(lastInsertIndex++, updateContext);
                        insertOrderedList.Insert(lastInsertIndex++, registerClickHandler);
                        insertOrderedList.Insert(lastInsertIndex++, fileSel);
                        lastEnd = lastEnd + 3;
                    }
                }
                if (insertOrderedList.Count > 0)
                {
                    if (insertOrderedList[0] != 0)
                    {
                        // Missing first Cid, the first CID should be zero and point to a notdef glyph. This insures standard compliance.
                        insertOrderedList.InsertRange(0, new int[3]);
                    }
                }
                queueRoot.SplitPage = insertOrderedList.ToArray();
            }

            PdfCosArray lastNames3;
            lastNames3 = previousOutput[PdfNames.W2] as PdfCosArray;

            // W2 is parsed the same way into groups of five: first CID, last CID, vertical width,
            // and the x and y of the position vector. The array form reads only Length/3 complete
            // triples, so leftover elements are ignored. For example, W2 [5 [-1000 500 880]] gives
            // [5,5,-1000,500,880], and a zero group is then put in front.
            if (lastNames3 != null)
            {
                int bitmap;
                int controlState, controlPosition, metricsCid, registerAssembly0, yPosMetric;
                int lastEnd, innerIndex, lastLength;

                PdfCosArray addAssembly = null;
                List<int> signalColor = new List<int>();

                int newValueChanged = 0;
                lastLength = lastNames3.Length;

                int nextState = 0;
                while (nextState + 1 < lastLength)
                {
                    // vertical
                    bitmap = (ushort)lastNames3.GetElementAsNumber(nextState);
                    addAssembly = lastNames3[nextState + 1] as PdfCosArray;

                    newValueChanged = signalColor.Count;
                    for (innerIndex = signalColor.Count - 5; innerIndex >= 0; innerIndex -= 5)
                    {
                        if (bitmap >= signalColor[innerIndex])
                        {
                            break;
                        }
                        newValueChanged = innerIndex;
                    }

                    if (addAssembly != null)
                    {
                        for (controlPosition = addAssembly.Length / 3, lastEnd = 0; lastEnd < controlPosition; lastEnd++)
                        {
                            metricsCid = (int)addAssembly.GetElementAsNumber(3 * lastEnd);
                            controlState = (int)addAssembly.GetElementAsNumber(3 * lastEnd + 1);
                            registerAssembly0 = (int)addAssembly.GetElementAsNumber(3 * lastEnd + 2);

                            signalColor.Insert(newValueChanged++, (ushort)(bitmap + lastEnd));
                            signalColor.Insert(newValueChanged++, (ushort)(bitmap + lastEnd));
                            signalColor.Insert(newValueChanged++, metricsCid);
                            signalColor.Insert(newValueChanged++, controlState);
                            signalColor.Insert(newValueChanged++, registerAssembly0);
                        }

                        nextState = nextState + 2;
                    }
                    else
                    {
                        // The range form needs five elements; a shorter tail ends parsing.
                        if (nextState + 4 >= lastLength)
                        {
                            break;
                        }

                        yPosMetric = (int)lastNames3.GetElementAsNumber(nextState + 1);
                        metricsCid = (int)lastNames3.GetElementAsNumber(nextState + 2);
                        controlState = (int)lastNames3.GetElementAsNumber(nextState + 3);
                        registerAssembly0 = (int)lastNames3.GetElementAsNumber(nextState + 4);

                        signalColor.Insert(newValueChanged++, bitmap);
                        signalColor.Insert(newValueChanged++, yPosMetric);
                        signalColor.Insert(newValueChanged++, metricsCid);
                        signalColor.Insert(newValueChanged++, controlState);
                        signalColor.Insert(newValueChanged++, registerAssembly0);
                        nextState = nextState + 5;
                    }
                }

                if (signalColor.Count > 0)
                {
                    if (signalColor[0] != 0)
                    {
                        // Missing first Cid, the first CID should be zero and point to a notdef glyph. This insures standard compliance.
                        signalColor.InsertRange(0, new int[5]);
                    }
                }
                queueRoot.EnableFile = signalColor.ToArray();
            }

            return queueRoot;
        }
        #endregion RebuildTextFile
        #endregion Private Static Methods

        /// <summary>
        /// Builds a CommandStream for a font defined by CharProcs. A font object of a fixed subtype
        /// is created with no stream and cast to ConnectionService, given its matrix and bounding
        /// box, then its encoding and widths, and finally its glyph procedures. FontMatrix is only
        /// taken with exactly six numbers and FontBBox with exactly four; otherwise the font
        /// object's existing values are used.
        /// </summary>
        internal static CommandStream RegisterAssembly(PdfCosDictionary previousOutput)
        {
            CommandStream queueRoot;
            queueRoot = new CommandStream();
            queueRoot.EditIcon = OutlineDesigner.ShowDatabase(null, AddinLayout.EditConnection(3225), "", 0, false, false, false);

            ConnectionService userFont;
            userFont = queueRoot.EditIcon.RebuildTextFile as ConnectionService;

            PdfCosArray fontMatrix;
            fontMatrix = previousOutput[PdfNames.FontMatrix] as PdfCosArray;

            if (fontMatrix != null && fontMatrix.Length == 6)
            {
                double[] matrixValues;
                matrixValues = ActivatorSettings.EditConnection(fontMatrix);

                userFont.CleanOutline = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
            }

            PdfCosArray fontBBox;
            fontBBox = previousOutput[PdfNames.FontBBox] as PdfCosArray;

            if (fontBBox != null && fontBBox.Length == 4)
            {
                userFont.ViewCondition = ActivatorSettings.EditConnection(fontBBox);
            }

            // The bounding box is transformed through CleanOutline whether or not the dictionary
            // supplied either value, so both must already hold values at this point.
            userFont.ViewCondition = userFont.CleanOutline.TransformRectangle(userFont.ViewCondition[0], userFont.ViewCondition[1], userFont.ViewCondition[2], userFont.ViewCondition[3]);

            ShowQueue(queueRoot, previousOutput);
            // Widths for such fonts are in glyph space, so the scale is M11 × 1000: the matrix
            // [0.001 0 0 0.001 0 0] gives 1, and [0.01 0 0 0.01 0 0] turns width 50 into 500.
            // ShowQueue runs first so that the width fallback can read the stored names.
            RebuildAddin(queueRoot, previousOutput, userFont.CleanOutline.M11 * 1000d);

            PdfCosDictionary charProcs;
            charProcs = previousOutput[PdfNames.CharProcs] as PdfCosDictionary;

            if (charProcs != null)
            {
                // The glyph procedures are handed over last, after the encoding names and widths
                // are in place.
                userFont.ChangeSymbol(charProcs);
            }

            return queueRoot;
        }
    }
}

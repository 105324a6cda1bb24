/*
 * Provides a base for font-like objects that map character codes to glyph indices and build glyph
 * definitions, along with a static factory that picks which concrete object to create. HideMethod
 * inspects a stream with format probes, or otherwise decides from its name, path and flag
 * arguments. It returns the chosen instance, or null. When a subclass overrides UpdateConnection
 * to return candidate tables, LoadImage picks one of them as encodingTable. ResolveForm and
 * SearchAssistant then look codes up in that table, and FormatTextFile caches per-code results
 * from the overridable GenerateTextFile. The many int, short and string properties are plain
 * storage around fields, with no logic of their own.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    /// <summary>
    /// The base implementations return empty defaults: null tables, 0 or -1 codes, and null glyphs.
    /// A plain ImageType therefore maps every code to 0 until encodingTable is set.
    /// </summary>
    internal class ImageType
    {
        internal ImageType ()
        {
            // The glyph cache must exist before FormatTextFile runs, because that method reads it
            // without a null check.
            this.formats = new Dictionary<int, GlyphDefinition> ();
        }

        /// <summary>
        /// The base returns null, which makes LoadImage do nothing; overriders supply the candidate
        /// tables that LoadImage scans.
        /// </summary>
        internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] UpdateConnection
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Holds the document passed to the most recent FormatTextFile call, including calls
        /// answered from the cache; it is null before the first call.
        /// </summary>
        internal DialogLoader ConnectDockingPane
        {
            get
            {
                return this.mDocument;
            }
        }

        internal GroupStack GenerateOutline
        {
            get
            {
                return this.handler;
            }
        }

        internal int AddTeltanex
        {
            get
            {
                return this.mcid;
            }

            set
            {
                this.mcid = value;
            }
        }

        internal int UncheckTemplate
        {
            get
            {
                return this.mcpid;
            }
            set
            {
                this.mcpid = value;
            }
        }

        internal int CopySelection
        {
            get
            {
                return this.render_begin_tag_count;
            }
            set
            {
                this.render_begin_tag_count = value;
            }
        }

        internal int ShowWindow
        {
            get
            {
                return this.render_begin_tag_execution_result;
            }
            set
            {
                this.render_begin_tag_execution_result = value;
            }
        }

        internal int SplitMemory
        {
            get
            {
                return this.temp_render_begin_tag_execution_result;
            }
            set
            {
                this.temp_render_begin_tag_execution_result = value;
            }
        }

        internal string UncheckDevice
        {
            get
            {
                return this.markedDisposed;
            }
            set
            {
                this.markedDisposed = value;
            }
        }

        internal string ExtractDevice
        {
            get
            {
                return this.secondId;
            }
            set
            {
                this.secondId = value;
            }
        }

        internal int AttachSelection
        {
            get
            {
                return this.temp_begin_tag_count;
            }
            set
            {
                this.temp_begin_tag_count = value;
            }
        }

        /// <summary>
        /// Setting this bypasses LoadImage's selection, since SearchAssistant reads whatever table
        /// is stored here; a null table makes every lookup return 0.
        /// </summary>
        internal virtual MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable ReduceDockingPane
        {
            get
            {
                return this.encodingTable;
            }
            set
            {
                this.encodingTable = value;
            }
        }

        internal virtual string[] ProcessAspect
        {
            get
            {
                return this.assemblyNames;
            }
            set
            {
                this.assemblyNames = value;
            }
        }

        internal BoundingBox ExtractEditor
        {
            get
            {
                return this.tagBoundingBox;
            }
            set
            {
                this.tagBoundingBox = value;
            }
        }

        internal ushort UncheckSelection
        {
            get
            {
                return this.tagId;
            }
            set
            {
                this.tagId = value;
            }
        }

        internal short ReduceStore
        {
            get
            {
                return this.pageDictIds;
            }
            set
            {
                this.pageDictIds = value;
            }
        }

        internal short CopyConnection
        {
            get
            {
                return this.nextSvgId;
            }
            set
            {
                this.nextSvgId = value;
            }
        }

        internal short FreeImage
        {
            get
            {
                return this.pdfIndex;
            }
            set
            {
                this.pdfIndex = value;
            }
        }

        internal short DetachEditor
        {
            get
            {
                return this.pagePlaceholderCount;
            }
            set
            {
                this.pagePlaceholderCount = value;
            }
        }

        internal short InsertToolbox
        {
            get
            {
                return this.pageOrientation;
            }
            set
            {
                this.pageOrientation = value;
            }
        }

        internal short GenerateQueue
        {
            get
            {
                return this.isReloadNeeded;
            }
            set
            {
                this.isReloadNeeded = value;
            }
        }

        internal short OpenMenuItem
        {
            get
            {
                return this.xpsDocWidth;
            }
            set
            {
                this.xpsDocWidth = value;
            }
        }

        /// <summary>
        /// Chooses and builds a concrete instance. With a stream, a passing SelectionSet probe
        /// wins, then a passing PaneInvoker probe, then the name argument is matched against
        /// resolved strings; otherwise a ResourceTable is loaded from detachAssembly. Without a
        /// stream, the name, a ConnectionType check on detachAssembly and both flags decide, with
        /// ResourceTable as the last fallback. begin_tag_execution_result is only forwarded to the
        /// SelectionSet reader.
        /// </summary>
        internal static ImageType HideMethod(Stream stream, string displayAssemblyQualifiedName, string detachAssembly, int begin_tag_execution_result, bool encrypted_DisclosurePanel, bool someEnckdDP)
        {
            ImageType renderDevice = null;

            if (stream != null)
            {
                // The start position is saved so every probe and reader can be rewound to it;
                // without the resets, a reader would start wherever the previous probe left the
                // stream.
                long pos = stream.Position;
                if (SelectionSet.TestPane(stream))
                {
                    stream.Position = pos;
                    SelectionSet otf = new SelectionSet ();
                    // A non-null result is a separate byte block, which CommandToken reads from
                    // its own MemoryStream. A null result means the stream is kept as a
                    // SelectionSet.
                    byte[] cff = otf.JoinPane(stream,begin_tag_execution_result);
                    if (cff == null)
                    {
                        // A SelectionSet is returned only if this table is found and valid.
                        // Otherwise renderDevice stays null and the method returns null, even
                        // though the probe passed.
                        var cffTable = otf.OrderLine.GetFontTable (1819239265); // 'loca'
                        if (cffTable != null)
                        {
                            if (cffTable.IsValid == true)
                            {
                                renderDevice = otf;
                            }
                        }
                    }
                    else
                    {
                        MemoryStream cffStream = new MemoryStream (cff);
                        CommandToken cffr = new CommandToken ();
                        // This reads from the extracted bytes, not from the original stream.
                        cffr.JoinPane (cffStream, true);
                        renderDevice = cffr;
                    }
                }
                else
                {
                    stream.Position = pos;
                    if (PaneInvoker.ListAction(stream))
                    {
                        stream.Position = pos;
                        PaneInvoker cffr = new PaneInvoker();
                        cffr.JoinPane(stream);
                        renderDevice = cffr;
                    }
                    else
                    {
                        // The three resolved strings share one CommandToken path, which reads the
                        // original stream from the saved position.
                        if (displayAssemblyQualifiedName == AssemblyResolver.DeleteControl (41002) || displayAssemblyQualifiedName == AssemblyResolver.DeleteControl (41031) || displayAssemblyQualifiedName == AssemblyResolver.DeleteControl (41046))
                        {
                            stream.Position = pos;
                            CommandToken cffr = new CommandToken();
                            cffr.JoinPane(stream,true);
                            renderDevice = cffr;
                        }
                        else if (displayAssemblyQualifiedName == AssemblyResolver.DeleteControl (41065))
                        {
                            stream.Position = pos;
                            PaneInvoker cffr = new PaneInvoker();
                            cffr.JoinPane(stream);
                            renderDevice = cffr;
                        }
                        else
                        {
                            // This fallback does not read the stream; it loads from
                            // detachAssembly, and the instance is returned whatever JoinPane
                            // reports.
                            ResourceTable ttfr = new ResourceTable();
                            bool succ = ttfr.JoinPane (detachAssembly);
                            renderDevice = ttfr;
                        }
                    }
                }
            }
            else if (displayAssemblyQualifiedName == AssemblyResolver.DeleteControl (28650))
            {
                renderDevice = new AssistantToken ();
            }
            else if (ConnectionType.PrintDialog (detachAssembly) && !encrypted_DisclosurePanel && displayAssemblyQualifiedName != AssemblyResolver.DeleteControl (28631) && someEnckdDP)
            {
                ConnectionType pdfcore = new ConnectionType ();
                pdfcore.JoinPane (detachAssembly);
                renderDevice = pdfcore;
            }
            else
            {
                ResourceTable ttf1 = new ResourceTable ();
                bool ok = ttf1.JoinPane (detachAssembly);

                // A non-null value from ClearDrive replaces the loaded ResourceTable as the
                // result.
                var err = ttf1.ClearDrive ();
                if (err != null)
                    renderDevice = err;
                else
                    renderDevice = ttf1;
            }

            return renderDevice;
        }

        /// <summary>
        /// Base mapping for string codes, which always answers 0; subclasses override it.
        /// </summary>
        internal virtual int ChangeEmulator (string code)
        {
            return 0;
        }

        /// <summary>
        /// Looks the code up, then retries with 0xF000 added, so 0x41 becomes 0xF041. Each retry
        /// runs only while the previous lookup returned 0, so 0 is treated as "not found".
        /// </summary>
        internal int ResolveForm (int code)
        {
            int gid = SearchAssistant (code);
            if (gid==0)
            {
                gid = SearchAssistant (0xf000 + code);
            }

            // midline horizontal ellipsis
            if (gid==0 && code == 8943)
            {
                gid = SearchAssistant(0x2026); // horizontal ellipsis
            }
            return gid;
        }

        /// <summary>
        /// The code is cast to ushort for the map, so only the low 16 bits count; 0x10041 is looked
        /// up as 0x0041. The dash fallbacks apply only when code 150 or 151 itself is absent from
        /// the map.
        /// </summary>
        internal virtual int SearchAssistant(int code)
        {
            int gid = 0;
            if (encodingTable != null)
            {
                if (encodingTable.EncodingMap.ContainsKey((ushort)code))
                {
                    gid = encodingTable.EncodingMap[(ushort)code];
                }
                // en dash
                else if(code== 150)
                {
                    if (encodingTable.EncodingMap.ContainsKey(0x2013))
                    {
                        gid = encodingTable.EncodingMap[0x2013];
                    }
                }
                // em dash
                else if(code== 151)
                {
                    if (encodingTable.EncodingMap.ContainsKey(0x2014))
                    {
                        gid = encodingTable.EncodingMap[0x2014];
                    }
                }

            }

            return gid;
        }

        /// <summary>
        /// Results are cached by code alone, so later calls with a different phi or path get the
        /// first result. A null from GenerateTextFile is cached too and returned without
        /// regenerating. The document is stored before the cache check, so it is updated even on a
        /// cache hit.
        /// </summary>
        internal GlyphDefinition FormatTextFile (int code,DialogLoader document,double phi, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            this.mDocument = document;
            if (formats.ContainsKey (code))
            {
                return formats[code];
            }
            GlyphDefinition result=GenerateTextFile (code,phi,path);
            formats[code] = result;
            return result;
        }

        /// <summary>
        /// Override point for building a glyph; FormatTextFile calls it at most once per code on
        /// each instance.
        /// </summary>
        protected virtual GlyphDefinition GenerateTextFile(int code, double phi, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            return null;
        }

        /// <summary>
        /// The base returns -1 for every code; overriders supply their own mapping.
        /// </summary>
        internal virtual int SortCommand (int code)
        {
            return -1;
        }

        /// <summary>
        /// Picks the encoding table from UpdateConnection in two passes, each walking the array
        /// from the last entry to the first, so later entries win. Only tables with the Def
        /// encoding and a non-empty map qualify, and the first pass also requires one of two
        /// platform and encoding ID pairs. If nothing qualifies, encodingTable keeps its previous
        /// value.
        /// </summary>
        internal void LoadImage()
        {
            if (this.UpdateConnection != null)
            {
                for (int i = this.UpdateConnection.Length - 1; i >= 0; i--)
                {
                    if (this.UpdateConnection[i] != null)
                    {
                        if (this.UpdateConnection[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Def)
                        {
                            if (this.UpdateConnection[i].PlatformID == 3 && this.UpdateConnection[i].EncodingID == 10 || this.UpdateConnection[i].PlatformID == 0 && this.UpdateConnection[i].EncodingID == 4) // prefered
                            {
                                if (this.UpdateConnection[i].EncodingMap.Count > 0)
                                {
                                    this.encodingTable = this.UpdateConnection[i];
                                    return;
                                }
                            }
                        }
                    }
                }

                // Fallback pass that accepts any qualifying table, whatever its platform and
                // encoding IDs.
                for (int i = this.UpdateConnection.Length - 1; i >= 0; i--)
                {
                    if (this.UpdateConnection[i] != null)
                    {
                        if (this.UpdateConnection[i].Encoding == MivaFen.Core.Encodings.PdfFontEncoding.Def)
                        {
                            if (this.UpdateConnection[i].EncodingMap.Count > 0)
                            {
                                this.encodingTable = this.UpdateConnection[i];
                                return;
                            }
                        }
                    }
                }
            }
        }

        private DialogLoader mDocument;
        protected GroupStack handler;
        private int mcid;
        private int mcpid;
        private int render_begin_tag_count;
        private int render_begin_tag_execution_result;
        private int temp_render_begin_tag_execution_result;
        private int temp_begin_tag_count;
        private string markedDisposed;
        private string secondId;
        protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingTable;
        protected string[] assemblyNames;
        protected BoundingBox tagBoundingBox;
        protected ushort tagId;
        protected short pageDictIds;
        protected short nextSvgId;
        protected short pdfIndex;
        protected short pagePlaceholderCount;
        protected short pageOrientation;
        protected short isReloadNeeded;
        protected short xpsDocWidth;
        /// <summary>
        /// Per-instance glyph cache keyed by code, filled only by FormatTextFile.
        /// </summary>
        private Dictionary<int,GlyphDefinition> formats;
    }
}

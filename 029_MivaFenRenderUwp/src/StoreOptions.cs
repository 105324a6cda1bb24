/*
 * Holds a font's character-map state and the loose values exposed through the paired properties,
 * and chooses which concrete reader to build for a font stream and subtype name. IncreasePackage
 * is the entry point: it probes the stream, restores its position before each parse, and returns a
 * DirectoryEditor, PackageLoader, ViewConverter, ActionManager, PathManager or ComponentManager as
 * a StoreOptions. FreeMemory and UnregisterQueue turn character codes into values from the
 * subtable held in generatorCache. That subtable comes from BuildNetwork or the UpdateComponent
 * setter, and until one of them sets it every lookup returns 0. BatchBuildProject caches per-code
 * results from the overridable AddContext.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using XFA = MivaFen.Xfa;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Imaging;

namespace MivaFen.Render.Uwp
{
    class StoreOptions 
    {
        /// <summary>
        /// Overwritten by every BatchBuildProject call, including cache hits, so ShowBuilder
        /// returns the layout from the most recent call.
        /// </summary>
        private StreamLayout firstData;
        protected PageInfo urlID;

        internal StoreOptions()
        {
            // Created here so BatchBuildProject can index it without null checks; nothing in this
            // class ever clears it, so entries last as long as the instance.
            lastUrl = new Dictionary<int, GlyphDefinition>();
        }

        internal StreamLayout ShowBuilder
        {
            get
            {
                return firstData;
            }
        }

        internal PageInfo RebuildPane
        {
            get
            {

                return urlID;
            }
        }

        private int captionInitialized;
        internal int GeneratePane
        {
            get
            {
                return captionInitialized;
            }
            set
            {
                captionInitialized = value;
            }
        }

        private int fontCount;
        internal int DisconnectAction
        {
            get
            {
                return fontCount;
            }
            set
            {
                fontCount = value;
            }
        }

        private int outputCount;
        internal int NavigateLine
        {
            get
            {
                return outputCount;
            }
            set
            {
                outputCount = value;
            }
        }

        private int pathCount;
        internal int SearchAddin
        {
            get
            {
                return pathCount;
            }
            set
            {
                pathCount = value;
            }
        }

        private int pathSet;
        internal int DisposeMethod
        {
            get
            {
                return pathSet;
            }
            set
            {
                pathSet = value;
            }
        }

        private string activeVersion;
        internal string ShowDomain
        {
            get
            {
                return activeVersion;
            }
            set
            {
                activeVersion = value;
            }
        }

        private string userDataAvailable;
        internal string OpenFunction
        {
            get
            {
                return userDataAvailable;
            }
            set
            {
                userDataAvailable = value;
            }
        }

        private int lineEnabled;
        internal int ClearSelection
        {
            get
            {
                return lineEnabled;
            }
            set
            {
                lineEnabled = value;
            }
        }

        protected OtfEncodingRecordTable generatorCache;
        /// <summary>
        /// The base returns null, so BuildNetwork does nothing unless a subclass overrides this to
        /// expose its subtables.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] RebuildFunction
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The virtual setter lets a caller or subclass install a subtable directly, which makes
        /// BuildNetwork unnecessary for lookups.
        /// </summary>
        internal virtual OtfEncodingRecordTable UpdateComponent
        {
            get
            {

                return generatorCache;
            }
            set
            {
                generatorCache = value;
            }
        }

        protected string[] cancelSet;

        internal virtual string[] AllocateAddin
        {
            get
            {
                return cancelSet;
            }
            set
            {
                cancelSet = value;
            }
        }

        protected BoundingBox queryEnabled;
        internal BoundingBox NavigateIcon
        {
            get
            {
                return queryEnabled;
            }
            set
            {
                queryEnabled = value;
            }
        }

        protected ushort filterInstance;
        internal ushort ChangePackage
        {
            get
            {
                return filterInstance;
            }
            set
            {
                filterInstance = value;
            }
        }

        protected short currentFont;
        internal short OpenDrive
        {
            get
            {
                return currentFont;
            }
            set
            {
                currentFont = value;
            }
        }

        protected short valuesPosition;
        internal short RebuildProject
        {
            get
            {
                return valuesPosition;
            }
            set
            {
                valuesPosition = value;
            }
        }

        protected short handler;
        internal short SelectForm
        {
            get
            {
                return handler;
            }
            set
            {
                handler = value;
            }
        }

        protected short dataHeader;
        internal short DisableAddin
        {
            get
            {
                return dataHeader;
            }
            set
            {
                dataHeader = value;
            }
        }

        protected short syncObject;
        internal short InsertContext
        {
            get
            {
                return syncObject;
            }
            set
            {
                syncObject = value;
            }
        }

        protected short currentUrl;
        internal short DisconnectProcess
        {
            get
            {
                return currentUrl;
            }
            set
            {
                currentUrl = value;
            }
        }

        protected short sessionList;
        internal short RemoveConfig
        {
            get
            {
                return sessionList;
            }
            set
            {
                sessionList = value;
            }
        }

        /// <summary>
        /// Returns null only when the stream passes DisirectoryEditor.DisableDialog but yields
        /// neither bytes nor a valid loca table; every other path assigns a reader. With a null
        /// stream the subtype and name alone decide the reader.
        /// </summary>
        internal static StoreOptions IncreasePackage(Stream currentOutput, string containerEnabled, string versionHeader, int activeKeywords, bool outputID, bool lockMap)
        {
            StoreOptions store = null;

            if (currentOutput != null)
            {
                // Each probe reads ahead, so the position is saved and restored before every parse
                // that follows a probe.
                long currentPosition = currentOutput.Position;

                if (DirectoryEditor.DisableDialog(currentOutput))
                {

                    currentOutput.Position = currentPosition;
                    DirectoryEditor EditorChange = new DirectoryEditor();
                    // A non-null array is parsed as a separate stream by a new PackageLoader. A
                    // null result keeps the editor itself, but only if its loca table exists and
                    // IsValid.
                    byte[] glyphData = EditorChange.TestToolbox(currentOutput, activeKeywords);

                    if (glyphData == null)
                    {
                        // 'loca' table
                        OtfTable loca = EditorChange.EnableNode.GetFontTable(0x6C6F6361);
                        if (loca != null)
                        {
                            if (loca.IsValid)
                            {
                                store = (StoreOptions)EditorChange;
                            }
                        }
                    }
                    else
                    {
                        MemoryStream ms = new MemoryStream(glyphData);
                        PackageLoader xImageCFF = new PackageLoader();
                        xImageCFF.TestToolbox(ms, true);
                        store = (StoreOptions)xImageCFF;
                    }

                }
                else
                {
                    currentOutput.Position = currentPosition;

                    // The ViewConverter probe is tried before the subtype name, so a stream it
                    // accepts becomes a ViewConverter even when the subtype names a CFF format.
                    if (ViewConverter.Build(currentOutput))
                    {
                        currentOutput.Position = currentPosition;
                        ViewConverter TrueTypeFontImage = new ViewConverter();
                        TrueTypeFontImage.TestToolbox(currentOutput);
                        store = TrueTypeFontImage;
                    }
                    else if (containerEnabled == "/CIDFontType0C" || containerEnabled == "/Type1C" || containerEnabled == "/OpenType")
                    {
                        // These three subtype names share the same path, calling TestToolbox with
                        // true, as the CFF branch above does.
                        currentOutput.Position = currentPosition;
                        PackageLoader CFFFontImage = new PackageLoader();
                        CFFFontImage.TestToolbox(currentOutput, true);
                        store = CFFFontImage;
                    }
                    else if (containerEnabled == "/CIDFontType0")
                    {
                        // This subtype goes to ViewConverter even though its stream did not pass
                        // ViewConverter.Build.
                        currentOutput.Position = currentPosition;
                        ViewConverter TrueTypeFontImage = new ViewConverter();
                        TrueTypeFontImage.TestToolbox(currentOutput);
                        store = TrueTypeFontImage;
                    }
                    else
                    {
                        // The fallback reads nothing from the stream and builds the reader from
                        // the name alone.
                        ActionManager placeholder = new ActionManager();
                        placeholder.TestToolbox(versionHeader);
                        store = placeholder;
                    }
                }
            }
            else // no font file resources
            {
                if (containerEnabled == "/Type3")
                {
                    store = new ComponentManager();
                }
                else if (PathManager.DisposeRegistry(versionHeader) && (outputID == false) && (containerEnabled != "/TrueType") && lockMap == true)
                {
                    // Chosen only when DisposeRegistry accepts the name, outputID is false, the
                    // subtype is not /TrueType and lockMap is true; if any condition fails,
                    // control drops to the ActionManager branch.
                    PathManager WindowsPreset = new PathManager();
                    WindowsPreset.TestToolbox(versionHeader);
                    store = WindowsPreset;
                }
                else
                {
                    ActionManager placeholder = new ActionManager();
                    placeholder.TestToolbox(versionHeader);
                    // The PackageLoader from SaveReference takes priority when it is non-null;
                    // otherwise the ActionManager itself is returned.
                    PackageLoader CFFFontImage = placeholder.SaveReference();
                    if (CFFFontImage != null)
                    {
                        store = CFFFontImage;
                    }
                    else
                    {
                        store = placeholder;
                    }
                }
            }

            return store;
        }

        /// <summary>
        /// The base class returns 0 for any string; subclasses may override it.
        /// </summary>
        internal virtual int OpenConfig(string currentOutput)
        {
            return 0;
        }

        /// <summary>
        /// Tries the code as given, then two fallbacks in order, stopping at the first nonzero
        /// result. A result of 0 means every attempt failed.
        /// </summary>
        internal int FreeMemory(int currentOutput)
        {
            int codeProd = UnregisterQueue(currentOutput);

            // Codes below 0x1000 are retried with 0xF000 added. For example, 0x41 misses, then
            // 0xF041 is tried, while 0x1000 and above get no offset retry.
            if (codeProd == 0 && currentOutput < 0x1000)
            {
                codeProd = UnregisterQueue(0xF000 + currentOutput);
            }

            if (codeProd == 0)
            {
                // Only code 8943 has a further fallback, to 8230, and it runs only after both
                // earlier attempts returned 0.
                if (currentOutput == 8943)
                {
                    codeProd = UnregisterQueue(8230);
                }
            }

            return codeProd;
        }

        /// <summary>
        /// Returns 0 when no character map is selected or the code is not in it.
        /// </summary>
        internal virtual int UnregisterQueue(int currentOutput)
        {
            // Because 0 doubles as "not found", a code that genuinely maps to 0 cannot be told
            // apart from a miss.
            int codeProd = 0;
            if (generatorCache != null)
            {
                if (generatorCache.EncodingMap.ContainsKey(currentOutput))
                {
                    codeProd = generatorCache.EncodingMap[currentOutput];
                }
                else
                {

                    // These two substitutions run only when the raw code is absent. 0x96 looks up
                    // the key 0x2013, which equals the 8211 checked on the next line.
                    if (currentOutput == 0x0096)
                    {// endash '–'
                        if (generatorCache.EncodingMap.ContainsKey(8211))
                        {
                            codeProd = generatorCache.EncodingMap[0x2013];
                        }
                    }
                    else if (currentOutput == 0x0097)
                    {// emdash '—'
                        // Here 8212 and 0x2014 are the same key, so the presence check and the
                        // read agree.
                        if (generatorCache.EncodingMap.ContainsKey(8212))
                        {
                            codeProd = generatorCache.EncodingMap[0x2014];
                        }
                    }
                }
            }


            return codeProd;
        }

        private Dictionary<int, GlyphDefinition> lastUrl;
        /// <summary>
        /// Results are keyed by code alone, so a later call with a different size value or path
        /// gets the first result for that code. containerEnabled is stored before the cache check.
        /// </summary>
        internal GlyphDefinition BatchBuildProject(int currentOutput, StreamLayout containerEnabled, double versionHeader, ExtensibleGraphicPath activeKeywords)
        {
            firstData = containerEnabled;

            // A null from AddContext is cached too, so it is never recomputed for that code.
            if (lastUrl.ContainsKey(currentOutput))
            {
                return lastUrl[currentOutput];
            }
            
            GlyphDefinition gl = AddContext(currentOutput, versionHeader, activeKeywords);
            lastUrl[currentOutput] = gl;
            
            return gl;
        }

        /// <summary>
        /// The base class produces nothing; subclasses supply the result, and BatchBuildProject
        /// caches whatever is returned, including null.
        /// </summary>
        protected virtual GlyphDefinition AddContext(int currentOutput, double containerEnabled, ExtensibleGraphicPath versionHeader)
        {
            return null;
        }

        /// <summary>
        /// The base returns -1 for any input, which marks it as having no mapping.
        /// </summary>
        internal virtual int TogglePath(int currentOutput)
        {
            return -1;
        }

        /// <summary>
        /// Leaves generatorCache unchanged if no subtable qualifies, so an earlier or externally
        /// set map stays in use.
        /// </summary>
        internal void BuildNetwork()
        {

            if (RebuildFunction != null)
            {
                // Scans from the end, so when several subtables qualify, the one with the highest
                // index wins.
                for (int i = RebuildFunction.Length - 1; i >= 0; i--)
                {
                    if (RebuildFunction[i] != null)
                    {
                        if (RebuildFunction[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            // The first pass takes only a Unicode subtable with platform 3 and
                            // encoding 10, or platform 0 and encoding 4, as identified by the
                            // OpenType cmap platform and encoding IDs. Empty maps are skipped.
                            if (RebuildFunction[i].PlatformID == 3 && RebuildFunction[i].EncodingID == 10 || RebuildFunction[i].PlatformID == 0 && RebuildFunction[i].EncodingID == 4)
                            {
                                if (RebuildFunction[i].EncodingMap.Count > 0)
                                {
                                    generatorCache = RebuildFunction[i];
                                    return;
                                }
                            }
                        }
                    }
                }

                // The second pass accepts any non-empty Unicode subtable and runs only when the
                // first pass found none.
                for (int i = RebuildFunction.Length - 1; i >= 0; i--)
                {
                    if (RebuildFunction[i] != null)
                    {
                        if (RebuildFunction[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            if (RebuildFunction[i].EncodingMap.Count > 0)
                            {
                                generatorCache = RebuildFunction[i];
                                return;
                            }
                        }
                    }
                }
            }
        }


    }
}

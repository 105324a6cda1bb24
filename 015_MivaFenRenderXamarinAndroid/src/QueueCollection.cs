/*
 * Holds the per-font data used for glyph lookup: a set of integer, short and string values behind
 * plain properties, a chosen encoding record table that maps character codes to glyph indexes, and
 * a cache of glyph definitions. UpdateVector is the entry point that picks which object to build,
 * based on the stream content or the passed string and flags. The encoding table is set either
 * through ViewDevice or by NavigateAssembly, which reads UncheckPartition. QuoteOptions and
 * CleanEditor then map codes through that table, while UncheckEmulator serves glyph definitions
 * from the cache and falls back to SelectPage to build missing ones.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Instances are produced by UpdateVector; the base versions of UncheckPartition and SelectPage
    /// throw, so lookups that reach them need an overriding type.
    /// </summary>
    internal class QueueCollection
    {
        /// <summary>
        /// Overwritten by every UncheckEmulator call, including calls answered from the cache, so
        /// it always reflects the most recent caller's ControlStack.
        /// </summary>
        private ControlStack captionList;
        /// <summary>
        /// Read only through UpdateLine; nothing in this class assigns it.
        /// </summary>
        protected ClientResolver nameDisposed;
        private int childLock;
        private int childFilter;
        private int colorPosition;
        private int versionHeader;
        private int pathSet;
        private String wrapper;
        private String activeNames;
        private int dataEnabled;
        /// <summary>
        /// The table QuoteOptions reads; while it is null, every code maps to 0.
        /// </summary>
        protected OtfEncodingRecordTable messageCollection;
        protected String[] versionSet;
        protected BoundingBox lineAvailable;
        protected ushort fontDisposed;
        protected short activeData;
        protected short filterCache;
        protected short activeUserData;
        protected short previousPath;
        protected short nextLog;
        protected short addressID;
        protected short sessionInitialized;
        /// <summary>
        /// Cache for UncheckEmulator keyed by the code it was asked for; entries are only added,
        /// never removed, and a null result from SelectPage is cached like any other.
        /// </summary>
        private Dictionary<int, GlyphDefinition> categoryID;

        internal QueueCollection()
        {
            categoryID = new Dictionary<int, GlyphDefinition>();
        }

        /// <summary>
        /// Null until UncheckEmulator has run at least once.
        /// </summary>
        internal ControlStack OrderSelection
        {
            get
            {
                return captionList;
            }
        }

        internal ClientResolver UpdateLine
        {
            get
            {
                return nameDisposed;
            }
        }

        internal int DeleteDrive
        {
            get
            {
                return childLock;
            }
            set
            {
                childLock = value;
            }
        }

        internal int AddDockingPane
        {
            get
            {
                return childFilter;
            }
            set
            {
                childFilter = value;
            }
        }

        internal int AttachTextFile
        {
            get
            {
                return colorPosition;
            }
            set
            {
                colorPosition = value;
            }
        }

        internal int GenerateOutline
        {
            get
            {
                return versionHeader;
            }
            set
            {
                versionHeader = value;
            }
        }

        internal int AttachProcess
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

        internal String ViewDialog
        {
            get
            {
                return wrapper;
            }
            set
            {
                wrapper = value;
            }
        }

        internal String PrintActivator
        {
            get
            {
                return activeNames;
            }
            set
            {
                activeNames = value;
            }
        }

        internal int FindMemory
        {
            get
            {
                return dataEnabled;
            }
            set
            {
                dataEnabled = value;
            }
        }

        /// <summary>
        /// NavigateAssembly reads this, so calling it on a type that does not override the getter
        /// throws NotSupportedException.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] UncheckPartition
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Setting this directly skips the Unicode selection NavigateAssembly would do.
        /// </summary>
        internal virtual OtfEncodingRecordTable ViewDevice
        {
            get
            {
                return messageCollection;
            }
            set
            {
                messageCollection = value;
            }
        }

        internal virtual String[] NavigatePackage
        {
            get
            {
                return versionSet;
            }
            set
            {
                versionSet = value;
            }
        }

        internal BoundingBox TestProject
        {
            get
            {
                return lineAvailable;
            }
            set
            {
                lineAvailable = value;
            }
        }

        internal ushort ReplaceSolution
        {
            get
            {
                return fontDisposed;
            }
            set
            {
                fontDisposed = value;
            }
        }

        internal short FreeToolbox
        {
            get
            {
                return activeData;
            }
            set
            {
                activeData = value;
            }
        }

        internal short FormatStub
        {
            get
            {
                return filterCache;
            }
            set
            {
                filterCache = value;
            }
        }

        internal short CloseMemory
        {
            get
            {
                return activeUserData;
            }
            set
            {
                activeUserData = value;
            }
        }

        internal short ChangeServer
        {
            get
            {
                return previousPath;
            }
            set
            {
                previousPath = value;
            }
        }

        internal short SortActivator
        {
            get
            {
                return nextLog;
            }
            set
            {
                nextLog = value;
            }
        }

        internal short UncheckGroup
        {
            get
            {
                return addressID;
            }
            set
            {
                addressID = value;
            }
        }

        internal short SelectStore
        {
            get
            {
                return sessionInitialized;
            }
            set
            {
                sessionInitialized = value;
            }
        }

        /// <summary>
        /// Returns null only when the ResourceService branch finds no valid 'loca' table; every
        /// other branch yields an object. The session value reaches only
        /// ResourceService.RemoveIcon, and the two flags matter only when no stream is given.
        /// </summary>
        internal static QueueCollection UpdateVector(Stream lockHeader, string lastVariable, string activeSession, int session, bool containerDisposed, bool nodeDisposed)
        {
            QueueCollection glyphDefinitionTable = null;
            if (lockHeader != null)
            {
                // Each probe may move the stream, so this position is restored before every reader
                // so it starts where the caller left the stream.
                long position = lockHeader.Position;
                if (ResourceService.ListResource(lockHeader))
                {
                    lockHeader.Position = position;
                    ResourceService collection = new ResourceService();
                    // A null result means the stream is used as it stands; non-null bytes are
                    // parsed as a separate stream instead.
                    Byte[] data = collection.RemoveIcon(lockHeader, session);
                    if (data == null)
                    {
                        // The ResourceService itself is returned only when this table exists and
                        // reports IsValid; otherwise the result stays null.
                        OtfTable lineStore = collection.AttachDatabase.GetFontTable(1819239265); // 'loca'
                        if (lineStore != null)
                        {
                            if (lineStore.IsValid)
                            {
                                glyphDefinitionTable = collection;
                            }
                        }
                    }
                    else
                    {
                        // The returned bytes are read by a ToolboxInfo, and the ResourceService
                        // that produced them is discarded.
                        MemoryStream editor = new MemoryStream(data);
                        ToolboxInfo eventArgs = new ToolboxInfo();
                        eventArgs.RemoveIcon(editor, true);
                        glyphDefinitionTable = eventArgs;
                    }
                }
                else
                {
                    lockHeader.Position = position;
                    if (WindowEventArgs.ListConfig(lockHeader))
                    {
                        lockHeader.Position = position;
                        WindowEventArgs cache = new WindowEventArgs();
                        cache.RemoveIcon(lockHeader);
                        glyphDefinitionTable = cache;
                    }
                    else if (
                        lastVariable == ClientSettings.UnregisterIcon(41855) ||
                        lastVariable == ClientSettings.UnregisterIcon(41884) ||
                        lastVariable == ClientSettings.UnregisterIcon(41899))
                    {
                        lockHeader.Position = position;
                        ToolboxInfo service = new ToolboxInfo();
                        service.RemoveIcon(lockHeader, true);
                        glyphDefinitionTable = service;
                    }
                    else if (lastVariable == ClientSettings.UnregisterIcon(41918))
                    {
                        lockHeader.Position = position;
                        WindowEventArgs cache = new WindowEventArgs();
                        cache.RemoveIcon(lockHeader);
                        glyphDefinitionTable = cache;
                    }
                    else
                    {
                        // No reader recognised the stream and no name matched, so the stream is
                        // ignored and the object is built from activeSession alone; the position
                        // is therefore not restored here.
                        ToolboxCollection set = new ToolboxCollection();
                        set.RemoveIcon(activeSession);
                        glyphDefinitionTable = set;
                    }
                }
            }
            else if (lastVariable == ClientSettings.UnregisterIcon(3469))
            {
                // With no stream, a match on this name wins before the flags or activeSession are
                // looked at.
                glyphDefinitionTable = new DeploymentSet();
            }
            else if (
                (
                    ResourceContext.ExitEditor(activeSession) &&
                    !containerDisposed &&
                    lastVariable != ClientSettings.UnregisterIcon(3450)
                ) && nodeDisposed)
            {
                // Reached only when ResourceContext.ExitEditor accepts activeSession,
                // containerDisposed is false, nodeDisposed is true and the name differs from the
                // excluded one.
                ResourceContext list = new ResourceContext();
                list.RemoveIcon(activeSession);
                glyphDefinitionTable = list;
            }
            else
            {
                ToolboxCollection set = new ToolboxCollection();
                set.RemoveIcon(activeSession);

                // A ToolboxInfo supplied by the collection is preferred; the collection itself is
                // returned only when SelectContext gives null.
                ToolboxInfo service = set.SelectContext();
                if (service != null)
                {
                    glyphDefinitionTable = service;
                }
                else
                {
                    glyphDefinitionTable = set;
                }
            }
            return glyphDefinitionTable;
        }

        /// <summary>
        /// The base version reports 0 for any string.
        /// </summary>
        internal virtual int DisposeBuilder(String lockHeader)
        {
            return 0;
        }

        /// <summary>
        /// Returns 0 when nothing maps. For example, 0x41 missing from the table is retried as
        /// 0xF041. 0x22EF is not below 0x1000, so it skips that retry and goes straight to 0x2026.
        /// </summary>
        internal int CleanEditor(int lockHeader)
        {
            int num = QuoteOptions(lockHeader);
            // if we didn't find a unicode code point we might have a symbol font
            // with a unicode code point in the private range. So check for them.
            if (num == 0 && lockHeader < 0x1000)
            {
                num = QuoteOptions(0xF000 + lockHeader);
            }
            if (num == 0)
            {
                // a midline horizontal ellipsis that was not found falls back
                // to the horizontal ellipsis.
                if (lockHeader == 0x22EF) // U+22EF = midline horizontal ellipsis
                {
                    num = QuoteOptions(0x2026);
                }
            }
            return num;
        }

        /// <summary>
        /// The code is cast to ushort, so only its low 16 bits form the key; 0x1F600 is looked up
        /// as 0xF600. The dash substitutions apply only when the direct key is absent, and a
        /// missing substitute leaves the result at 0.
        /// </summary>
        internal virtual int QuoteOptions(int lockHeader)
        {
            int index = 0;
            if (messageCollection != null)
            {
                if (messageCollection.EncodingMap.ContainsKey((ushort)lockHeader))
                {
                    index = messageCollection.EncodingMap[(ushort)lockHeader];
                }
                else if (lockHeader == 0x0096) // EN DASH
                {
                    if (messageCollection.EncodingMap.ContainsKey(0x2013))
                    {
                        index = messageCollection.EncodingMap[0x2013]; // EN DASH
                    }
                }
                else if (lockHeader == 0x0097) // EM DASH
                {
                    if (messageCollection.EncodingMap.ContainsKey(0x2014))
                    {
                        index = messageCollection.EncodingMap[0x2014]; // EM DASH
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// On a cache hit the double and path arguments are ignored, so a later call with a
        /// different size returns the definition built by the first call for that code.
        /// </summary>
        internal GlyphDefinition UncheckEmulator(int lockHeader, ControlStack lastVariable, double activeSession, ExtensibleGraphicPath session)
        {
            this.captionList = lastVariable;
            if (categoryID.ContainsKey(lockHeader))
            {
                return categoryID[lockHeader];
            }
            // The result is cached before being returned, so SelectPage runs at most once per
            // code.
            GlyphDefinition glyphDefinition = SelectPage(lockHeader, activeSession, session);
            categoryID[lockHeader] = glyphDefinition;
            return glyphDefinition;
        }

        /// <summary>
        /// The base throws, so a cache miss in UncheckEmulator fails unless an overriding type
        /// builds the definition.
        /// </summary>
        protected virtual GlyphDefinition SelectPage(int lockHeader, double lastVariable, ExtensibleGraphicPath activeSession)
        {
            // this is a stub.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The base reports -1 for every code.
        /// </summary>
        internal virtual int ListSelection(int lockHeader)
        {
            // this is a stub.
            return -1;
        }

        /// <summary>
        /// Leaves messageCollection unchanged when UncheckPartition is null or no table qualifies.
        /// Both passes walk the array from its end, so among several qualifying tables the last one
        /// wins.
        /// </summary>
        internal void NavigateAssembly()
        {
            if (UncheckPartition != null)
            {
                for (int i = UncheckPartition.Length - 1; i >= 0; i--)
                {
                    if (UncheckPartition[i] != null)
                    {
                        if (UncheckPartition[i].Encoding == Core.Encodings.PdfFontEncoding.Unicode)
                        {
                            // Because && binds tighter than ||, this reads as (PlatformID 3 and
                            // EncodingID 10) or (PlatformID 0 and EncodingID 4).
                            if (UncheckPartition[i].PlatformID == 3 &&
                                UncheckPartition[i].EncodingID == 10 ||
                                UncheckPartition[i].PlatformID == 0 &&
                                UncheckPartition[i].EncodingID == 4)
                            {
                                // Empty maps are skipped so an empty table cannot shadow a usable
                                // one.
                                if (UncheckPartition[i].EncodingMap.Count > 0)
                                {
                                    this.messageCollection = UncheckPartition[i];
                                    return;
                                }
                            }
                        }
                    }
                }

                // The second pass runs only if the first found nothing, and it accepts any Unicode
                // table with a non-empty map, whatever its platform and encoding IDs.
                for (int i = UncheckPartition.Length - 1; i >= 0; i--)
                {
                    if (UncheckPartition[i] != null)
                    {
                        if (UncheckPartition[i].Encoding == Core.Encodings.PdfFontEncoding.Unicode)
                        {
                            if (UncheckPartition[i].EncodingMap.Count > 0)
                            {
                                this.messageCollection = UncheckPartition[i];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}

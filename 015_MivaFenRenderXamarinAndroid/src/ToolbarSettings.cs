/*
 * Defines a base type whose static factory picks and loads one of several derived readers from a
 * stream or from name and path strings, and whose instance members map character codes to glyph
 * IDs and cache built glyph definitions. Derived types supply the array of encoding tables
 * (DisableStream) and the glyph builder (PrintDevice). CloneResource chooses the active encoding
 * table from that array, and InsertOutline and RebuildPlugin read it, so lookups return 0 until a
 * table is set. RemoveOptions puts built definitions in a per-instance dictionary keyed by the
 * requested ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenderingCore = MivaFen.Rendering.Core;
using OtfWrapper = MivaFen.Rendering.Core.Fonts.GlyphDefinition;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Xamarin.Android
{
   internal class ToolbarSettings
   {
      /// <summary>
      /// Holds the last DriveTree passed to RemoveOptions, including calls answered from the cache;
      /// exposed read-only through DisableMemory.
      /// </summary>
      private DriveTree colorAvailable;
      /// <summary>
      /// Protected so derived types can assign it; callers read it through JoinCondition.
      /// </summary>
      protected DriveHelper generatorEnabled;
      private int namePosition;
      private int childSession;
      private int optionsDisposed;
      private int optionsHandle;
      private int fontCache;
      private string containerInitialized;
      private string dataInstance;
      private int timerHeader;
      /// <summary>
      /// Active encoding table; InsertOutline returns 0 for every code while this is null, and
      /// CloneResource or the RemoveCommand setter sets it.
      /// </summary>
      protected OtfEncodingRecordTable propStoreEnabled;
      protected string[] cancelLength;
      protected RenderingCore.BoundingBox urlDisposed;
      protected ushort colorID;
      protected short parentWrapper;
      protected short firstFont;
      protected short variableCache;
      protected short windowLength;
      protected short containerID;
      protected short addressCache;
      protected short containerLength;
      /// <summary>
      /// Cache of glyph definitions keyed by the ID given to RemoveOptions; created empty in the
      /// constructor and only ever added to.
      /// </summary>
      private Dictionary<int, OtfWrapper> activeLog;

      internal ToolbarSettings()
      {
         this.activeLog = new Dictionary<int, OtfWrapper>();
      }

      internal DriveTree DisableMemory
      {
         get
         {
            return this.colorAvailable;
         }
      }

      internal DriveHelper JoinCondition
      {
         get
         {
            return this.generatorEnabled;
         }
      }

      internal int NavigateBitmap
      {
         get
         {
            return this.namePosition;
         }
         set
         {
            this.namePosition = value;
         }
      }

      internal int SaveForm
      {
         get
         {
            return this.childSession;
         }
         set
         {
            this.childSession = value;
         }
      }

      internal int CleanDockingPane
      {
         get
         {
            return this.optionsDisposed;
         }
         set
         {
            this.optionsDisposed = value;
         }
      }

      internal int CopyOutline
      {
         get
         {
            return this.optionsHandle;
         }
         set
         {
            this.optionsHandle = value;
         }
      }

      internal int ResolveStub
      {
         get
         {
            return this.fontCache;
         }
         set
         {
            this.fontCache = value;
         }
      }

      internal string ReplaceMethod
      {
         get
         {
            return this.containerInitialized;
         }
         set
         {
            this.containerInitialized = value;
         }
      }

      internal string ToggleAssistant
      {
         get
         {
            return this.dataInstance;
         }
         set
         {
            this.dataInstance = value;
         }
      }

      internal int PublishNetwork
      {
         get
         {
            return this.timerHeader;
         }
         set
         {
            this.timerHeader = value;
         }
      }

      /// <summary>
      /// The base getter throws NotSupportedException, so CloneResource works only on a derived
      /// type that overrides this.
      /// </summary>
      internal virtual OtfEncodingRecordTable[] DisableStream
      {
         get
         {
            throw new NotSupportedException();
         }
      }

      internal virtual OtfEncodingRecordTable RemoveCommand
      {
         get
         {
            return this.propStoreEnabled;
         }
         set
         {
            this.propStoreEnabled = value;
         }
      }

      internal virtual string[] PublishAction
      {
         get
         {
            return this.cancelLength;
         }
         set
         {
            this.cancelLength = value;
         }
      }

      internal RenderingCore.BoundingBox PrintConnection
      {
         get
         {
            return this.urlDisposed;
         }
         set
         {
            this.urlDisposed = value;
         }
      }

      internal ushort ResolveStream
      {
         get
         {
            return this.colorID;
         }
         set
         {
            this.colorID = value;
         }
      }

      internal short UpdateServer
      {
         get
         {
            return this.parentWrapper;
         }
         set
         {
            this.parentWrapper = value;
         }
      }

      internal short FormatDevice
      {
         get
         {
            return this.firstFont;
         }
         set
         {
            this.firstFont = value;
         }
      }

      internal short ProcessDockingPane
      {
         get
         {
            return this.variableCache;
         }
         set
         {
            this.variableCache = value;
         }
      }

      internal short RebuildControl
      {
         get
         {
            return this.windowLength;
         }
         set
         {
            this.windowLength = value;
         }
      }

      internal short AddDeployment
      {
         get
         {
            return this.containerID;
         }
         set
         {
            this.containerID = value;
         }
      }

      internal short TestNode
      {
         get
         {
            return this.addressCache;
         }
         set
         {
            this.addressCache = value;
         }
      }

      internal short SelectImage
      {
         get
         {
            return this.containerLength;
         }
         set
         {
            this.containerLength = value;
         }
      }

      /// <summary>
      /// Returns null if the CommandTable path yields neither raw data nor a valid table; otherwise
      /// returns an instance of the chosen derived type, already loaded except for DiskManager.
      /// </summary>
      internal static ToolbarSettings IncreaseProject(System.IO.Stream versionCache, string rootContainer, string containerCache, int cancelEnabled, bool outputList, bool activeCancel)
      {
         ToolbarSettings result = null;

         if (versionCache != null)
         {
            // Each probe may move the stream, so the start position is saved and restored before
            // every probe and load.
            long rootReference = versionCache.Position;

            if (CommandTable.SelectPane(versionCache))
            {
               versionCache.Position = rootReference;

               CommandTable ctf = new CommandTable();

               // If this returns bytes, they are loaded again as a separate stream by PluginStack
               // and the CommandTable instance is dropped; if it returns null, the CommandTable
               // itself becomes the result, but only if the table it looks up is present and
               // valid.
               byte[] rawFontData = ctf.SaveDisk(versionCache, cancelEnabled);

               if (rawFontData is null == false)
               {
                  System.IO.MemoryStream ms = new System.IO.MemoryStream(rawFontData);
                  PluginStack otf = new PluginStack();

                  otf.SaveDisk(ms, true);

                  result = otf;
               }
               else
               {
                  // A missing or invalid table leaves result null, so the caller gets no object
                  // for this stream.
                  OtfTable locaTable = ctf.SaveIcon.GetFontTable(0x6C6F6361);

                  if (locaTable is null == false)
                  {
                     if (locaTable.IsValid == true)
                     {
                        result = ctf;
                     }
                  }
               }
            }
            else
            {
               versionCache.Position = rootReference;

               // The StoreTree probe runs before the name checks, so a stream that passes it
               // becomes a StoreTree whatever rootContainer holds.
               if (StoreTree.FormatBitmap(versionCache))
               {
                  versionCache.Position = rootReference;

                  StoreTree cff = new StoreTree();

                  cff.SaveDisk(versionCache);

                  result = cff;
               }
               else if (rootContainer == TemplateDesigner.OpenNode(41855) || rootContainer == TemplateDesigner.OpenNode(41884) || rootContainer == TemplateDesigner.OpenNode(41899))
               {
                  versionCache.Position = rootReference;

                  PluginStack otf = new PluginStack();

                  otf.SaveDisk(versionCache, true);

                  result = otf;
               }
               else if (rootContainer == TemplateDesigner.OpenNode(41918))
               {
                  versionCache.Position = rootReference;

                  StoreTree cff = new StoreTree();

                  cff.SaveDisk(versionCache);

                  result = cff;
               }
               else
               {
                  // When nothing matches, the stream is ignored and the reader loads from the
                  // containerCache string instead.
                  TextFileSettings t2 = new TextFileSettings();
                  t2.SaveDisk(containerCache);

                  result = t2;
               }
            }
         }
         else
         {
            // With no stream, this name match returns a DiskManager without calling any load
            // method on it.
            if (rootContainer == TemplateDesigner.OpenNode(3469))
            {
               result = new DiskManager();
            }
            else if (AddinProvider.UnregisterDirectory(containerCache) == true && outputList == false && rootContainer != TemplateDesigner.OpenNode(3450) && activeCancel == true)
            {
               AddinProvider t1 = new AddinProvider();
               t1.SaveDisk(containerCache);

               result = t1;
            }
            else
            {
               TextFileSettings t2 = new TextFileSettings();
               t2.SaveDisk(containerCache);

               // If the loaded TextFileSettings can produce a PluginStack, that object is returned
               // in its place.
               PluginStack otf2 = t2.NavigateGroup();

               if (otf2 is null == false)
               {
                  result = otf2;
               }
               else
               {
                  result = t2;
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Default override point that returns 0.
      /// </summary>
      internal virtual int EnableFile(string versionCache)
      {
         return 0;
      }

      /// <summary>
      /// Tries up to three lookups and stops at the first nonzero ID. Example: for 0x41 with no
      /// match, the second lookup uses 0xF000 + 0x41 = 0xF041. The third lookup happens only for
      /// the single code tested below, and it tries a fixed substitute code.
      /// </summary>
      internal int RebuildPlugin(int versionCache)
      {
         int glyphID = this.InsertOutline(versionCache);

         if (glyphID == 0)
         {
            glyphID = this.InsertOutline(0xF000 + versionCache);
         }

         if (glyphID == 0 && versionCache == '\x22EF')
         {
            glyphID = this.InsertOutline('\x2026');
         }

         return glyphID;
      }

      /// <summary>
      /// Codes are cast to ushort, so values above 0xFFFF wrap (0x1F600 becomes 0xF600). A direct
      /// hit always wins; codes 150 and 151 then fall back to fixed substitute codes, and every
      /// other miss returns 0.
      /// </summary>
      internal virtual int InsertOutline(int versionCache)
      {
         int glyphID = 0;

         if (this.propStoreEnabled != null)
         {
            if (this.propStoreEnabled.EncodingMap.ContainsKey((ushort) versionCache) == true)
            {
               glyphID = this.propStoreEnabled.EncodingMap[(ushort) versionCache];
            }
            else if (versionCache == 150)
            {
               if (this.propStoreEnabled.EncodingMap.ContainsKey('\x2013') == true)
               {
                  glyphID = this.propStoreEnabled.EncodingMap['\x2013'];
               }
            }
            else if (versionCache == 151)
            {
               if (this.propStoreEnabled.EncodingMap.ContainsKey('\x2014') == true)
               {
                  glyphID = this.propStoreEnabled.EncodingMap['\x2014'];
               }
            }
         }

         return glyphID;
      }

      /// <summary>
      /// On a cache hit the stored definition is returned, and the size and path arguments are not
      /// used. Only the first request for an ID reaches PrintDevice, and later requests get the
      /// same object whatever arguments they pass.
      /// </summary>
      internal RenderingCore.Fonts.GlyphDefinition RemoveOptions(int versionCache, DriveTree rootContainer, double containerCache, RenderingCore.ExtensibleGraphicPath cancelEnabled)
      {
         this.colorAvailable = rootContainer;

         // colorAvailable has already been updated at this point, so it tracks the latest call
         // even when the definition comes from the cache.
         if (this.activeLog.ContainsKey(versionCache) == true)
         {
            return this.activeLog[versionCache];
         }

         RenderingCore.Fonts.GlyphDefinition newGlyphOutline = this.PrintDevice(versionCache, containerCache, cancelEnabled);

         // The indexer adds or overwrites; the ContainsKey check above means only a new key
         // reaches this line.
         this.activeLog[versionCache] = newGlyphOutline;

         return newGlyphOutline;
      }

      /// <summary>
      /// Derived types must override this to build a glyph; the base version throws
      /// NotSupportedException, so a cache miss on a base instance fails.
      /// </summary>
      protected virtual RenderingCore.Fonts.GlyphDefinition PrintDevice(int versionCache, double rootContainer, RenderingCore.ExtensibleGraphicPath containerCache)
      {
         throw new NotSupportedException();
      }

      /// <summary>
      /// Default override point that returns -1.
      /// </summary>
      internal virtual int CleanEmulator(int versionCache)
      {
         return -1;
      }

      /// <summary>
      /// Reads the DisableStream getter again on every access, so a derived getter that builds a
      /// new array does that work each time. If no entry qualifies, propStoreEnabled keeps its
      /// previous value.
      /// </summary>
      internal void CloneResource()
      {
         if (this.DisableStream != null)
         {
            // First pass, from the last entry to the first: keeps only Unicode tables with one of
            // two platform and encoding ID pairs and a non-empty map, and stops at the first
            // match, so later entries take priority.
            for (int ti = this.DisableStream.Length - 1; ti >= 0; ti--)
            {
               if (this.DisableStream[ti] != null)
               {
                  if (this.DisableStream[ti].Encoding == PdfFontEncoding.Unicode)
                  {
                     if ((this.DisableStream[ti].PlatformID == 3 && this.DisableStream[ti].EncodingID == 10) || (this.DisableStream[ti].PlatformID == 0 && this.DisableStream[ti].EncodingID == 4))
                     {
                        if (this.DisableStream[ti].EncodingMap.Count > 0)
                        {
                           this.propStoreEnabled = this.DisableStream[ti];

                           return;
                        }
                     }
                  }
               }
            }

            // Second pass, run only if the first found nothing: accepts any Unicode table with a
            // non-empty map, again taking the last one that qualifies.
            for (int ti = this.DisableStream.Length - 1; ti >= 0; ti--)
            {
               if (this.DisableStream[ti] != null)
               {
                  if (this.DisableStream[ti].Encoding == PdfFontEncoding.Unicode)
                  {
                     if (this.DisableStream[ti].EncodingMap.Count > 0)
                     {
                        this.propStoreEnabled = this.DisableStream[ti];

                        return;
                     }
                  }
               }
            }
         }
      }
   }
}

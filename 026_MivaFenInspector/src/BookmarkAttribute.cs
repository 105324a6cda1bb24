/*
 * Walks a content stream and rebuilds it. BuildFile pushes a fresh output buffer and feeds the
 * target's existing stream objects through a BitmapCollection. It then pops the buffer, normalizes
 * it and stores it back on the target. IncreaseDatabase writes its accepted items into the buffer
 * on top of generatorCache, so it needs a BuildFile in progress. For containers, graphics and
 * images that have their own stream, it swaps addressMap, recurses into BuildFile and restores the
 * target. The virtual overload of IncreaseDatabase decides which items are kept, and GenerateForm,
 * DeployProject and InsertBookmark are empty hooks for subclasses.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class BookmarkAttribute
    {
        /// <summary>
        /// Target whose SaveActivator is read and rewritten; it is swapped during nested builds and
        /// restored afterwards.
        /// </summary>
        protected LineProvider addressMap;
        /// <summary>
        /// Four-byte buffer created once and passed to every BitmapCollection built in BuildFile.
        /// </summary>
        protected byte[] timer;
        protected bool managerInstance;
        /// <summary>
        /// Items accepted during the current IncreaseDatabase call; BuildFile replaces it with a
        /// new list each time it runs.
        /// </summary>
        protected List<MenuResolver> previousContainer;

        /// <summary>
        /// One output buffer per active BuildFile, so nested builds write into their own buffer;
        /// IncreaseDatabase always writes to the top one.
        /// </summary>
        protected Stack<DeploymentOptions> generatorCache;

        public BookmarkAttribute()
        {
            this.generatorCache = new Stack<DeploymentOptions>();

            this.timer = new byte[4];
            this.managerInstance = false;
        }

        public LineProvider ChangeNetwork
        {
            get { return this.addressMap; }
            internal set { this.addressMap = value; }
        }

        public bool DisconnectXmlFile
        {
            get { return this.managerInstance; }
            set { this.managerInstance = value; }
        }

        internal virtual void BuildFile()
        {
            // Begin new content stream operation.
            this.generatorCache.Push(new DeploymentOptions());

            // A nested BuildFile started from IncreaseDatabase also replaces this field, so after
            // recursion the caller sees the nested call's list.
            this.previousContainer = new List<MenuResolver>();

            // Invoke module implementation.
            this.GenerateForm();

            // Get content stream objects.
            QueueOptions array = this.addressMap.SaveActivator[SolutionEventArgs.wrapperCount] as QueueOptions;
            // When nothing is stored under wrapperCount, a new array is filled through
            // DisposeOutline with the SaveActivator itself, so the single-stream case uses the
            // same loop.
            if (array == null)
            {
                array = new QueueOptions();
                array.DisposeOutline(this.ChangeNetwork.SaveActivator);
            }

            if (array != null)
            {
                // Write graphics state operators.
                BitmapCollection graphicsState = new BitmapCollection(this.addressMap, this, this.timer);
                graphicsState.EditSelection = this.addressMap;

                // Write graphics state operators outside q-Q block and compose content stream.
                DeploymentOptions graphicsStateContentStream = new DeploymentOptions();
                // Entries that are not ImageCollection are skipped; each kept stream's bytes get a
                // line feed appended, so two streams A and B become "A\nB\n" and operators at
                // their edges don't run together.
                for (int i = 0; i < array.AttachAspect; ++i)
                {
                    ImageCollection streamObject = array[i] as ImageCollection;
                    if (streamObject != null)
                    {
                        graphicsStateContentStream.ListConfig(streamObject.SearchMemory);
                        graphicsStateContentStream.WriteByte(0x0A); // LF
                    }
                }

                // Rewound so UpdateControl reads the concatenated bytes from the start.
                graphicsStateContentStream.Position = 0L;
                graphicsState.UpdateControl(graphicsStateContentStream, false, false);

                graphicsState.ToggleAspect();
            }

            // Get new content stream operations.
            DeploymentOptions contentStream = this.generatorCache.Pop();

            // Stays null when nothing was written, so an empty buffer is stored with a null
            // resource entry.
            ImageList contentStreamResources = null;

            // Get normalized content stream.
            if (contentStream.Length > 0)
            {
                // Only non-empty output is normalized through ReplaceConnection and given the
                // currentMessage resource value.
                contentStream = ToolbarLayout.ReplaceConnection(contentStream);

                contentStreamResources = SolutionEventArgs.currentMessage;
            }

            // Append new content stream operations.
            XmlFileInvoker xmlFileInvoker = this.addressMap as XmlFileInvoker;
            // For an XmlFileInvoker target a new ImageCollection replaces whatever was under
            // wrapperCount, then ReplaceServer(-1) is called; any other target's SaveActivator is
            // cast to ImageCollection and updated in place.
            if (xmlFileInvoker != null)
            {
                ImageCollection stream = new ImageCollection();
                stream[SolutionEventArgs.uriAvailable] = (WindowLoader)contentStreamResources;
                stream.ChangePartition = contentStream;

                this.addressMap.SaveActivator[SolutionEventArgs.wrapperCount] = stream;

                xmlFileInvoker.ReplaceServer(-1);
            }
            else
            {
                ImageCollection stream = this.addressMap.SaveActivator as ImageCollection;

                stream.ChangePartition = contentStream;
                this.addressMap.SaveActivator[SolutionEventArgs.uriAvailable] = (WindowLoader)contentStreamResources;
            }

            // Complete the content stream operation.
            this.DeployProject();
        }

        /// <summary>
        /// Tags the item with the current target, lets the filter overload collect it, then writes
        /// every collected item to the buffer on top of generatorCache with a trailing line feed;
        /// Peek throws InvalidOperationException if no BuildFile has pushed a buffer.
        /// </summary>
        internal virtual void IncreaseDatabase(MenuResolver firstContainer)
        {
            firstContainer.FormatMenu = this.addressMap;

            // Invoke module implementation.
            this.IncreaseDatabase(firstContainer, this.previousContainer);

            DeploymentOptions parentContainer = this.generatorCache.Peek();

            for (int i = 0; i < this.previousContainer.Count; ++i)
            {
                this.previousContainer[i].FindEmulator(parentContainer);
                parentContainer.WriteByte(0x0A); // LF
            }

            // Process element content stream.
            SymbolManager hideWatcher = firstContainer as SymbolManager;
            // A container is rebuilt against its own ExitStub only if the filter kept it; its
            // items are already written, so the list is cleared before the nested build.
            if (hideWatcher != null && this.previousContainer.Count > 0)
            {
                this.previousContainer.Clear();

                LineProvider savedAddressMap = this.addressMap;
                this.addressMap = hideWatcher.ExitStub;

                this.BuildFile();

                this.addressMap = savedAddressMap;
            }

            // Process graphic.
            TeltanexTree graphic = firstContainer as TeltanexTree;
            // IndexOf confirms the filter overload kept the graphic, so a dropped item is never
            // expanded.
            if ((graphic != null) &&
                (this.previousContainer.IndexOf(graphic) != -1) &&
                (graphic.UpdateControl != null))
            {
                // The referenced object is resolved through the current target, and only an
                // ActionQueue result gets a nested build with its Join as target.
                var streamObject = this.addressMap.DeployPartition(graphic.UpdateControl);

                var contentStreamObject = AddinSerializer.Publish(streamObject) as ActionQueue;
                if (contentStreamObject != null)
                {
                    this.previousContainer.Clear();

                    LineProvider savedAddressMap = this.addressMap;
                    this.addressMap = contentStreamObject.Join;

                    this.BuildFile();

                    // Restored so later items of the outer stream are tagged and resolved against
                    // the outer target.
                    this.addressMap = savedAddressMap;
                }
            }

            // Process image.
            ReferenceQueue image = firstContainer as ReferenceQueue;
            if ((image != null) &&
                (this.previousContainer.IndexOf(image) != -1) &&
                (image.UpdateControl != null))
            {
                var streamObject = this.addressMap.DeployPartition(image.UpdateControl);

                var contentStreamObject = AddinSerializer.Publish(streamObject);
                var contentStream = contentStreamObject as ActionQueue;
                if (contentStream != null)
                {
                    this.previousContainer.Clear();

                    LineProvider savedAddressMap = this.addressMap;
                    this.addressMap = contentStream.Join;

                    this.BuildFile();

                    this.addressMap = savedAddressMap;
                }
                else
                {
                    // A referenced object that isn't an ActionQueue but is a TeltanexInfo goes to
                    // the InsertBookmark hook instead of a nested build.
                    var definition = contentStreamObject as TeltanexInfo;
                    if (definition != null)
                    {
                        // Process vector XObject.
                        this.InsertBookmark(definition.ReduceAspect);
                    }
                }
            }

            // Emptied so the next call starts without leftover items from this one.
            this.previousContainer.Clear();
        }

        /// <summary>
        /// The default filter keeps every item; overrides may skip or substitute items, and only
        /// items added here are written and expanded.
        /// </summary>
        protected virtual void IncreaseDatabase(MenuResolver firstContainer, List<MenuResolver> activeAddress)
        {
            // Add processed visual to the list.
            activeAddress.Add(firstContainer);
        }

        protected virtual void InsertBookmark(ClientType firstContainer)
        {
        }

        /// <summary>
        /// Runs right after the buffer is pushed, so anything a subclass writes lands before the
        /// processed items.
        /// </summary>
        protected virtual void GenerateForm()
        {
        }

        /// <summary>
        /// Runs last, after the rebuilt stream has been stored on the target.
        /// </summary>
        protected virtual void DeployProject()
        {
        }
    }
}

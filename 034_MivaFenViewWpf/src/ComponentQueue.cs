/*
 * Runs page preparation on one background thread: callers enqueue an item with the current list of
 * key arrays, and the worker drains the queue. For each item it converts the page and its
 * annotations into render lists, extracts text fragments, and posts the item back through its
 * ExtractReference. The queue, the latest key list and the current renderer are shared between the
 * caller and the worker. A lock-guarded signaled flag with Monitor.Pulse wakes the worker when it
 * is idle. An item whose page hash appears in no key array is posted back through a second
 * callback and is not converted. Stopping is asynchronous: the caller passes an event, and the
 * worker sets it once its loop has exited.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class ComponentQueue
    {
        #region Fields (10) 

        /// <summary>
        /// Lock for the wait/pulse handshake. _signaled is read and written only under it, so a
        /// pulse sent before the worker reaches Monitor.Wait is not lost.
        /// </summary>
        private object _syncRoot;
        private bool _signaled;

        private Thread _thread;
        private ConcurrentQueue<OutlineStack> _queue;
        private PdfPageRenderer _renderer;
        private List<int[]> _documentKeys;
        /// <summary>
        /// Volatile so the worker loop sees a stop request without taking the lock.
        /// </summary>
        private volatile bool _stopRequested = false;
        private ManualResetEventSlim _stoppedEvent;

        /// <summary>
        /// Posted with the item once its conversion finishes.
        /// </summary>
        internal SendOrPostCallback valuesHandle;
        /// <summary>
        /// Posted by CleanSymbol for an item whose page hash is absent from the current keys.
        /// </summary>
        internal SendOrPostCallback address;

        #endregion Fields 

        #region Constructors (1) 

        internal ComponentQueue()
        {
            _queue = new ConcurrentQueue<OutlineStack>();
            _thread = new Thread(IncreaseMenu);
            _thread.IsBackground = true;
            _thread.Name = PaneStream.EnableMenuItem(4992);
            _stopRequested = false;
            _renderer = null;
            _syncRoot = new Object();
            // Started last, so the worker never sees an unset queue or lock object.
            _thread.Start();
        }

        #endregion Constructors 

        #region Methods (4) 

        // Internal Methods (3) 

        internal void UnregisterBitmap(OutlineStack source, List<int[]> documentKeys)
        {
            // Only the newest key list is kept. Items already queued are checked against whichever
            // list is current when the worker dequeues them, not the one passed with them.
            _documentKeys = documentKeys;
            _queue.Enqueue(source);

            // The flag is set under the lock before pulsing, so a worker that has not started
            // waiting yet skips the wait.
            lock (_syncRoot)
            {
                _signaled = true;
                Monitor.Pulse(_syncRoot);
            }
        }

        internal void PrintBuilder(ManualResetEventSlim stoppedEvent)
        {
            // The event is stored before the volatile stop flag is written, so a worker that sees
            // the flag also sees the event it must set.
            _stoppedEvent = stoppedEvent;

            // Asks a conversion already under way to stop early; _renderer holds the renderer of
            // the most recently dequeued item.
            if (_renderer != null)
                _renderer.StopPageToRenderListConversion();

            _stopRequested = true;

            lock (_syncRoot)
            {
                _signaled = true;
                Monitor.Pulse(_syncRoot);
            }
        }

        internal void IncreaseMenu()
        {
            // The worker sleeps only after a pass that found nothing, so a full queue is drained
            // without waiting.
            var hasSource = true;

            while (true)
            {
                if (hasSource = _queue.TryDequeue(out OutlineStack source))
                {
                    var documentKeys = _documentKeys;
                    // A rejected item has already been posted back by CleanSymbol; continue skips
                    // this pass's stop check and goes on dequeuing.
                    if (!CleanSymbol(source, documentKeys))
                    {
                        source.FormatAssistant.ProcessMemory();
                        continue;
                    }
                    // A new renderer is made for each item and kept in the field so PrintBuilder
                    // can interrupt it mid-conversion.
                    _renderer = new PdfPageRenderer(source.ProcessMemory);
                    var settings = new PdfRendererSettings();

                    // With no single annotation named, the whole page is converted: first its
                    // content, then every annotation, then the text fragments.
                    if (source.EnableQueue == null)
                    {
                        // A failure here is stored on the item rather than thrown, so annotations
                        // and text are still processed and the item is still posted.
                        try
                        {
                            settings.Data = source.FormatAssistant.ResolveNode;
                            var pageRenderList = _renderer.ConvertPageToRenderList(settings);
                        }
                        catch (Exception error)
                        {
                            source.UnregisterBitmap = error;
                        }

                        // Slots come in pairs per annotation: 2*i takes layer 0 and 2*i+1, when
                        // non-null, takes layer 1. Annotation 3 uses slots 6 and 7.
                        for (var i = 0; i < source.ProcessMemory.Annotations.Count; i++)
                        {
                            settings.Data = source.FormatAssistant.ProcessReference[2 * i]; var annotationRenderList = _renderer.ConvertAnnotationToRenderList(source.ProcessMemory.Annotations[i], settings, 0);
                            if (source.FormatAssistant.ProcessReference[2 * i + 1] != null)
                            {
                                settings.Data = source.FormatAssistant.ProcessReference[2 * i + 1]; var alternateRenderList = _renderer.ConvertAnnotationToRenderList(source.ProcessMemory.Annotations[i], settings, 1);
                            }
                        }

                        var extractor = new PdfContentExtractor(source.ProcessMemory);
                        source.FormatAssistant.RebuildStore = extractor.ExtractTextFragments();
                    }
                    else
                    {
                        // Only the named annotation is converted, into the same paired slots used
                        // by the full-page path.
                        var annotationIndex = source.ProcessMemory.Annotations.IndexOf(source.EnableQueue);
                        settings.Data = source.FormatAssistant.ProcessReference[2 * annotationIndex];
                        var annotationRenderList = _renderer.ConvertAnnotationToRenderList(source.ProcessMemory.Annotations[annotationIndex], settings, 0);
                        if (source.FormatAssistant.ProcessReference[2 * annotationIndex + 1] != null)
                        {
                            settings.Data = source.FormatAssistant.ProcessReference[2 * annotationIndex + 1]; var alternateRenderList = _renderer.ConvertAnnotationToRenderList(source.ProcessMemory.Annotations[annotationIndex], settings, 1);
                        }
                    }
                    source.ExtractReference.Post(valuesHandle, source);
                }
                // Checked after every processed item, so a stop request takes effect without
                // draining the rest of the queue.
                if (_stopRequested)
                    break;

                if (!hasSource)
                {
                    lock (_syncRoot)
                    {
                        // The loop guards against spurious wakeups. Clearing the flag consumes one
                        // signal, which several enqueues can share because the queue is drained on
                        // every wake.
                        while (!_signaled)
                            Monitor.Wait(_syncRoot);
                        _signaled = false;
                    }
                    // Re-checked after waking, because PrintBuilder signals in the same way as a
                    // new item does.
                    if (_stopRequested)
                        break;
                }
            }

            _stoppedEvent.Set();
        }

        // Private Methods (1) 

        private bool CleanSymbol(OutlineStack source, List<int[]> documentKeys)
        {
            // An item passes if any array in the list contains the page's hash code; an empty list
            // rejects every item.
            var shouldProcess = false;
            for (var deviceIndex = 0; deviceIndex < documentKeys.Count; deviceIndex++)
            {
                foreach (var key in documentKeys[deviceIndex])
                {
                    if (key == source.ProcessMemory.GetHashCode())
                    {
                        shouldProcess = true;
                    }
                }
            }

            if (!shouldProcess)
            {
                source.ExtractReference.Post(address, source);
            }

            return shouldProcess;
        }

        #endregion Methods 
    }
}

/*
 * Renders queued page jobs on one background thread and posts each result back through the job's
 * own SynchronizationContext. ResolveStore enqueues a job, replaces the current lists of page hash
 * codes and wakes the worker. ListAssembly drains the queue and fills the job's render lists,
 * either for a whole page with all its annotations or for a single annotation. It then posts
 * nodeAvailable, or posts parentMessage instead when the page's hash code is in none of the lists.
 * PrintFile asks the worker to stop and hands it an event that the worker sets once it has left
 * its loop.
 */
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;

namespace MivaFen.View.Win
{
    internal class ClientTree
    {
        /// <summary>
        /// Monitor object that guards checkIndex; the worker waits on it and both ResolveStore and
        /// PrintFile pulse it.
        /// </summary>
        private object groupManager;
        /// <summary>
        /// Set under the lock before each pulse and cleared by the worker after it wakes, so a
        /// pulse sent while the worker is busy is not lost: the worker finds the flag already set
        /// and does not wait.
        /// </summary>
        private bool checkIndex;
        private Thread buildProject;
        /// <summary>
        /// Pending jobs, enqueued by callers and dequeued only by the worker thread.
        /// </summary>
        private ConcurrentQueue<DomainLayout> variableUser;
        /// <summary>
        /// Renderer for the job in progress, kept in a field so PrintFile can stop its conversion;
        /// null between jobs.
        /// </summary>
        private PdfPageRenderer assemblyList;
        /// <summary>
        /// Arrays of page hash codes, replaced wholesale by each ResolveStore call; the worker
        /// reads the reference once per job.
        /// </summary>
        private List<int[]> parentWindow;
        /// <summary>
        /// Stop flag set by PrintFile; volatile so the worker loop sees the write without taking
        /// the lock.
        /// </summary>
        private volatile bool groupSymbol;
        /// <summary>
        /// Event supplied by PrintFile and set by the worker as its last step.
        /// </summary>
        private System.Threading.ManualResetEventSlim captionIsSet;

        /// <summary>
        /// Posted with the finished DomainLayout once its render lists are filled.
        /// </summary>
        internal SendOrPostCallback nodeAvailable;
        /// <summary>
        /// Posted, instead of rendering, with a DomainLayout whose page hash code was found in none
        /// of the arrays.
        /// </summary>
        internal SendOrPostCallback parentMessage;

        internal ClientTree()
        {
            this.variableUser = new ConcurrentQueue<DomainLayout>();
            this.buildProject = new Thread(this.ListAssembly);
            this.buildProject.IsBackground = true;
            this.buildProject.Name = ProjectToken.UpdateGroup(1);

            this.groupSymbol = false;
            this.assemblyList = null;

            // Created before Start because the worker locks on it as soon as it finds the queue
            // empty.
            this.groupManager = new object();
            this.buildProject.Start();
        }

        /// <summary>
        /// The new hash-code lists apply to every job still queued, not only this one, because the
        /// worker reads the field when it dequeues.
        /// </summary>
        internal void ResolveStore(DomainLayout variableUser, List<int[]> parentWindow)
        {
            this.parentWindow = parentWindow;
            this.variableUser.Enqueue(variableUser);

            lock (this.groupManager)
            {
                this.checkIndex = true;
                Monitor.Pulse(groupManager);
            }
        }

        /// <summary>
        /// Stops the worker after the job in progress: an active conversion is asked to stop, the
        /// flag is raised and an idle worker is woken. The event is assigned before the volatile
        /// flag is written, so the worker has it when it exits; callers can wait on it to know the
        /// thread has finished. Jobs still queued are not processed.
        /// </summary>
        internal void PrintFile(System.Threading.ManualResetEventSlim variableUser)
        {
            captionIsSet = variableUser;

            if (assemblyList != null)
            {
                assemblyList.StopPageToRenderListConversion();
            }

            groupSymbol = true;

            lock (groupManager)
            {
                checkIndex = true;
                Monitor.Pulse(groupManager);
            }
        }

        internal void ListAssembly()
        {
            // The settings, the 1 MB work buffer, both graphic paths and the extraction context
            // are created once and reused by every job on this thread.
            PdfRendererSettings settings = new PdfRendererSettings();
            settings.InternalContext.RenderListWorkbuffer = new byte[1024 * 1024];
            settings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
            settings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
            PdfContentExtractionContext extractionContext = new PdfContentExtractionContext();

            while (true)
            {
                DomainLayout page;
                bool dequeued = this.variableUser.TryDequeue(out page);

                if (dequeued)
                {
                    // Snapshot of the lists, so a concurrent ResolveStore cannot swap them partway
                    // through the check.
                    List<int[]> checkSolution = this.parentWindow;

                    // A page missing from every array gets its render lists terminated by
                    // OptionsQueue.ConnectGroup without any conversion; CheckWindow has already
                    // posted parentMessage, and nodeAvailable is not posted.
                    if (!this.CheckWindow(page, checkSolution))
                    {
                        page.BuildReference.ConnectGroup();
                        continue;
                    }

                    this.assemblyList = new PdfPageRenderer(page.ConnectGroup);

                    // A null annotation means a full-page job: page content, then every
                    // annotation, then text extraction.
                    if (page.DisposeDrive == null)
                    {
                        try
                        {
                            // Data is pointed at the target render list before each conversion
                            // call.
                            settings.InternalContext.Data = page.BuildReference.UnregisterDirectory;
                            this.assemblyList.ConvertPageToRenderList(settings);
                        }
                        catch (Exception ex)
                        {
                            // A page conversion failure is stored on the job rather than rethrown,
                            // and the annotations and text are still processed.
                            page.ResolveStore = ex;
                        }

                        // Annotation i owns two slots in TogglePage: slot 2*i is converted with
                        // mode 0, and slot 2*i + 1 with mode 1 only when that slot is not null.
                        // For i = 3 these are slots 6 and 7.
                        for (int i = 0; i < page.ConnectGroup.Annotations.Count; i++)
                        {
                            settings.InternalContext.Data = page.BuildReference.TogglePage[2 * i];
                            this.assemblyList.ConvertAnnotationToRenderList(page.ConnectGroup.Annotations[i], settings, 0);

                            if (page.BuildReference.TogglePage[(2 * i) + 1] != null)
                            {
                                settings.InternalContext.Data = page.BuildReference.TogglePage[(2 * i) + 1];
                                PdfRenderList mode = this.assemblyList.ConvertAnnotationToRenderList(page.ConnectGroup.Annotations[i], settings, 1);
                            }
                        }

                        PdfContentExtractor headCommand = new PdfContentExtractor(page.ConnectGroup);
                        page.BuildReference.JoinSelection = headCommand.ExtractTextFragments(extractionContext);
                        // Cleared so the next job starts with an empty context.
                        extractionContext.Clear();
                    }
                    else
                    {
                        // Single-annotation job; an annotation no longer on the page (IndexOf
                        // gives -1) is skipped, but the job is still posted.
                        int id = page.ConnectGroup.Annotations.IndexOf(page.DisposeDrive);
                        if (id >= 0)
                        {
                            settings.InternalContext.Data = page.BuildReference.TogglePage[2 * id];
                            PdfRenderList caller = this.assemblyList.ConvertAnnotationToRenderList(page.ConnectGroup.Annotations[id], settings, 0);

                            if (page.BuildReference.TogglePage[(2 * id) + 1] != null)
                            {
                                settings.InternalContext.Data = page.BuildReference.TogglePage[(2 * id) + 1];
                                PdfRenderList logName = this.assemblyList.ConvertAnnotationToRenderList(page.ConnectGroup.Annotations[id], settings, 1);
                            }
                        }
                    }

                    // Reached by both job kinds and after a caught page error, so every job that
                    // passed CheckWindow is posted.
                    page.EditMethod.Post(this.nodeAvailable, page);

                    // Reset so PrintFile finds no renderer between jobs and the settings no longer
                    // refer to this job's render list.
                    this.assemblyList = null;
                    settings.InternalContext.Data = null;
                }

                // Checked after each job, so a stop request ends the loop even while jobs remain
                // queued.
                if (this.groupSymbol)
                {
                    break;
                }

                // Waits only when the queue was empty. checkIndex is cleared under the lock after
                // waking, and the stop flag is checked again because PrintFile also wakes the
                // worker.
                if (!dequeued)
                {
                    lock (this.groupManager)
                    {
                        while (!this.checkIndex)
                        {
                            Monitor.Wait(this.groupManager);
                        }

                        this.checkIndex = false;
                    }

                    if (this.groupSymbol)
                    {
                        break;
                    }
                }
            }

            captionIsSet.Set();
        }

        /// <summary>
        /// Returns true when the page's hash code equals any element of any array; otherwise posts
        /// parentMessage for the job through its context and returns false. The scan does not stop
        /// at the first match, and an empty list gives false.
        /// </summary>
        private bool CheckWindow(DomainLayout variableUser, List<int[]> parentWindow)
        {
            bool helperText = false;

            for (int i = 0; i < parentWindow.Count; i++)
            {
                foreach (int item in parentWindow[i])
                {
                    if (item == variableUser.ConnectGroup.GetHashCode())
                    {
                        helperText = true;
                    }
                }
            }

            if (!helperText)
            {
                variableUser.EditMethod.Post(this.parentMessage, variableUser);
            }

            return helperText;
        }
    }
}

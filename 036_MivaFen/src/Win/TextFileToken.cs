/*
 * Loads form data from a file or stream. TeltanexSite parses the document; then the Fields tree
 * under the FDF dictionary is flattened into RegistryManager entries in a TreeNodeType, the Annots
 * become PdfAnnotation objects, and one string entry goes into ExtractOutline. A field's full name
 * joins its parent's name and its own through a separator string. The stream is disposed only when
 * a non-empty file name was given, so a stream passed without a name stays open for its caller.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class TextFileToken
    {
        string activeMessage;
        TreeNodeType nextReason;
        List<PdfAnnotation> activeLock;
        string caption;

        protected TextFileToken()
        {
            // Starts with an empty name and empty collections, so the getters return no null
            // collection before loading. ExtractOutline stays null when the FDF dictionary is
            // missing.
            activeMessage = "";
            nextReason = new TreeNodeType();
            activeLock = new List<PdfAnnotation>();
        }

        internal string GeneratePane
        {
            get { return activeMessage; }
            set { activeMessage = value; }
        }

        internal TreeNodeType RemoveFunction
        {
            get { return nextReason; }
        }

        internal List<PdfAnnotation> FindFunction
        {
            get { return activeLock; }
        }

        internal string ExtractOutline
        {
            get { return caption; }
        }

        public static TextFileToken ConnectToolbox(string activeMessage)
        {
            // The FileStream opened here is passed on together with the path, so ExitStub disposes
            // it once parsing finishes.
            FileStream helpCaption = new FileStream(activeMessage, FileMode.Open, FileAccess.Read, FileShare.Read);
            return DisconnectControl(activeMessage, helpCaption);
        }

        internal static TextFileToken DisconnectControl(Stream activeMessage)
        {
            // The empty name tells ExitStub to leave the caller's stream open.
            return DisconnectControl("", activeMessage);
        }

        internal static TextFileToken DisconnectControl(string activeMessage, Stream nextReason)
        {
            TextFileToken registryContextSet = new TextFileToken();
            registryContextSet.GeneratePane = activeMessage;
            try
            {
                registryContextSet.ExitStub(nextReason);

            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs after both a failed and a successful parse whenever the name is not null;
                // TestProcess has an empty body.
                if (activeMessage != null)
                {
                    registryContextSet.TestProcess();
                }
            }

            return registryContextSet;
        }

        internal void TestProcess()
        {
        }

        void ExitStub(Stream activeMessage)
        {
            // The start position is recorded before TeltanexSite reads anything and is passed to
            // SplitConnection.
            long lastCancel = activeMessage.Position;

            TeltanexSite cancelInitialized = new TeltanexSite(activeMessage);
            bool paintCacheOptions = cancelInitialized.SplitConnection(lastCancel);

            cancelInitialized.BatchBuildAction();
            cancelInitialized.FormatAddin();
            cancelInitialized.JoinPath();

            // Every part is optional. A missing FDF dictionary, Fields array or Annots array is
            // skipped without error, and Annots entries that are not dictionaries are ignored.
            PdfCosDictionary converted = (object)cancelInitialized.UpdateProject[PdfNames.FDF] as PdfCosDictionary;
            if (converted != null)
            {
                PdfCosArray structureTree = converted[PdfNames.Fields] as PdfCosArray;
                if (structureTree != null)
                {
                    // Fields go into nextReason, the TreeNodeType exposed by RemoveFunction,
                    // starting with an empty parent name.
                    ViewFunction(structureTree, "", nextReason);
                }

                PdfCosArray removeCompletely = converted[PdfNames.Annots] as PdfCosArray;
                if (removeCompletely != null)
                {
                    for (int index = 0; index < removeCompletely.Length; index++)
                    {
                        PdfCosDictionary showToolbox = removeCompletely[index] as PdfCosDictionary;
                        if (showToolbox != null)
                        {
                            PdfAnnotation releaseUrgent = PdfAnnotation.CloseClient(showToolbox);
                            activeLock.Add(releaseUrgent);
                        }
                    }
                }

                caption = converted.ReduceControl(ImageEditor.HideConnection(648), "");
            }

            // Tests the stored file name, not the stream: only a load given a file name owns the
            // stream it reads.
            if (this.activeMessage != "")
            {
                activeMessage.Dispose();
            }
        }

        /// <summary>
        /// Recurses depth-first through a field array. Example: a field named a with a kid named b
        /// yields one leaf entry named a, then the separator string, then b. A field without kids
        /// yields its own entry.
        /// </summary>
        internal void ViewFunction(PdfCosArray activeMessage, string nextReason, TreeNodeType activeLock)
        {
            for (int index = 0; index < activeMessage.Length; index++)
            {
                PdfCosDictionary registryCombo = activeMessage[index] as PdfCosDictionary;
                string editConfiguration = registryCombo.ReduceControl(ImageEditor.HideConnection(23575), "");
                // Top-level fields have no prefix, so their name is used on its own.
                if (nextReason != "")
                {
                    editConfiguration = nextReason + ImageEditor.HideConnection(25428) + editConfiguration;
                }

                PdfCosArray releaseMessage = registryCombo[PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray;
                // An empty Kids array counts as a leaf, the same as a missing one.
                if (releaseMessage != null && releaseMessage.Length != 0)
                {
                    ViewFunction(releaseMessage, editConfiguration, activeLock);
                }
                else
                {
                    RegistryManager updateValid = new RegistryManager();
                    updateValid.TestProcess = editConfiguration;
                    // When V is an array, it is stored as a string array with each element
                    // converted through ToString. Otherwise it is stored as a single string, with
                    // an empty default.
                    PdfCosArray msgSend = registryCombo[PdfNames.V] as MivaFen.Core.Cos.PdfCosArray;
                    if (msgSend != null)
                    {
                        updateValid.ViewFunction = new string[msgSend.Length];
                        for (int index1 = 0; index1 < msgSend.Length; index1++)
                        {
                            updateValid.ViewFunction[index1] = msgSend[index1].ToString();
                        }
                    }
                    else
                    {
                        updateValid.ExitStub = registryCombo.GetKeyValueAsString(PdfNames.V, "");
                    }
                    // Each flag entry is read with long.MaxValue passed to UnregisterBuilder as
                    // the fallback.
                    updateValid.ProcessTeltanex = registryCombo.UnregisterBuilder(PdfNames.Ff, long.MaxValue);
                    updateValid.UpdateBitmap = registryCombo.UnregisterBuilder(PdfNames.SetFf, long.MaxValue);
                    updateValid.PrintOutline = registryCombo.UnregisterBuilder(PdfNames.ClrFf, long.MaxValue);
                    updateValid.DisableEditor = registryCombo.UnregisterBuilder(PdfNames.F, long.MaxValue);
                    updateValid.PrintToolbar = registryCombo.UnregisterBuilder(PdfNames.SetF, long.MaxValue);
                    updateValid.DisposeAddin = registryCombo.UnregisterBuilder(PdfNames.ClrF, long.MaxValue);
                    activeLock.Add(updateValid);
                }
            }
        }
    }
}

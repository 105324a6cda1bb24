/*
 * Merges duplicate graphics state entries so that pages share one object. Starting from the pages
 * of a DatabaseStream or a PdfFixedDocument, ProcessResources scans each ExtGState resource
 * dictionary. When an entry logically matches one already recorded, the entry is replaced with the
 * recorded object. It also follows XObject entries whose Subtype equals
 * ReferenceFactory.SelectSymbol(14871) into their own Resources, so nested dictionaries are merged
 * against the same pool. Each entry call builds its own uniqueStates pool and visitedForms set and
 * passes them down the recursion, so merging spans the whole document but nothing is kept between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cco;
using MivaFen.Core.Cmm;
using MivaFen.Core.Cos;
using MivaFen.Core.CPdf;
using MivaFen.Core.Crypto;
using MivaFen.Core.Document;
using MivaFen.Core.Encoding;
using MivaFen.Core.Fdf;
using MivaFen.Core.File;
using MivaFen.Core.Fonts;
using MivaFen.Core.Fonts.CFF;
using MivaFen.Core.Fonts.OTF;
using MivaFen.Core.Interactive.AcroForms;
using MivaFen.Core.Interactive.Annotations;
using MivaFen.Core.IO;
using MivaFen.Core.Rendering;
using MivaFen.Core.Security;
using MivaFen.Core.Utility;
using MivaFen.Core.Xmp.Schemas;
using MivaFen.Documents;
using MivaFen.FileStructure;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Colorspace;
using MivaFen.Graphics.Image;
using MivaFen.Graphics.Simple;
using MivaFen.Graphics.Text;
using MivaFen.Interactive.AcroForms;
using MivaFen.Interactive.AcroForms.Fields.Non_Terminal_Fields;
using MivaFen.Interactive.Annotations;
using MivaFen.Interactive.DigitalSignatures;
using MivaFen.Interactive.DigitalSignatures.Validation;
using MivaFen.Interactive.IncrementalCollections;
using MivaFen.Layers;
using MivaFen.Outlines;
using MivaFen.ReadersAndWriters;
using MivaFen.Security;
using MivaFen.Toolbar;

namespace MivaFen.Xamarin.Android
{
    internal class DeviceManager
    {
        internal DeviceManager()
        {
        }
        /// <summary>
        /// Page dictionaries are read from document.JoinAssembly after SearchFile is given the
        /// Pages dictionary from SelectQueue. Pages without a Resources dictionary are skipped.
        /// </summary>
        internal static void RemoveDevice(DatabaseStream document)
        {
            Dictionary<string, PdfCosObject> uniqueStates = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pagesDictionary = document.SelectQueue[PdfNames.Pages] as PdfCosDictionary;
            // Clearing before SearchFile keeps entries left in JoinAssembly by an earlier use out
            // of this pass.
            document.JoinAssembly.Clear();
            document.SearchFile(pagesDictionary);

            for (int i = 0; i < document.JoinAssembly.Count; i++)
            {
                PdfCosDictionary pageDictionary = document.JoinAssembly[i];
                PdfCosDictionary resourcesDictionary = pageDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (resourcesDictionary != null)
                {
                    ProcessResources(resourcesDictionary, uniqueStates, visitedForms);
                }
            }
        }

        /// <summary>
        /// Runs the same pass as the DatabaseStream overload, but reads pages directly from
        /// document.Pages through each page's CosDictionary.
        /// </summary>
        internal static void RemoveDevice(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosObject> uniqueStates = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resourcesDictionary = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (resourcesDictionary != null)
                {
                    ProcessResources(resourcesDictionary, uniqueStates, visitedForms);
                }
            }
        }

        /// <summary>
        /// Recursive step shared by both overloads. uniqueStates and visitedForms are changed in
        /// place, so page order decides which copy becomes the shared one: the first occurrence met
        /// is kept and later matches point to it.
        /// </summary>
        private static void ProcessResources(PdfCosDictionary resources, Dictionary<string, PdfCosObject> uniqueStates, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            PdfCosDictionary extGStateDictionary = resources[PdfNames.ExtGState] as PdfCosDictionary;

            if (extGStateDictionary != null)
            {
                string[] keys = extGStateDictionary.Keys;

                foreach (string key in keys)
                {
                    PdfCosObject cosObject = extGStateDictionary[key];
                    bool found = false;
                    // Every recorded state is scanned for each key, so the cost grows with
                    // recorded states times entries. The first match wins, and writing it back
                    // under the same key replaces a value without adding a key.
                    foreach (KeyValuePair<string, PdfCosObject> item in uniqueStates)
                    {
                        if (IsSameObject(item.Value, cosObject))
                        {
                            extGStateDictionary[key] = item.Value;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        // The keys of uniqueStates only need to be distinct, because only the
                        // values are scanned. Entries are only ever added, so the suffix taken
                        // from Count never repeats; for example, the third new state is stored
                        // under the prefix followed by 2.
                        uniqueStates[ReferenceFactory.SelectSymbol(14882) + uniqueStates.Count.ToString()] = cosObject;
                    }
                }
            }

            PdfCosDictionary XObjectDictionary = resources[PdfNames.XObject] as PdfCosDictionary;

            if (XObjectDictionary != null)
            {
                string[] keys = XObjectDictionary.Keys;

                foreach (string key in keys)
                {
                    PdfCosDictionaryContainer formDictionary = XObjectDictionary[key] as PdfCosDictionaryContainer;

                    if (formDictionary != null)
                    {
                        string subType = formDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

                        if (subType == ReferenceFactory.SelectSymbol(14871))
                        {
                            PdfCosDictionary formResourcesDictionary = formDictionary[PdfNames.Resources] as PdfCosDictionary;
                            // A container is marked before recursing, even when it has no
                            // Resources, so a container reached from several pages, or from
                            // itself, is walked only once and a cycle cannot recurse forever.
                            if (!visitedForms.Contains(formDictionary))
                            {
                                visitedForms.Add(formDictionary);
                                if (formResourcesDictionary != null)
                                {
                                    ProcessResources(formResourcesDictionary, uniqueStates, visitedForms);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Equality is left entirely to PdfCosObject.IsLogicalMatch, with first being the
        /// previously recorded object.
        /// </summary>
        private static bool IsSameObject(PdfCosObject first, PdfCosObject second)
        {
            return first.IsLogicalMatch(second);
        }
    }
}

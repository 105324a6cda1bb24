/*
 * Walks PDF page content and resources to find out which colour kinds a page uses and which fonts
 * do or do not embed a font program, and it also builds a page dictionary that can be edited
 * without touching the source. ConnectionManager runs as a content-stream parser: it sets three
 * flags as operators go by, and it starts a child parser for each nested form XObject, folding the
 * child's flags back into its own. ProcessInfo makes a new top-level page dictionary with fresh
 * Annots and Contents arrays. WindowContext collects font dictionaries from a page's resources and
 * from the resources of nested XObjects, filtered by whether each font's descriptor has a
 * FontFile, FontFile2 or FontFile3 entry.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf
{
    /// <summary>
    /// A content parser whose results are three flags, each only ever raised and never cleared, so
    /// one instance gathers results across everything it parses.
    /// </summary>
    internal class ConnectionManager : PdfContentParser
    {
        /// <summary>
        /// Raised by the RGB colour operators or by a colour-space name equal to the string from
        /// key 14929; read through JoinFunction.
        /// </summary>
        private bool propStoreAvailable;
        /// <summary>
        /// Raised by the CMYK colour operators or by a colour-space name equal to the string from
        /// key 14950; read through CopyTextFile.
        /// </summary>
        private bool fontHandle;
        /// <summary>
        /// Raised by the gray colour operators or by a colour-space name equal to the string from
        /// key 14906; read through HideDisk.
        /// </summary>
        private bool nextVariable;

        internal ConnectionManager(PdfContentStreamContainer logPosition, byte[] managerInitialized)
            : base(logPosition, managerInitialized)
        {

        }

        internal bool JoinFunction
        {
            get { return propStoreAvailable; }
        }

        internal bool CopyTextFile
        {
            get { return fontHandle; }
        }

        internal bool HideDisk
        {
            get { return nextVariable; }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                // Looks the operand name up under the XObject resources of the current context;
                // anything that is not a stream is ignored.
                PdfCosStream xobject = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
                if (xobject != null)
                {
                    // Only a stream whose string under key 510 (empty if absent) matches the
                    // string from key 14802 is parsed recursively.
                    if (xobject.ReduceStore(FunctionContext.SearchEditor(510), string.Empty) == FunctionContext.SearchEditor(14802))
                    {                        
                        // An XObject that already contains itself further up the chain would
                        // recurse forever, so it is skipped.
                        if (ancestors.Contains(xobject))
                        {                            
                            return;
                        }
                        else
                        {
                            bool sin = ancestors.Add(xobject);
                            // The child parser reuses this parser's work buffer, so the two never
                            // run at once; the nested parse finishes before this method goes on.
                            ConnectionManager mpParser = new ConnectionManager(new PdfFormXObject(xobject), workBuffer);
                            // The XObject gets a Parent link to the calling context only for the
                            // nested parse, and the link is set to null right after.
                            xobject[PdfNames.Parent] = (context as PdfCosDictionary);

                            mpParser.Context = xobject;
                            mpParser.ParseContent(xobject.DecodedStream, false, true, ancestors);

                            xobject[PdfNames.Parent] = null;

                            // The child's flags are ORed in, so a colour used only inside a nested
                            // form still counts for the page.
                            propStoreAvailable |= mpParser.JoinFunction;
                            fontHandle |= mpParser.CopyTextFile;
                            nextVariable |= mpParser.HideDisk;

                            // Removing the XObject after its parse limits the guard to the current
                            // chain, so the same form drawn twice side by side is parsed both
                            // times.
                            bool sout = ancestors.Remove(xobject);
                            return;
                        }                       
                    }
                }              
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline image bytes are raw data, so they are scanned by hand here and not read
                // as operators.
                parentFilter.PublishComponent(workBuffer, 0, 0);
                
                int ptb = parentFilter.CopyAddin.ReadByte();

                // A CR followed by LF after the image header counts as a single line end: the LF
                // is consumed, so the first real data byte is read next.
                if (ptb == ('\r'))
                {
                    int npt = parentFilter.CopyAddin.Peek();
                    if (npt == '\n')
                    {
                        ptb = parentFilter.CopyAddin.ReadByte();
                    }
                }

                // Holds the byte before the current one, which decides whether an "EI" ends the
                // image.
                int ipb = 0;
                while (ptb != -1)
                {
                    if (ptb == ('E'))
                    {
                        ptb = parentFilter.CopyAddin.ReadByte();

                        if (ptb == ('I'))
                        {
                            // "EI" ends the image only when the next byte (peeked, not consumed)
                            // passes SelectionLayout.CopyAddin and the byte before 'E' passes it
                            // or is '>' or '~'. For example, "xEIy" does not end the image if
                            // neither x nor y passes that check.
                            if (SelectionLayout.CopyAddin(parentFilter.CopyAddin.Peek()))
                            {                               
                                if (SelectionLayout.CopyAddin(ipb) || ipb == '>' || ipb == '~')
                                {                                   
                                    // On break the stream sits just after 'I'; if the stream runs
                                    // out first, the loop ends at -1.
                                    break;
                                }
                            }
                        }
                    }

                    ipb = ptb;
                    ptb = parentFilter.CopyAddin.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                // The same three comparisons run for stroke and fill colour spaces.
                propStoreAvailable |= name.Value == FunctionContext.SearchEditor(14929);
                fontHandle |= name.Value == FunctionContext.SearchEditor(14950);
                nextVariable |= name.Value == FunctionContext.SearchEditor(14906);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                propStoreAvailable |= name.Value == FunctionContext.SearchEditor(14929);
                fontHandle |= name.Value == FunctionContext.SearchEditor(14950);
                nextVariable |= name.Value == FunctionContext.SearchEditor(14906);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                propStoreAvailable = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                fontHandle = true;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
            {
                nextVariable = true;
            }
        }

    }

    /// <summary>
    /// Copies a page dictionary so that its Annots and Contents arrays can be changed without
    /// writing to the source dictionary.
    /// </summary>
    internal class ProcessInfo
    {
        public ProcessInfo()
        {

        }

        /// <summary>
        /// Order: copy the top level first, then replace the two arrays on the copy, so the source
        /// keeps its own arrays.
        /// </summary>
        internal static PdfCosDictionary QuoteAction(PdfCosDictionary logPosition)
        {
            logPosition = SearchEditor(logPosition);

            SortAddin(logPosition);
                      
            CopyAddin(logPosition);
            return logPosition;
        }

        internal static PdfCosDictionary SearchEditor(PdfCosDictionary logPosition)
        {
            // Keeps the source's kind: a PdfCosDictionaryContainer source gets a container copy
            // and any other source gets a plain dictionary.
            PdfCosDictionary entryFilter = logPosition is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

            foreach (var kvp in logPosition.ExitComponent)
            {               
                {
                    entryFilter[kvp.Key] = kvp.Value;
                }               
            }

            return entryFilter;
        }

        /// <summary>
        /// Builds a new Annots array in which each direct annotation dictionary is replaced by a
        /// top-level copy and each indirect reference is kept as it is.
        /// </summary>
        internal static void SortAddin(PdfCosDictionary logPosition)
        {
            PdfCosArray pdfCosArray = logPosition[PdfNames.Annots] as PdfCosArray;
            if (pdfCosArray != null)
            {
                PdfCosArray pdfCosArrayNew = new PdfCosArray();               

                for (int i = 0; i < pdfCosArray.Length; ++i)
                {
                    PdfCosDictionary annotArray = pdfCosArray[i] as PdfCosDictionary;
                    if (annotArray != null)
                    {
                        annotArray = SearchEditor(annotArray);                      

                        pdfCosArrayNew.Add(annotArray);
                    }
                    else
                    {
                        // Entries that are neither dictionaries nor indirect references are
                        // dropped, so the new array can be shorter; an empty array stays empty.
                        PdfCosIndirectReference annotRef = pdfCosArray[i] as PdfCosIndirectReference;
                        if (annotRef != null)
                        {
                            pdfCosArrayNew.Add(annotRef);
                        }
                    }
                }

                logPosition[PdfNames.Annots] = pdfCosArrayNew;
            }
        }

        /// <summary>
        /// A new array holding the same Contents entries in order; Contents given as a single
        /// stream rather than an array is left unchanged.
        /// </summary>
        internal static void CopyAddin(PdfCosDictionary logPosition)
        {
            PdfCosArray pdfCosArray = logPosition[PdfNames.Contents] as PdfCosArray;
            if (pdfCosArray != null)
            {
                PdfCosArray pdfCosArrayNew = new PdfCosArray();            

                for (int i = 0; i < pdfCosArray.Length; ++i)
                {
                    pdfCosArrayNew.Add(pdfCosArray[i]);
                }

                logPosition[PdfNames.Contents] = pdfCosArrayNew;
            }
        }
    }

    /// <summary>
    /// Collects font dictionaries used by pages, selected by whether each font embeds a font
    /// program.
    /// </summary>
    internal class WindowContext
    {
        public WindowContext()
        {

        }

        /// <summary>
        /// The first flag keeps fonts that have a font file and the second keeps fonts without one.
        /// With both true every font dictionary found is kept; with both false the set stays empty.
        /// </summary>
        internal static HashSet<PdfCosDictionary> QuoteAction(PdfFixedDocument logPosition, bool managerInitialized, bool pathHeader)
        {
            HashSet<PdfCosDictionary> dictHashSet = new HashSet<PdfCosDictionary>();

            // All pages share one set, so a font used on several pages appears once; the per-page
            // return value is that same set.
            for (int i = 0; i < logPosition.Pages.Count; ++i)
            {
                HashSet<PdfCosDictionary> dicths = SearchEditor(logPosition.Pages[i], managerInitialized, pathHeader, dictHashSet);
            }

            return dictHashSet;
        }

        /// <summary>
        /// A page without a Resources dictionary adds nothing.
        /// </summary>
        internal static HashSet<PdfCosDictionary> SearchEditor(PdfPage logPosition, bool managerInitialized, bool pathHeader, HashSet<PdfCosDictionary> firstWindow)
        {
            PdfCosDictionary resDict = logPosition.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resDict != null)
            {
                SortAddin(resDict, managerInitialized, pathHeader, firstWindow);
            }

            return firstWindow;
        }

        private static void SortAddin(PdfCosDictionary logPosition, bool managerInitialized, bool pathHeader, HashSet<PdfCosDictionary> firstWindow)
        {
            // Each page starts with a fresh visited set, so resources shared between pages are
            // walked again, and the result set absorbs the repeats.
            SortAddin(logPosition, managerInitialized, pathHeader, firstWindow, new HashSet<PdfCosDictionary>());
        }

        private static void SortAddin(PdfCosDictionary logPosition, bool managerInitialized, bool pathHeader, HashSet<PdfCosDictionary> firstWindow, HashSet<PdfCosDictionary> visitedResources)
        {
            // Stops on a resource dictionary already seen on this walk, which ends cycles between
            // XObjects and repeat visits to shared resources.
            if (!visitedResources.Add(logPosition))
            {
                return;
            }

            PdfCosDictionary fontsDict = logPosition[PdfNames.Font] as PdfCosDictionary;
            if (fontsDict != null)
            {
                foreach (var key in fontsDict.Keys)
                {
                    PdfCosDictionary fontDict = fontsDict[key] as PdfCosDictionary;
                    if (fontDict != null)
                    {
                        // For example, with managerInitialized false and pathHeader true, a font
                        // whose descriptor lacks all three font-file keys is added, and one that
                        // has FontFile2 is not.
                        bool valueExists = CopyAddin(fontDict);

                        if (!valueExists && pathHeader)
                        {
                            firstWindow.Add(fontDict);
                        }
                        else if (valueExists && managerInitialized)
                        {
                            bool fontDictAdded = firstWindow.Add(fontDict);
                        }
                    }
                }
            }


            {
                // Only the resources of each XObject are searched; their content is not parsed, so
                // a font listed in the resources but never used is still collected.
                PdfCosDictionary xobjectsDict = logPosition[PdfNames.XObject] as PdfCosDictionary;
                if (xobjectsDict != null)
                {
                    foreach (var key in xobjectsDict.Keys)
                    {
                        PdfCosDictionary xobjectDict = xobjectsDict[key] as PdfCosDictionary;
                        if (xobjectDict != null)
                        {
                            PdfCosDictionary resourcesDict = xobjectDict[PdfNames.Resources] as PdfCosDictionary;
                            if (resourcesDict != null)
                            {
                                SortAddin(resourcesDict, managerInitialized, pathHeader, firstWindow, visitedResources);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the font's descriptor has FontFile, FontFile2 or FontFile3, and false
        /// when there is no descriptor at all.
        /// </summary>
        private static bool CopyAddin(PdfCosDictionary logPosition)
        {
            bool fontDescriptorExists = false;

            PdfCosDictionary fontDescriptor = logPosition[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
            {
                PdfCosArray descendantsArray = logPosition[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantsArray != null)
                {
                    // A font without its own descriptor is checked through the first entry of
                    // DescendantFonts only.
                    logPosition = descendantsArray[0] as PdfCosDictionary;
                    if (logPosition != null)
                    {
                        fontDescriptor = logPosition[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            if (fontDescriptor != null)
            {
                fontDescriptorExists = fontDescriptor[PdfNames.FontFile] != null || fontDescriptor[PdfNames.FontFile2] != null || fontDescriptor[PdfNames.FontFile3] != null;
            }

            return fontDescriptorExists;

        }
    }
}

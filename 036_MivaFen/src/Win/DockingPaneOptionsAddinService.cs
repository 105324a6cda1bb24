/*
 * Wraps a PDF media rendition dictionary and reads and writes its entries directly, so the
 * dictionary holds all state apart from the clip wrapper reference. The parameterless constructor
 * builds a new rendition with a fresh clip, and the other constructor wraps an existing dictionary
 * as it is. The name, clip, a boolean flag and a duration are exposed as properties. The flag and
 * the duration sit in nested P and then BE dictionaries: the setters create these on demand, and
 * the getters treat them as absent without creating anything.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class DockingPaneOptionsAddinService
    {
        private PdfCosDictionaryContainer uriHeader;
        private XmlFileInvokerAddinService keywordsCollection;
        /// <summary>
        /// Chaining to the other constructor first stores the new dictionary, so the entries set
        /// below land in it. Assigning AddAddin keeps the clip wrapper and also writes the clip's
        /// dictionary under C.
        /// </summary>
        internal DockingPaneOptionsAddinService()
            : this(new PdfCosDictionaryContainer())
        {
            this.uriHeader[PdfNames.Type] = PdfNames.Rendition;
            this.uriHeader[PdfNames.S] = PdfNames.MR;
            this.AddAddin = new XmlFileInvokerAddinService();
            this.ConnectPane = false;
        }
        /// <summary>
        /// Wraps the given dictionary without reading it, so AddAddin stays null here even when the
        /// dictionary already has a C entry.
        /// </summary>
        internal DockingPaneOptionsAddinService(PdfCosDictionaryContainer uriHeader)
        {
            this.uriHeader = uriHeader;
        }
        internal PdfCosDictionaryContainer QuoteMenu
        {
            get
            {
                return this.uriHeader;
            }
        }
        /// <summary>
        /// The getter returns an empty string when its entry is missing, and setting null clears N
        /// rather than storing an empty string.
        /// </summary>
        internal string DisconnectForm
        {
            get
            {
                return this.uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(183), "");
            }
            set
            {
                if(value != null)
                    this.uriHeader[PdfNames.N] = new PdfCosString(value);
                else
                    this.uriHeader[PdfNames.N] = null;
            }
        }
        /// <summary>
        /// The field and the C entry stay in step only through this setter. Editing the dictionary
        /// directly does not update the field.
        /// </summary>
        internal XmlFileInvokerAddinService AddAddin
        {
            get
            {
                return this.keywordsCollection;
            }
            set
            {
                this.keywordsCollection = value;
                if(this.keywordsCollection != null)
                    this.uriHeader[PdfNames.C] = this.keywordsCollection.QuoteMenu;
                else
                    this.uriHeader[PdfNames.C] = null;
            }
        }
        /// <summary>
        /// Reads false when P, BE or the flag entry is missing. The setter compares with the
        /// current value first, so assigning the value already in effect creates no P or BE
        /// dictionary. Otherwise it builds any missing level and writes a boolean under C in BE.
        /// </summary>
        internal bool ConnectPane
        {
            get
            {
                bool uriHeader = false;
                PdfCosDictionary qs = this.uriHeader[PdfNames.P] as PdfCosDictionary;
                if(qs != null)
                {
                    PdfCosDictionary bs = qs[PdfNames.BE] as PdfCosDictionary;
                    if(bs != null)
                    {
                        uriHeader = bs.ReplaceAction(VectorSiteAddinService.EditPlugin(2834), false);
                    }
                }
                return uriHeader;
            }
            set
            {
                if(value != this.ConnectPane)
                {
                    PdfCosDictionary qs = this.uriHeader[PdfNames.P] as PdfCosDictionary;
                    if(qs == null)
                    {
                        qs = new PdfCosDictionary();
                        this.uriHeader[PdfNames.P] = qs;
                    }
                    PdfCosDictionary bs = qs[PdfNames.BE] as PdfCosDictionary;
                    if(bs == null)
                    {
                        bs = new PdfCosDictionary();
                        qs[PdfNames.BE] = bs;
                    }
                    bs[PdfNames.C] = new PdfCosBoolean(value);
                }
            }
        }
        /// <summary>
        /// The getter walks P, BE and D and returns -1 when any level is missing. It returns 0 or
        /// the T dictionary's number depending on D's S entry, and -1 when S matches neither
        /// recognised value.
        /// </summary>
        internal double FormatConfig
        {
            get
            {
                double uriHeader = -1;
                PdfCosDictionary qs = this.uriHeader[PdfNames.P] as PdfCosDictionary;
                if(qs != null)
                {
                    PdfCosDictionary bs = qs[PdfNames.BE] as PdfCosDictionary;
                    if(bs != null)
                    {
                        PdfCosDictionary dsConfig = bs[PdfNames.D] as PdfCosDictionary;
                        if(dsConfig != null)
                        {
                            string ss = dsConfig.OpenDrive(VectorSiteAddinService.EditPlugin(1), "");
                            if(ss == VectorSiteAddinService.EditPlugin(1227))
                            {
                                PdfCosDictionary ts = dsConfig[PdfNames.T] as PdfCosDictionary;
                                if(ts != null)
                                {
                                    uriHeader = ts.FindProject(VectorSiteAddinService.EditPlugin(168), -1d);
                                }
                            }
                            else if(ss == VectorSiteAddinService.EditPlugin(173))
                            {
                                uriHeader = 0;
                            }
                        }
                    }
                }
                return uriHeader;
            }
            set
            {
                // -1 is the only negative value accepted, since it marks "no duration". For
                // example, -2 throws, while 0 and 2.5 pass.
                if(value < 0 && value != -1)
                {
                    throw new ArgumentOutOfRangeException(VectorSiteAddinService.EditPlugin(265571), VectorSiteAddinService.EditPlugin(265588));
                }

                // Skipping equal values means that setting -1 where no duration exists writes
                // nothing, not even empty P and BE dictionaries.
                if(value != this.FormatConfig)
                {
                    PdfCosDictionary qs = this.uriHeader[PdfNames.P] as PdfCosDictionary;
                    if(qs == null)
                    {
                        qs = new PdfCosDictionary();
                        this.uriHeader[PdfNames.P] = qs;
                    }
                    PdfCosDictionary bs = qs[PdfNames.BE] as PdfCosDictionary;
                    if(bs == null)
                    {
                        bs = new PdfCosDictionary();
                        qs[PdfNames.BE] = bs;
                    }
                    PdfCosDictionary dsConfig = bs[PdfNames.D] as PdfCosDictionary;
                    if(dsConfig == null)
                    {
                        // When no D is present and the value is -1, nothing more is needed, so no
                        // D is created and the block below is skipped.
                        if(value != -1)
                        {
                            dsConfig = new PdfCosDictionary();
                            bs[PdfNames.D] = dsConfig;
                        }
                    }
                    else if(value == -1)
                    {
                        // Nulling the local makes the block below skip once D has been removed
                        // from BE.
                        dsConfig = null;
                        bs.SplitDeployment(VectorSiteAddinService.EditPlugin(193));
                    }
                    if(dsConfig != null)
                    {
                        if(value == 0)
                        {
                            dsConfig[PdfNames.S] = PdfNames.F;
                            dsConfig[PdfNames.T] = null;
                        }
                        else
                        {
                            // Example: setting 5 leaves D with S = T and a T dictionary holding S
                            // = S and V = 5. An existing T is reused, so only V changes.
                            dsConfig[PdfNames.S] = PdfNames.T;

                            PdfCosDictionary ts = dsConfig[PdfNames.T] as PdfCosDictionary;
                            if(ts == null)
                            {
                                ts = new PdfCosDictionary();
                                ts[PdfNames.S] = PdfNames.S;
                                dsConfig[PdfNames.T] = ts;
                            }
                            ts[PdfNames.V] = new PdfCosNumber(value);
                        }
                    }
                }
            }
        }
    }
}

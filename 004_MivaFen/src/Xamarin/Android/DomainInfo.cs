/*
 * Wraps a PDF rendition dictionary (Type Rendition, subtype MR) and exposes a name string, a
 * media-clip wrapper and two nested play settings as properties that read and write that
 * dictionary directly. Getters walk the P and BE sub-dictionaries and return a default when any
 * level is missing, while setters create missing levels on demand. The flag and number setters
 * first compare with their getters, so assigning the current value writes nothing. The clip
 * wrapper is kept in a field and mirrored into the C entry.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    internal class DomainInfo
    {
        /// <summary>
        /// Underlying dictionary; every property reads or writes it, and NavigateMenuItem hands it
        /// out as is.
        /// </summary>
        private PdfCosDictionaryContainer versionCache;
        /// <summary>
        /// Wrapper last assigned through QuoteSolution; only that setter fills it.
        /// </summary>
        private DeviceDictionary rootContainer;

        /// <summary>
        /// Builds a new rendition with its type entries and an empty clip wrapper attached as C.
        /// ExtractDisk = false writes nothing here: P is absent, so the getter already returns
        /// false and the setter's comparison skips.
        /// </summary>
        internal DomainInfo() : this(new MivaFen.Core.Cos.PdfCosDictionaryContainer())
        {
            this.versionCache[PdfNames.Type] = PdfNames.Rendition;
            this.versionCache[PdfNames.S] = PdfNames.MR;
            this.QuoteSolution = new DeviceDictionary();
            this.ExtractDisk = false;
        }

        /// <summary>
        /// Wraps an existing dictionary without adding defaults; rootContainer stays null, so
        /// QuoteSolution returns null until assigned even if the dictionary already has a C entry.
        /// </summary>
        internal DomainInfo(PdfCosDictionaryContainer versionCache)
        {
            this.versionCache = versionCache;
        }

        internal PdfCosDictionaryContainer NavigateMenuItem
        {
            get { return this.versionCache; }
        }

        internal string OrderMenuItem
        {
            get { return this.versionCache.NavigateControl(FunctionResolver.OpenNode(15867), ""); }
            set
            {
                // A non-null value is stored under N as a PdfCosString; null assigns null to N.
                if (value != null)
                    this.versionCache[PdfNames.N] = new PdfCosString(value);
                else
                    this.versionCache[PdfNames.N] = null;
            }
        }

        internal DeviceDictionary QuoteSolution
        {
            get { return this.rootContainer; }
            set
            {
                this.rootContainer = value;
                // Keeps C in step with the field: the wrapper's own dictionary is stored, or null
                // when the wrapper is cleared.
                if (this.rootContainer != null)
                    this.versionCache[PdfNames.C] = this.rootContainer.NavigateMenuItem;
                else
                    this.versionCache[PdfNames.C] = null;
            }
        }

        internal bool ExtractDisk
        {
            get
            {
                var res = false;
                // Returns false unless both P and BE are dictionaries; then the boolean under the
                // resolved key is read with false as its default.
                var p = this.versionCache[PdfNames.P] as PdfCosDictionary;
                if (p != null)
                {
                    var be = p[PdfNames.BE] as PdfCosDictionary;
                    if (be != null)
                        res = be.FindForm(FunctionResolver.OpenNode(12792), false);
                }

                return res;
            }
            set
            {
                // Only a real change creates P and BE; the flag is then written as BE's C entry.
                if (value != this.ExtractDisk)
                {
                    var p = this.versionCache[PdfNames.P] as PdfCosDictionary;
                    if (p == null)
                    {
                        p = new PdfCosDictionary();
                        this.versionCache[PdfNames.P] = p;
                    }

                    var be = p[PdfNames.BE] as PdfCosDictionary;
                    if (be == null)
                    {
                        be = new PdfCosDictionary();
                        p[PdfNames.BE] = be;
                    }

                    be[PdfNames.C] = new PdfCosBoolean(value);
                }
            }
        }

        internal double EnableMenu
        {
            get
            {
                // -1 is the result when P, BE or D is missing, or when S matches neither resolved
                // value.
                var res = -1d;
                var p = this.versionCache[PdfNames.P] as PdfCosDictionary;
                if (p != null)
                {
                    var be = p[PdfNames.BE] as PdfCosDictionary;
                    if (be != null)
                    {
                        var d = be[PdfNames.D] as PdfCosDictionary;
                        if (d != null)
                        {
                            var s = d.NavigateControl(FunctionResolver.OpenNode(496), "");
                            // One S value reads the number from T with -1 as its default; the
                            // other S value gives 0.
                            if (s == FunctionResolver.OpenNode(23575))
                            {
                                var t = d[PdfNames.T] as PdfCosDictionary;
                                if (t != null)
                                    res = t.ListRegistry(FunctionResolver.OpenNode(26030), -1d);
                            }
                            else if (s == FunctionResolver.OpenNode(463))
                                res = 0;
                        }
                    }
                }

                return res;
            }
            set
            {
                // -1 is the only negative accepted; for example -0.5 throws before anything is
                // written.
                if (value < 0 && value != -1)
                    throw new System.ArgumentOutOfRangeException(FunctionResolver.OpenNode(26426), FunctionResolver.OpenNode(26443));

                if (value != this.EnableMenu)
                {
                    var p = this.versionCache[PdfNames.P] as PdfCosDictionary;
                    if (p == null)
                    {
                        p = new PdfCosDictionary();
                        this.versionCache[PdfNames.P] = p;
                    }

                    var be = p[PdfNames.BE] as PdfCosDictionary;
                    if (be == null)
                    {
                        be = new PdfCosDictionary();
                        p[PdfNames.BE] = be;
                    }

                    var d = be[PdfNames.D] as PdfCosDictionary;
                    if (d == null)
                    {
                        // D is created only for a real value; for -1 with no D there is nothing to
                        // remove.
                        if (value != -1)
                        {
                            d = new PdfCosDictionary();
                            be[PdfNames.D] = d;
                        }
                    }
                    else if (value == -1)
                    {
                        // With -1 an existing D is dropped through EnableSymbol, and d is nulled
                        // so the block below writes nothing.
                        d = null;
                        be.EnableSymbol(FunctionResolver.OpenNode(23570));
                    }

                    if (d != null)
                    {
                        // Zero stores S as F and clears T.
                        if (value == 0)
                        {
                            d[PdfNames.S] = PdfNames.F;
                            d[PdfNames.T] = null;
                        }
                        else
                        {
                            // Any positive value, for example 2.5, sets S to T and stores V = 2.5
                            // in T, first creating T with its own S entry if it is absent.
                            d[PdfNames.S] = PdfNames.T;
                            var t = d[PdfNames.T] as PdfCosDictionary;
                            if (t == null)
                            {
                                t = new PdfCosDictionary();
                                t[PdfNames.S] = PdfNames.S;
                                d[PdfNames.T] = t;
                            }

                            t[PdfNames.V] = new PdfCosNumber(value);
                        }
                    }
                }
            }
        }
    }
}

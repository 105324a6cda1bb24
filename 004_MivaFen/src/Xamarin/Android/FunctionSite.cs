/*
 * Exposes a PDF rendition dictionary through typed properties that read and write its entries
 * directly, so the dictionary is the only store of their state. The parameterless constructor
 * builds a new media rendition, and the other constructor wraps an existing dictionary without
 * changing it. Getters walk the nested P and BE dictionaries and return defaults when a level is
 * missing. Setters create those levels on demand, and only when the value actually changes.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	class FunctionSite
    {
        PdfCosDictionaryContainer dictionary;
        ResourceType mediaClip;

		/// <summary>
		/// Chaining to the other constructor assigns the dictionary field first, which the entry
		/// writes below depend on.
		/// </summary>
		internal FunctionSite ()
            : this(new PdfCosDictionaryContainer())
        {
            dictionary[PdfNames.Type] = (PdfNames.Rendition);
            dictionary[PdfNames.S] = (PdfNames.MR);
            FreeToolbar = (new ResourceType());
            // The getter already returns false for a dictionary without P, so this assignment
            // writes nothing and creates no P or BE entries.
            SelectDevice = false;
        }

		internal FunctionSite(PdfCosDictionaryContainer dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionaryContainer ReduceTeltanex
        {
            get { return dictionary; }
        }

        internal System.String ProcessToolbar
        {
            get
            {
                // A missing entry reads as an empty string.
                return (dictionary.UncheckReference (ViewQueue.UnregisterIcon (15551), ""));
            }
            set
            {
                if (value != null)
                {
                    // A null value stores null under N instead of a string.
                    dictionary[PdfNames.N] = (new PdfCosString(value));
                }
                else
                {
                    dictionary[PdfNames.N] = (null);
                }
            }
        }

        internal ResourceType FreeToolbar
        {
            get { return mediaClip; }
            set
            {
                // The object is kept in mediaClip, and its ReduceTeltanex dictionary is placed
                // under C.
                mediaClip = value;

                if (mediaClip != null)
                {
                    dictionary[PdfNames.C] = (mediaClip.ReduceTeltanex);
                }
                else
                {
                    dictionary[PdfNames.C] = (null);
                }
            }
        }

        internal bool SelectDevice
        {
            get
            {
                bool visible = false;

                // A missing or non-dictionary entry at P or BE makes the result false.
                PdfCosDictionary parameters = (dictionary[PdfNames.P] as PdfCosDictionary);
                if (parameters != null)
                {
                    PdfCosDictionary bestEffort = (parameters[PdfNames.BE] as PdfCosDictionary);
                    if (bestEffort != null)
                    {
                        visible = (bestEffort.EnableBuilder(ViewQueue.UnregisterIcon (12792), false));
                    }
                }

                return visible;
            }
            set
            {
                // Comparing with the current value first avoids creating empty P and BE
                // dictionaries when nothing changes.
                if (value != SelectDevice)
                {
                    PdfCosDictionary parameters = (dictionary[PdfNames.P] as PdfCosDictionary);
                    if (parameters == null)
                    {
                        parameters = (new PdfCosDictionary());
                        dictionary[PdfNames.P] = (parameters);
                    }

                    PdfCosDictionary bestEffort = (parameters[PdfNames.BE] as PdfCosDictionary);
                    if (bestEffort == null)
                    {
                        bestEffort = (new PdfCosDictionary());
                        parameters[PdfNames.BE] = (bestEffort);
                    }

                    bestEffort[PdfNames.C] = (new PdfCosBoolean(value));
                }
            }
        }

        internal double DisconnectBookmark
        {
            get
            {
                // -1 means no duration is recorded, and it is also returned when P, BE or D is
                // absent.
                double duration = -1;

                PdfCosDictionary parameters = (dictionary[PdfNames.P] as PdfCosDictionary);
                if (parameters != null)
                {
                    PdfCosDictionary bestEffort = (parameters[PdfNames.BE] as PdfCosDictionary);
                    if (bestEffort != null)
                    {
                        PdfCosDictionary durationDictionary = (bestEffort[PdfNames.D] as PdfCosDictionary);
                        if (durationDictionary != null)
                        {
                            String durationType = (durationDictionary.UncheckReference (ViewQueue.UnregisterIcon (496), ""));
                            // The type entry chooses between a timespan, whose value is read with
                            // -1 as the default, and a second form that is reported as zero.
                            if (durationType == ViewQueue.UnregisterIcon (23259))
                            {
                                PdfCosDictionary timespan = (durationDictionary[PdfNames.T] as PdfCosDictionary);
                                if (timespan != null)
                                {
                                    duration = (timespan.LoadDialog(ViewQueue.UnregisterIcon (25714), -1));
                                }
                            }
                            else if (durationType == ViewQueue.UnregisterIcon (463))
                            {
                                duration = 0;
                            }
                        }
                    }
                }

                return duration;
            }
            set
            {
                // -1 is the only value allowed below zero, so -2 throws while 0 and positive
                // values pass.
                if (value < 0 && value != -1)
                {
                    throw new ArgumentOutOfRangeException (ViewQueue.UnregisterIcon (26110), ViewQueue.UnregisterIcon (26127));
                }

                if (value != DisconnectBookmark)
                {
                    PdfCosDictionary parameters = (dictionary[PdfNames.P] as PdfCosDictionary);
                    if (parameters == null)
                    {
                        parameters = (new PdfCosDictionary());
                        dictionary[PdfNames.P] = (parameters);
                    }

                    PdfCosDictionary bestEffort = (parameters[PdfNames.BE] as PdfCosDictionary);
                    if (bestEffort == null)
                    {
                        bestEffort = (new PdfCosDictionary());
                        parameters[PdfNames.BE] = (bestEffort);
                    }

                    PdfCosDictionary durationDictionary = (bestEffort[PdfNames.D] as PdfCosDictionary);
                    if (durationDictionary == null)
                    {
                        // A D dictionary is created only for a real duration, so setting -1 when
                        // none exists leaves it absent.
                        if (value != -1)
                        {
                            durationDictionary = (new PdfCosDictionary());
                            bestEffort[PdfNames.D] = (durationDictionary);
                        }
                    }
                    else if (value == -1)
                    {
                        durationDictionary = null;
                        // Removing the D entry makes the getter fall back to -1.
                        bestEffort.DeleteStub(ViewQueue.UnregisterIcon (23254));
                    }

                    if (durationDictionary != null)
                    {
                        // Zero is stored as S set to F with no timespan, while a value of 5 sets S
                        // to T and a timespan whose V is 5.
                        if (value == 0)
                        {
                            durationDictionary[PdfNames.S] = (PdfNames.F);
                            durationDictionary[PdfNames.T] = (null);
                        }
                        else
                        {
                            durationDictionary[PdfNames.S] = (PdfNames.T);

                            PdfCosDictionary timespan = (durationDictionary[PdfNames.T] as PdfCosDictionary);
                            if (timespan == null)
                            {
                                timespan = (new PdfCosDictionary());
                                // A new timespan gets its own S entry before it is attached,
                                // whereas an existing timespan keeps its entries and only has V
                                // replaced.
                                timespan[PdfNames.S] = (PdfNames.S);
                                durationDictionary[PdfNames.T] = (timespan);
                            }

                            timespan[PdfNames.V] = (new PdfCosNumber(value));
                        }
                    }
                }
            }
        }
	}
}

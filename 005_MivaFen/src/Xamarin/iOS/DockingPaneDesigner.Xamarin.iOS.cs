/*
 * Builds and edits a media rendition dictionary. The default constructor sets Type and S, attaches
 * a new MediaClipData under C and leaves playback settings absent. Playback settings sit in a P
 * dictionary that holds a BE dictionary. The ShowControls and Duration setters create P and BE
 * lazily, and only when the new value differs from what the getter reads, so assigning the current
 * value adds no entries. Duration uses -1 for unset and 0 as a case of its own, and positive
 * values are stored in a further D and T chain.
 */
using System;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
    internal class MediaRendition
    {
        internal MediaRendition()
            : this(new Core.Cos.PdfCosDictionaryContainer())
        {
            innerDictionary[Core.PdfNames.Type] = Core.PdfNames.Rendition;
            innerDictionary[Core.PdfNames.S] = Core.PdfNames.MR;
            MediaClip = new MediaClipData();
            // With no P dictionary the getter returns false, so the setter sees no change and
            // creates no P or BE dictionary.
            ShowControls = false;
        }

        /// <summary>
        /// The container is taken as is, and MediaClip is not read from it, so that property stays
        /// null until it is assigned.
        /// </summary>
        internal MediaRendition(MivaFen.Core.Cos.PdfCosDictionaryContainer dictionary)
        {
            innerDictionary = dictionary;
        }

        MivaFen.Core.Cos.PdfCosDictionaryContainer innerDictionary;
        MediaClipData fileStream;

        internal MivaFen.Core.Cos.PdfCosDictionaryContainer Internals
        {
            get { return innerDictionary; }
        }

        internal string Name 
        { 
            get { return innerDictionary.ReplaceContext(SelectionResolver.NavigateProcess(16535), ""); }
            set 
            { 
                // Null is written as a null entry under N, not converted to a string.
                if (value !=  null)
                {
                    innerDictionary[Core.PdfNames.N] = new Core.Cos.PdfCosString(value);
                }
                else
                {
                    innerDictionary[Core.PdfNames.N] = null;
                }
            }
        }

        /// <summary>
        /// The getter returns the cached wrapper, not the C entry, so a rendition built from an
        /// existing container reports null here.
        /// </summary>
        internal MediaClipData MediaClip
        {
            get { return fileStream; }
            set 
            {
                fileStream = value;

                if (fileStream !=  null)
                {
                    innerDictionary[Core.PdfNames.C] = fileStream.Internals;
                }
                else
                {
                    innerDictionary[Core.PdfNames.C] = null;
                }
            }
        }

        internal bool ShowControls
        {
            // Returns false unless P and P's BE are both dictionaries; if they are, the flag is
            // read from BE, with false passed as the second argument.
            get
            {
                bool value = false;

                var p = innerDictionary[Core.PdfNames.P] as Core.Cos.PdfCosDictionary;

                if (p != null)
                {
                    var be = p[Core.PdfNames.BE] as Core.Cos.PdfCosDictionary;

                    if (be != null)
                    {
                        value = be.ResolveAssistant(SelectionResolver.NavigateProcess(12792), false);
                    }
                }

                return value;
            }
            
            set
            {
                // Comparing with the getter first means a value equal to the current state writes
                // nothing.
                if (value != ShowControls)
                {
                    var p = innerDictionary[Core.PdfNames.P] as Core.Cos.PdfCosDictionary;

                    if (p == null)
                    {
                        p = new Core.Cos.PdfCosDictionary();

                        innerDictionary[Core.PdfNames.P] = p;
                    }

                    var be = p[Core.PdfNames.BE] as Core.Cos.PdfCosDictionary;

                    if (be == null)
                    {
                        be = new Core.Cos.PdfCosDictionary();

                        p[Core.PdfNames.BE] = be;
                    }

                    be[Core.PdfNames.C] = new Core.Cos.PdfCosBoolean(value);
                }
            }
        }

        internal double Duration
        {
            // The result stays -1 if P, BE or D is missing or D's string matches neither case. One
            // matching string gives 0, and the other reads a number from T, passing -1 as the
            // second argument.
            get
            {
                double value = -1;

                var p = innerDictionary[Core.PdfNames.P] as Core.Cos.PdfCosDictionary;

                if (p != null)
                {
                    var be = p[Core.PdfNames.BE] as Core.Cos.PdfCosDictionary;

                    if (be != null)
                    {
                        var d = be[Core.PdfNames.D] as Core.Cos.PdfCosDictionary;

                        if (d != null)
                        {
                            string s = d.ReplaceContext(SelectionResolver.NavigateProcess(496), "");

                            if (s == SelectionResolver.NavigateProcess(24228))
                            {
                                var t = d[Core.PdfNames.T] as Core.Cos.PdfCosDictionary;

                                if (t != null)
                                {
                                    value = t.UpdateAssistant(SelectionResolver.NavigateProcess(26683), -1);
                                }
                            }
                            else if (s == SelectionResolver.NavigateProcess(463))
                            {
                                value = 0;
                            }
                        }
                    }
                }

                return value;
            }

            set
            {
                // Only -1 and values of zero or more pass, so -2 or -0.5 throws
                // ArgumentOutOfRangeException.
                if (value < 0 && value != -1)
                {
                    throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(27079), SelectionResolver.NavigateProcess(27096));
                }

                // Equal values write nothing. For example, assigning -1 when no D exists reads
                // back -1, and P and BE are not created.
                if (value != Duration)
                {
                    var p  = innerDictionary[Core.PdfNames.P] as Core.Cos.PdfCosDictionary;

                    if (p == null)
                    {
                        p = new Core.Cos.PdfCosDictionary();

                        innerDictionary[Core.PdfNames.P] = p;
                    }

                    var be = p[Core.PdfNames.BE] as Core.Cos.PdfCosDictionary;

                    if (be == null)
                    {
                        be = new Core.Cos.PdfCosDictionary();

                        p[Core.PdfNames.BE] = be;
                    }

                    var d = be[Core.PdfNames.D] as Core.Cos.PdfCosDictionary;

                    // D is created only for a real duration. Assigning -1 to an existing D drops
                    // the local reference and calls RegisterLine on BE, so nothing below is
                    // written.
                    if (d == null)
                    {
                        if (value != -1)
                        {
                            d = new Core.Cos.PdfCosDictionary();

                            be[Core.PdfNames.D] = d;
                        }
                    }
                    else
                    {
                        if (value == -1)
                        {
                            d = null;

                            be.RegisterLine(SelectionResolver.NavigateProcess(24223));
                        }
                    }

                    if (d !=  null)
                    {
                        // Zero sets D's S to F and clears T.
                        if (value == 0)
                        {
                            d[Core.PdfNames.S] = Core.PdfNames.F;

                            d[Core.PdfNames.T] = null;
                        }
                        else
                        {
                            // For a positive value, S becomes T, a T dictionary with its own S
                            // entry is created if missing, and the number goes under V. Duration =
                            // 5 on a new rendition creates P, BE and D, then sets D.S = T, T.S = S
                            // and T.V = 5.
                            d[Core.PdfNames.S] = Core.PdfNames.T;

                            var t = d[Core.PdfNames.T] as Core.Cos.PdfCosDictionary;

                            if (t == null)
                            {
                                t = new Core.Cos.PdfCosDictionary();

                                t[Core.PdfNames.S] = Core.PdfNames.S;

                                d[Core.PdfNames.T] = t;
                            }

                            t[Core.PdfNames.V] = new Core.Cos.PdfCosNumber(value);
                        }
                    }
                }
            }
        }
    }
}

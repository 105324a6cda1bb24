/*
 * Wraps a PDF dictionary container and exposes its entries as typed properties. Most getters read
 * the dictionary on every get and setters write straight back to it, so the container returned by
 * Dictionary holds nearly all the state; the one exception is the cached ActivationStyle object.
 * The parameterless constructor builds a new dictionary with Type set to Rendition and S set to
 * MR, while the other constructor adopts an existing one without adding entries. IPSet and
 * StartTime both walk the nested P and BE dictionaries. They create those dictionaries only when a
 * setter actually changes the value.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents multimedia rendition dictionary.
    /// </summary>
    internal class DiskInvoker
    {
        #region Fields

        /// <summary>
        /// Backing dictionary; every property except ActivationStyle reads it live, so edits made
        /// through Dictionary show up in later gets.
        /// </summary>
        private PdfCosDictionaryContainer _document;
        /// <summary>
        /// Cached activation object whose Dictionary is stored under C; only the ActivationStyle
        /// setter assigns it, so after the dictionary constructor it stays null even if C already
        /// holds an entry.
        /// </summary>
        private ActivatorScope _begin;

        #endregion

        #region Constructors

        /// <summary>
        /// Chains to the dictionary constructor first, so _document exists before the Type, S and C
        /// entries are written.
        /// </summary>
        internal DiskInvoker()
            : this(new PdfCosDictionaryContainer())
        {
            _document[PdfNames.Type] = PdfNames.Rendition;
            _document[PdfNames.S] = PdfNames.MR;

            this.ActivationStyle = new ActivatorScope();
            this.IPSet = false;
        }

        /// <summary>
        /// Adopts the given container as is, adding no entries and leaving ActivationStyle null.
        /// </summary>
        internal DiskInvoker(PdfCosDictionaryContainer dictionary)
        {
            _document = dictionary;
        }

        #endregion

        #region Properties (protected internal)

        internal PdfCosDictionaryContainer Dictionary
        {
            get { return _document; }
        }

        internal string MediaClipName
        {
            // Reads the string under the key from PluginQueue.DeployAspect(15867), yielding an
            // empty string when it is absent.
            get { return _document.EditAspect(PluginQueue.DeployAspect(15867), String.Empty); }
            set
            {
                // A non-null name is wrapped as a PdfCosString under N; null is assigned to that
                // entry as null.
                if (value != null)
                {
                    _document[PdfNames.N] = new PdfCosString(value);
                }
                else
                {
                    _document[PdfNames.N] = null;
                }
            }
        }

        internal ActivatorScope ActivationStyle
        {
            get { return _begin; }
            set
            {
                _begin = value;

                // Storing the wrapper's Dictionary under C keeps the entry and the field set
                // together.
                if (_begin != null)
                {
                    _document[PdfNames.C] = _begin.Dictionary;
                }
                else
                {
                    _document[PdfNames.C] = null;
                }
            }
        }

        internal bool IPSet
        {
            get
            {
                // Walks P and then BE; if either is missing or not a dictionary the result stays
                // false, otherwise the boolean under the key from DeployAspect(13341) is read with
                // false as default.
                bool result = false;
                PdfCosDictionary player = _document[PdfNames.P] as PdfCosDictionary;
                if (player != null)
                {
                    PdfCosDictionary showWarning = player[PdfNames.BE] as PdfCosDictionary;
                    if (showWarning != null)
                    {
                        result = showWarning.UnregisterConfig(PluginQueue.DeployAspect(13341), false);
                    }
                }

                return result;
            }
            set
            {
                // Writes only on a change, so assigning the value the getter already returns never
                // creates P or BE; missing levels are created before the PdfCosBoolean is stored
                // under C of BE.
                if (value != this.IPSet)
                {
                    PdfCosDictionary player = _document[PdfNames.P] as PdfCosDictionary;
                    if (player == null)
                    {
                        player = new PdfCosDictionary();
                        _document[PdfNames.P] = player;
                    }

                    PdfCosDictionary showWarning = player[PdfNames.BE] as PdfCosDictionary;
                    if (showWarning == null)
                    {
                        showWarning = new PdfCosDictionary();
                        player[PdfNames.BE] = showWarning;
                    }

                    showWarning[PdfNames.C] = new PdfCosBoolean(value);
                }
            }
        }

        internal double StartTime
        {
            get
            {
                // -1 means no value: it is returned when P, BE or D is missing, when D's type
                // string matches neither expected string, or when the T dictionary lacks its
                // number.
                double result = -1;
                PdfCosDictionary player = _document[PdfNames.P] as PdfCosDictionary;
                if (player != null)
                {
                    PdfCosDictionary showWarning = player[PdfNames.BE] as PdfCosDictionary;
                    if (showWarning != null)
                    {
                        PdfCosDictionary showWarning1 = showWarning[PdfNames.D] as PdfCosDictionary;
                        if (showWarning1 != null)
                        {
                            string name = showWarning1.EditAspect(PluginQueue.DeployAspect(1222), String.Empty);

                            // The string under D's key from DeployAspect(1222) picks the case: a
                            // match with DeployAspect(23575) reads the number from the nested T
                            // dictionary, and a match with DeployAspect(648) gives 0.
                            if (name == PluginQueue.DeployAspect(23575))
                            {
                                PdfCosDictionary displayMode = showWarning1[PdfNames.T] as PdfCosDictionary;
                                if (displayMode != null)
                                {
                                    result = displayMode.CopyRegistry(PluginQueue.DeployAspect(25046), -1);
                                }
                            }
                            else if (name == PluginQueue.DeployAspect(648))
                            {
                                result = 0d;
                            }
                        }
                    }
                }

                return result;
            }
            set
            {
                // -1 is the only negative value allowed, since it stands for clearing the value;
                // -0.5, for example, throws ArgumentOutOfRangeException.
                if (value < 0 && value != -1)
                {
                    throw new ArgumentOutOfRangeException(PluginQueue.DeployAspect(25205), PluginQueue.DeployAspect(25222));
                }

                // Unchanged values write nothing; since any result other than -1 needs P, BE and D
                // to exist, a -1 that gets past this check finds them already present.
                if (value != this.StartTime)
                {
                    PdfCosDictionary player = _document[PdfNames.P] as PdfCosDictionary;
                    if (player == null)
                    {
                        player = new PdfCosDictionary();
                        _document[PdfNames.P] = player;
                    }

                    PdfCosDictionary showWarning = player[PdfNames.BE] as PdfCosDictionary;
                    if (showWarning == null)
                    {
                        showWarning = new PdfCosDictionary();
                        player[PdfNames.BE] = showWarning;
                    }

                    PdfCosDictionary showWarning1 = showWarning[PdfNames.D] as PdfCosDictionary;

                    if (showWarning1 == null)
                    {
                        // A missing D is created only for a real value; for -1 there is nothing to
                        // clear.
                        if (value != -1)
                        {
                            showWarning1 = new PdfCosDictionary();
                            showWarning[PdfNames.D] = showWarning1;
                        }
                    }
                    else
                    {
                        // Clearing to -1 drops the local reference so the write block below is
                        // skipped, and calls SortStub on BE with the DeployAspect(23570) string.
                        if (value == -1)
                        {
                            showWarning1 = null;
                            showWarning.SortStub(PluginQueue.DeployAspect(23570));
                        }
                    }

                    if (showWarning1 != null)
                    {
                        // Zero stores the F name under S and sets T to null; any positive value
                        // stores T under S and its number in the T dictionary.
                        if (value == 0)
                        {
                            showWarning1[PdfNames.S] = PdfNames.F;
                            showWarning1[PdfNames.T] = null;
                        }
                        else
                        {
                            showWarning1[PdfNames.S] = PdfNames.T;

                            PdfCosDictionary displayMode = showWarning1[PdfNames.T] as PdfCosDictionary;
                            if (displayMode == null)
                            {
                                displayMode = new PdfCosDictionary();
                                displayMode[PdfNames.S] = PdfNames.S; // S entry is required for time dictionary of seconds type
                                showWarning1[PdfNames.T] = displayMode;
                            }

                            // Example: setting 2.5 on a fresh rendition creates P, BE and D, sets
                            // D's S to T and adds a T dictionary holding S = S and V = 2.5; a
                            // later 4 reuses that T dictionary and only replaces V.
                            displayMode[PdfNames.V] = new PdfCosNumber(value);
                        }
                    }
                }
            }
        }

        #endregion
    }
}

/*
 * Builds and edits a PDF rendition dictionary held in a PdfCosDictionaryContainer. Each property
 * reads or writes entries directly in that dictionary, so the dictionary itself is the state; the
 * only value kept beside it is the linked MenuItemLoader. Setting FindVector stores the loader and
 * places its ConnectPath under C. OpenAssistant and RegisterSymbol both work inside the nested P
 * then BE dictionaries, and create each level only when a value actually changes.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    class ConditionHelper
    {
        PdfCosDictionaryContainer generator;

        MenuItemLoader currentManager;

        /// <summary>
        /// Chains to the other constructor first, so generator is assigned before Type and S are
        /// written. OpenAssistant=false writes nothing on a fresh dictionary, because its getter
        /// already returns false and the setter only acts on a change.
        /// </summary>
        internal ConditionHelper()
            : this(new PdfCosDictionaryContainer())
        {
            generator[PdfNames.Type] = PdfNames.Rendition;
            generator[PdfNames.S] = PdfNames.MR;

            FindVector = new MenuItemLoader();

            OpenAssistant=false;
        }

        /// <summary>
        /// Wraps an existing dictionary without adding entries. FindVector stays null here even if
        /// the dictionary already has a C entry, since only its setter links a loader.
        /// </summary>
        internal ConditionHelper(PdfCosDictionaryContainer generator)
        {
            this.generator = generator;
        }

        internal PdfCosDictionaryContainer ConnectPath
        {
            get{ return generator; }
        }

  
        internal string SortImage
        {
            get { return generator.Change("N", ""); }
            set 
            {
                if (value != null)
                {
                    generator[PdfNames.N] = new PdfCosString(value);
                }
                else
                {
                    generator[PdfNames.N] = (PdfCosObject)null;
                }
            }
        }

    
        internal MenuItemLoader FindVector
        {
            get{ return currentManager; }
            set 
            {
                // The field is updated before the dictionary, so the getter returns exactly what
                // was assigned, including null.
                currentManager = value;
                if (currentManager != null)
                {
                    // Puts the loader's ConnectPath under C at this moment; a later reassignment
                    // of that loader's ConnectPath is not reflected here.
                    generator[PdfNames.C] = currentManager.ConnectPath;
                }
                else
                {
                    generator[PdfNames.C] = (PdfCosObject)null;
                }
            }
        }

 
        internal bool OpenAssistant
        {
            get
            {
                // Stays false whenever P or BE is missing or is not a dictionary.
                bool value = false;

                PdfCosDictionary userAction = generator[PdfNames.P] as PdfCosDictionary;

                if (userAction != null)
                {
                    PdfCosDictionary paramValue = userAction[PdfNames.BE] as PdfCosDictionary;

                    if (paramValue != null)
                    {
                        value = paramValue.SaveView("C", false);
                    }
                }

                return value;
            }
            set
            {
                // Writing only on a change means setting false on a dictionary without P does not
                // create empty P and BE dictionaries.
                if (value != OpenAssistant)
                {
                    PdfCosDictionary userAction = generator[PdfNames.P] as PdfCosDictionary;

                    if (userAction == null)
                    {
                        userAction = new PdfCosDictionary();
                        generator[PdfNames.P] = userAction;
                    }

                    PdfCosDictionary paramValue = userAction[PdfNames.BE] as PdfCosDictionary;
                
                    if (paramValue == null)
                    {
                        paramValue = new PdfCosDictionary();
                        userAction[PdfNames.BE] = paramValue;
                    }

                    // Replaces only C inside BE and leaves other BE entries such as D untouched.
                    paramValue[PdfNames.C] = new PdfCosBoolean(value);
                }
            }
        }


        /// <summary>
        /// Duration in the units written to V: -1 means no D entry or one the getter does not
        /// recognise, and 0 comes from S "F". Only S "T" reads T/V, with -1 if V is
        /// missing.
        /// </summary>
        internal double RegisterSymbol
        {
            get
            {
                double value = -1;

                PdfCosDictionary userAction = generator[PdfNames.P] as PdfCosDictionary;

                if (userAction != null)
                {
                    PdfCosDictionary paramValue = userAction[PdfNames.BE] as PdfCosDictionary;

                    if (paramValue != null)
                    {
                        PdfCosDictionary originate = paramValue[PdfNames.D] as PdfCosDictionary;

                        if (originate != null)
                        {
                            string refAssists = originate.Change("S", "");

                            if (refAssists == "T")
                            {
                                PdfCosDictionary connectRow = originate[PdfNames.T] as PdfCosDictionary;

                                // A T entry that is not a dictionary also leaves the result at -1.
                                if (connectRow != null)
                                {
                                    value = connectRow.CopyAssembly("V", -1);
                                }
                            }
                            else if (refAssists == "F")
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
                
                // Rejects negatives other than -1; for example -0.5 throws, while -1 asks for D to
                // be removed.
                if ((value < 0)&&(value!=-1))
                {
                    throw new ArgumentOutOfRangeException("value", "Value must be -1 or greater.");
                }

                // Comparing with the getter skips unchanged values. So -1 on a helper with no P
                // leaves P absent, and -1 also leaves in place a D whose S the getter does not
                // recognise, since that already reads as -1.
                if (value != RegisterSymbol)
                {
                    PdfCosDictionary userAction = generator[PdfNames.P] as PdfCosDictionary;

                    if (userAction == null)
                    {
                        userAction = new PdfCosDictionary();
                        generator[PdfNames.P] = userAction;
                    }

                    PdfCosDictionary paramValue = userAction[PdfNames.BE] as PdfCosDictionary;

                    if (paramValue == null)
                    {
                        paramValue = new PdfCosDictionary();
                        userAction[PdfNames.BE] = paramValue;
                    }

                    PdfCosDictionary originate = paramValue[PdfNames.D] as PdfCosDictionary;

                    if (originate == null)
                    {
                        // A D dictionary is created only for a real duration; with -1 and no D
                        // there is nothing to remove.
                        if (value != -1)
                        {
                            originate = new PdfCosDictionary();
                            paramValue[PdfNames.D] = originate;
                        }
                    }
                    else
                    {
                        if (value == -1)
                        {
                            // Clearing originate makes the write block below skip, so a removed D
                            // is not rebuilt.
                            originate = null;
                            paramValue.ProcessMenuItem("D");
                        }
                    }

                    if (originate != null)
                    {
                        
                        // Zero is stored as S F with T cleared, which the getter reads back as 0.
                        if (value == 0)
                        {
                            originate[PdfNames.S] = PdfNames.F;
                            originate[PdfNames.T] = null;
                        }
                        else
                        {
                            // Positive values use S T with the number in T/V. An existing T is
                            // reused, so setting 5 and then 12 only replaces V.
                            originate[PdfNames.S] = PdfNames.T;
                            PdfCosDictionary connectRow = originate[PdfNames.T] as PdfCosDictionary;
                            if (connectRow == null)
                            {
                                connectRow = new PdfCosDictionary();
                                // A newly made T dictionary gets its own S entry, set to the name
                                // S.
                                connectRow[PdfNames.S] = PdfNames.S;
                                originate[PdfNames.T] = connectRow;
                            }

                            connectRow[PdfNames.V] = new PdfCosNumber(value);
                        }
                    }
                }
            }
        }
    }
}

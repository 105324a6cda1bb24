/*
 * Wraps a PDF rendition dictionary and exposes its entries as typed properties. Each setter writes
 * through to the dictionary, and the options under the P and BE sub-dictionaries are created on
 * demand, only when a value actually changes. The parameterless constructor builds a new
 * dictionary with Type set to Rendition and S set to MR. The other constructor only wraps an
 * existing dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    // internal use only, do not document
    internal class IconSerializer
    {
        /// <summary>
        /// The wrapped dictionary; every property reads and writes it directly.
        /// </summary>
        private PdfCosDictionaryContainer rootPath;
        /// <summary>
        /// Set only through DisposeDomain. The wrapping constructor leaves it null, so
        /// DisposeDomain returns null until something assigns it, even if the dictionary already
        /// has a C entry.
        /// </summary>
        private ToolbarType captionCollection;

        // internal use only, do not document
        internal IconSerializer()
            : this(new PdfCosDictionaryContainer())
        {
            this.rootPath[PdfNames.Type] = PdfNames.Rendition;
            this.rootPath[PdfNames.S] = PdfNames.MR;
            
            this.DisposeDomain = new ToolbarType();
            // With no P dictionary the getter already returns false, so this assignment writes
            // nothing; a new rendition has no P or BE until a true value is set.
            this.CheckTemplate = false;
        }
        
        
        // internal use only, do not document
        internal IconSerializer(PdfCosDictionaryContainer rootPath)
        {
            this.rootPath = rootPath;
        }

        // internal use only, do not document
        internal PdfCosDictionaryContainer FindCommand
        {
            get { return this.rootPath; }
        }
        
        internal string ProcessDrive
        {
            get
            {
                // Returns an empty string when the entry is missing.
                return this.rootPath.FormatFunction(ResourceList.FindBuilder(16393), "");
            }
            
            set
            {
                if (value != null)
                {
                    // The name is stored as a string object; a null value assigns null to N
                    // instead.
                    this.rootPath[PdfNames.N] = new PdfCosString(value);
                }
                else
                {
                    this.rootPath[PdfNames.N] = null;
                }
            }
        }
        
        internal ToolbarType DisposeDomain
        {
            get
            {
                return this.captionCollection;
            }
            
            set
            {
                // The field and the C entry are kept in step: C receives the object's FindCommand
                // value, or null when the object is cleared.
                this.captionCollection = value;
                
                if (this.captionCollection != null)
                {
                    this.rootPath[PdfNames.C] = this.captionCollection.FindCommand;
                }
                else
                {
                    this.rootPath[PdfNames.C] = null;
                }
            }
        }
        
        internal bool CheckTemplate
        {
            get
            {
                bool result = false;
                
                // A missing P or BE, or one that is not a dictionary, yields false.
                PdfCosDictionary cosParams = this.rootPath[PdfNames.P] as PdfCosDictionary;
                
                if (cosParams != null)
                {
                    PdfCosDictionary cosBE = cosParams[PdfNames.BE] as PdfCosDictionary;
                    
                    if (cosBE != null)
                    {
                       result = cosBE.OpenDatabase(ResourceList.FindBuilder(12792), false);
                    }
                }
                
                return result;
            }
            
            set
            {
                // Setting the current value is a no-op, so nothing is created just to store the
                // default false.
                if (value != this.CheckTemplate)
                {
                    PdfCosDictionary cosParams = this.rootPath[PdfNames.P] as PdfCosDictionary;
                    
                    if (cosParams == null)
                    {
                        // P and then BE are created only when they are missing, and any other
                        // entries in them are left untouched.
                        cosParams = new PdfCosDictionary();
                        this.rootPath[PdfNames.P] = cosParams;
                    }
                     
                    PdfCosDictionary cosBE = cosParams[PdfNames.BE] as PdfCosDictionary;
                    
                    if (cosBE == null)
                    {
                        cosBE = new PdfCosDictionary();
                        cosParams[PdfNames.BE] = cosBE;
                    }
                    
                    cosBE[PdfNames.C] = new PdfCosBoolean(value);
                }
            }
        }
        
        internal double CloneView
        {
            get
            {
                // -1 means no blink options are set. One mode string gives the timing value,
                // another gives 0, and anything else stays -1.
                double result = -1;
                
                PdfCosDictionary cosParams = this.rootPath[PdfNames.P] as PdfCosDictionary;
                
                if (cosParams != null)
                {
                    PdfCosDictionary cosBE = cosParams[PdfNames.BE] as PdfCosDictionary;
                    
                    if (cosBE != null)
                    {
                        PdfCosDictionary cosBlinkOptions = cosBE[PdfNames.D] as PdfCosDictionary;
                        
                        if (cosBlinkOptions != null)
                        {
                            string blinkMode = cosBlinkOptions.FormatFunction(ResourceList.FindBuilder(496), "");
                            
                            if (blinkMode == ResourceList.FindBuilder(24086))
                            {
                                PdfCosDictionary cosBlinkTiming = cosBlinkOptions[PdfNames.T] as PdfCosDictionary;
                                
                                if (cosBlinkTiming != null)
                                {
                                    // A timing dictionary without a number also yields -1.
                                    result = cosBlinkTiming.CloneStub(ResourceList.FindBuilder(26552), -1);
                                }
                            }
                            else if (blinkMode == ResourceList.FindBuilder(463))
                            {
                                result = 0;
                            }
                        }
                    }
                }
     
                return result;
            }   
            
            set
            {
                // Only -1 is allowed below zero, so -0.5 throws and -1 is accepted.
                if (value < 0)
                {
                    if (value != -1)
                    {
                        throw new ArgumentOutOfRangeException(ResourceList.FindBuilder(26948), ResourceList.FindBuilder(26965));
                    }
                }
                
                // Equal values are skipped; this also keeps -1 from creating P and BE when nothing
                // is set.
                if (value != this.CloneView)
                {
                    PdfCosDictionary cosParams = this.rootPath[PdfNames.P] as PdfCosDictionary;
                    
                    if (cosParams == null)
                    {
                        cosParams = new PdfCosDictionary();
                        this.rootPath[PdfNames.P] = cosParams;
                    }
                     
                    PdfCosDictionary cosBE = cosParams[PdfNames.BE] as PdfCosDictionary;
                    
                    if (cosBE == null)
                    {
                        cosBE = new PdfCosDictionary();
                        cosParams[PdfNames.BE] = cosBE;
                    }
                    
                    PdfCosDictionary cosBlinkOptions = cosBE[PdfNames.D] as PdfCosDictionary;
                    
                    if (cosBlinkOptions == null)
                    {
                        // A new options dictionary is created only for a real value, never for -1.
                        if (value != -1)
                        {
                            cosBlinkOptions = new PdfCosDictionary();
                            cosBE[PdfNames.D] = cosBlinkOptions;
                        }
                    }
                    else
                    {
                        if (value == -1)
                        {
                            // Setting -1 clears the local reference so the write block below is
                            // skipped, and calls CloseToolbox on BE.
                            cosBlinkOptions = null;
                            cosBE.CloseToolbox(ResourceList.FindBuilder(24081));
                        }
                    }
                    
                    if (cosBlinkOptions != null)
                    {
                        if (value == 0)
                        {
                            // 0 switches the mode to F and drops any timing dictionary.
                            cosBlinkOptions[PdfNames.S] = PdfNames.F;
                            cosBlinkOptions[PdfNames.T] = null;
                        }
                        else
                        {
                            // Any positive value uses mode T. For example, setting 2.5 on a fresh
                            // rendition gives D with S set to T and T set to a dictionary whose S
                            // is S and whose V is 2.5.
                            cosBlinkOptions[PdfNames.S] = PdfNames.T;
                            
                            PdfCosDictionary cosBlinkTiming = cosBlinkOptions[PdfNames.T] as PdfCosDictionary;
                            
                            if (cosBlinkTiming == null)
                            {
                                // A timing dictionary is created once and then reused, so only V
                                // changes on later sets.
                                cosBlinkTiming = new PdfCosDictionary();
                                cosBlinkTiming[PdfNames.S] = PdfNames.S;
                                
                                cosBlinkOptions[PdfNames.T] = cosBlinkTiming;
                            }
                            
                            cosBlinkTiming[PdfNames.V] = new PdfCosNumber(value);
                        }
                    }
                }
            }
        }
    }
}

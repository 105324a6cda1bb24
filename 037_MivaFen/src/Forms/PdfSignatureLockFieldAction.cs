/*
 * Wraps the lock dictionary of a signature field and reads and writes its entries in place. Anyone
 * holding CosDictionary therefore sees every change. The public constructor creates a new
 * container and fills in the Type, an Action of All, and P set to 1. The internal constructor
 * adopts a loaded dictionary as it is. SignatureLockType maps the Action name to the enum, and
 * Fields converts the Fields array to and from a string array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
    public class PdfSignatureLockFieldAction
    {
        private PdfCosDictionary dictionary;

        #region Constructors
        // ------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the PdfSignatureLockFieldAction class.
        /// </summary>
        public PdfSignatureLockFieldAction()
            : this(new PdfCosDictionaryContainer())
        {
            // These writes run after the chained constructor has stored the new container in
            // dictionary.
            this.dictionary[PdfNames.Type] = PdfNames.SigFieldLock;
            this.dictionary[PdfNames.Action] = PdfNames.All;
            this.dictionary[PdfNames.P] = new PdfCosNumber(1d);
        }

        // ------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the PdfSignatureLockFieldAction class.
        /// </summary>
        /// <param name="dictionary">The dictionary container.</param>
        internal PdfSignatureLockFieldAction(PdfCosDictionary dictionary)
        {
            // The dictionary is kept as given, so the setters below write into the dictionary the
            // caller passed in.
            this.dictionary = dictionary;
        } 
        #endregion

        /// <summary>
        /// This is the same instance that PdfSignatureField's LockFieldAction setter stores under
        /// its Lock key.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return this.dictionary;
            }
        }

        // ------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the signature lock type action.
        /// </summary>
        public PdfSignatureLockType SignatureLockType
        {
            get
            {
                // All is the starting value, so an action name that matches no branch below also
                // yields All.
                PdfSignatureLockType lockType = PdfSignatureLockType.All;
                // The second argument is the same value the first branch tests. When the call
                // returns it, the result is All.
                string actionName = this.dictionary.DetachIcon(MemoryInfo.BatchBuildMethod(138380), MemoryInfo.BatchBuildMethod(138395));

                if (actionName == MemoryInfo.BatchBuildMethod(138395))
                {
                    lockType = PdfSignatureLockType.All;
                }
                else if (actionName == MemoryInfo.BatchBuildMethod(138404))
                {
                    lockType = PdfSignatureLockType.Exclude;
                }
                else if (actionName == MemoryInfo.BatchBuildMethod(138421))
                {
                    lockType = PdfSignatureLockType.Include;
                }

                return lockType;
            }

            set
            {
                // The written name is a prefix plus the enum member's ToString text, so renaming
                // an enum member changes what gets written.
                this.dictionary[PdfNames.Action] = new PdfCosName(MemoryInfo.BatchBuildMethod(202) + value.ToString());
            }
        }

        // ------------------------------------------------------------------
        /// <summary>
        /// Gets an array of fields names.
        /// </summary>
        public string[] Fields
        {
            get
            {
                // Returns an empty array, never null, when there is no Fields array or the entry
                // is not an array.
                List<string> fields = new List<string>();
                PdfCosArray obj = this.dictionary[PdfNames.Fields] as PdfCosArray;

                if (obj != null)
                {
                    for (int i = 0; i < obj.Length; i++)
                    {
                        fields.Add(obj.GetElementAsString(i));
                    }
                }

                return fields.ToArray();
            }

            set
            {
                // A null argument writes null under Fields. An empty array writes an empty array
                // instead.
                if (value == null)
                {
                    this.dictionary[PdfNames.Fields] = null;
                    return;
                }

                PdfCosArray arr = new PdfCosArray();

                for (int i = 0; i < value.Length; i++)
                {
                    // Each name is stored as a string object, and the input order is kept.
                    arr.Add(new PdfCosString(value[i]));
                }

                this.dictionary[PdfNames.Fields] = arr;
            }
        }
    }
}

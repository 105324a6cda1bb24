/*
 * Wraps a signature field lock dictionary, exposing its action and field-name list as properties
 * that read and write that dictionary directly with no cached copy. The parameterless constructor
 * builds a new dictionary with Type, Action and P defaults. The internal constructor wraps a
 * dictionary taken from a field's Lock entry. PdfSignatureField stores CosDictionary into the
 * field's Lock entry when this object is assigned to it.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;
using System.Collections.Generic;

namespace MivaFen.Forms
{
    public class PdfSignatureLockFieldAction
    {
        private PdfCosDictionary _fieldLockDictionary;
        /// <summary>
        /// Chains to the internal constructor with a new container, so _fieldLockDictionary already
        /// exists when the body adds the default Type, Action All and P 1 entries.
        /// </summary>
        public PdfSignatureLockFieldAction() : this(new PdfCosDictionaryContainer())
        {
            _fieldLockDictionary[PdfNames.Type] = PdfNames.SigFieldLock;
            _fieldLockDictionary[PdfNames.Action] = PdfNames.All;
            _fieldLockDictionary[PdfNames.P] = new PdfCosNumber(1);
        }

        internal PdfSignatureLockFieldAction(PdfCosDictionary fieldLockDictionary)
        {
            _fieldLockDictionary = fieldLockDictionary;
        }

        public PdfCosDictionary CosDictionary
        {
            get { return _fieldLockDictionary; }
        }

        public PdfSignatureLockType SignatureLockType
        {
            get
            {
                // Starts as All, so a missing action or any unrecognised value is reported as All.
                PdfSignatureLockType signatureLockType = PdfSignatureLockType.All;
                string value = _fieldLockDictionary.GetValueAsString(StringTable.GetString(138046), StringTable.GetString(138061));
                if (value == StringTable.GetString(138061))
                {
                    signatureLockType = PdfSignatureLockType.All;
                }
                else if (value == StringTable.GetString(138070))
                {
                    signatureLockType = PdfSignatureLockType.Exclude;
                }
                else if (value == StringTable.GetString(138087))
                {
                    signatureLockType = PdfSignatureLockType.Include;
                }
                return signatureLockType;
            }
            set
            {
                // Builds the action name by prefixing a table string to the enum member's name, so
                // Exclude is written as that prefix followed by "Exclude".
                _fieldLockDictionary[PdfNames.Action] = new PdfCosName(StringTable.GetString(131) + value.ToString());
            }
        }

        public string[] Fields
        {
            get
            {
                // Returns an empty array, never null, when Fields is missing or is not an array;
                // each element is read back as a string.
                List<string> fields = new List<string>();
                PdfCosArray fieldsAsCosArray = _fieldLockDictionary[PdfNames.Fields] as PdfCosArray;
                if (fieldsAsCosArray != null)
                {
                    for (int i = 0; i < fieldsAsCosArray.Length; i++)
                    {
                        fields.Add(fieldsAsCosArray.GetElementAsString(i));
                    }
                }
                return fields.ToArray();
            }
            set
            {
                // A null value sets the Fields entry to null. An empty array instead writes an
                // empty PDF array.
                if (value == null)
                {
                    _fieldLockDictionary[PdfNames.Fields] = null;
                    return;
                }
                PdfCosArray fields = new PdfCosArray();
                for (int i = 0; i < value.Length; i++)
                {
                    fields.Add(new PdfCosString(value[i]));
                }
                _fieldLockDictionary[PdfNames.Fields] = fields;
            }
        }
    }
}

/*
 * Wraps one PdfCosStream and exposes as properties its payload, its Subtype name, and the ModDate
 * and CreationDate entries of its Params dictionary. All properties read and write the single
 * stream held in _stream. The date setters create Params when it is missing, and the getters fall
 * back to DateTime.MinValue or an empty string when entries are absent. Setting the data also
 * stamps the modification date.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.iOS
{
    internal class AspectLoader
    {
        #region Methods

        public DateTime TestIcon
        {
            get
            {
                
                
                // Stays DateTime.MinValue when Params, or its ModDate entry, is missing or empty.
                DateTime result = DateTime.MinValue;

                PdfCosDictionary paramsDictionary = _stream[PdfNames.Params] as PdfCosDictionary;

                if (paramsDictionary != null)
                {
                    string modDateString = paramsDictionary.RegisterActivator("ModDate", "");
                    if (modDateString != "")
                    {
                        result = LineAttribute.FindXmlFile(modDateString);
                    }
                }
                
                return result;
                
                
                
                
            }

            set
            {
                

                PdfCosDictionary paramsDictionary = _stream[PdfNames.Params] as PdfCosDictionary;

                // Params is created on first write, so the date can be stored on a stream that had
                // none.
                if (paramsDictionary == null)
                {
                    paramsDictionary = new PdfCosDictionary();
                    _stream[PdfNames.Params] = paramsDictionary;
                }

                paramsDictionary[PdfNames.ModDate] = new PdfCosString(LineAttribute.ShowActivity(value));
                
                
                
                
                
            }
        }

        internal byte[] CheckVector
        {
            get
            {
                


                // Reads DecodedStream as a PdfBlockStream and returns its content as a byte array.
                return (_stream.DecodedStream as PdfBlockStream).ToArray();
                
            }

            set
            {
                
                
                

                // Null is rejected before anything on the stream is changed.
                if (value == null)
                {
                    throw new ArgumentNullException("value", "The data cannot be null.");
                }

                // The raw bytes go through Filter.RemoveDirectory, and the Filter entry is set to
                // FlateDecode. DL and the Params Size entry both record value.Length, the length
                // of the bytes passed in, e.g. 1000 for a 1000-byte array whatever size is stored.
                _stream.InternalStream = Filter.RemoveDirectory(new System.IO.MemoryStream(value));
                _stream[PdfNames.Filter] = PdfNames.FlateDecode;
                _stream[PdfNames.DL] = new PdfCosNumber(value.Length);

                PdfCosDictionary paramsDictionary = _stream[PdfNames.Params] as PdfCosDictionary;

                if (paramsDictionary == null)
                {
                    paramsDictionary = new PdfCosDictionary();
                    _stream[PdfNames.Params] = paramsDictionary;
                }

                paramsDictionary[PdfNames.Size] = new PdfCosNumber(value.Length);
                // Every data assignment also sets ModDate to the current local time through the
                // TestIcon setter.
                TestIcon= DateTime.Now;
                
            }
        }

        internal PdfCosStream TestLine
        {
            get
            {
                
                
                
                return _stream;
                
                
            }
        }

        /// <summary>
        /// Reads the Subtype entry with its leading slash removed, matching the entry the setter
        /// writes.
        /// </summary>
        internal string CopyPackage
        {
            get
            {
                
                string result = _stream.RegisterActivator("Subtype", "");

                // When Subtype is absent, the empty default skips the Substring call, so an empty
                // string comes back instead of an exception.
                if (result.Length > 0)
                {
                    result = MethodInfo.OpenPlugin(result.Substring(1));
                }
                
                return result;
                
                
                
                
            }

            set
            {
                
                
                

                string escapedString = MethodInfo.TestIcon(value);
                // The converted value is stored as a name with a leading slash, the same slash the
                // getter strips.
                _stream[PdfNames.Subtype] = new PdfCosName("/" + escapedString);
                
                
                
                
            }
        }

        internal DateTime DisconnectWindow
        {
            get
            {
                
                
                // Stays DateTime.MinValue when Params, or its CreationDate entry, is missing or
                // empty.
                DateTime result = DateTime.MinValue;

                PdfCosDictionary paramsDictionary = _stream[PdfNames.Params] as PdfCosDictionary;

                if (paramsDictionary != null)
                {
                    string createDateString = paramsDictionary.RegisterActivator("CreationDate", "");
                    if(createDateString != "")
                    {
                        result = LineAttribute.FindXmlFile(createDateString);
                    }
                }

                return result;
                
                
                
                
            }

            set
            {
                
                
                PdfCosDictionary paramsDictionary = _stream[PdfNames.Params] as PdfCosDictionary;

                if (paramsDictionary == null)
                {
                    paramsDictionary = new PdfCosDictionary();
                    _stream[PdfNames.Params] = paramsDictionary;
                }

                paramsDictionary[PdfNames.CreationDate] = new PdfCosString(LineAttribute.ShowActivity(value));
                
                
                
                
            }
        }
        #endregion

        #region Fields

        PdfCosStream _stream;
        #endregion

        #region Constructors

        internal AspectLoader()
        {
            
            _stream = new PdfCosStream();
            
            
            
        }

        /// <summary>
        /// Property reads and writes act on the stream passed in here.
        /// </summary>
        internal AspectLoader(PdfCosStream activeValue)
        {            
            
            _stream = activeValue;            
            
            
        }

        
        #endregion
    }
}

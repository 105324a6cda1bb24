/*
 * Wraps a URI action whose /URI entry holds the target as a PDF string. Constructors set /S to URI
 * and may assign the address. The getter prefers the string's raw bytes, read as UTF-8, and
 * otherwise uses its text value.
 */
using System;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    public class PdfUriAction : PdfAction
        {
        #region Constructors

        public PdfUriAction()
            : base()
            {
            CosAction[PdfNames.S] = PdfNames.URI;
            }

        public PdfUriAction(string uri)
            : this()
            {
            // Assigns through the setter, so a null uri throws ArgumentNullException.
            URI = uri;
            }


        internal PdfUriAction(PdfCosDictionary cosAction)
            : base(cosAction)
            {
            }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets URI of PdfUriAction.
        /// </summary>
        public string URI
            {
            get
                {
                string uri = "";
                PdfCosString u = (CosAction[PdfNames.URI] as PdfCosString);
                if (u != null)
                    {
                    // When raw bytes are present they are decoded as UTF-8 rather than taken from
                    // Value.
                    if (u.BinaryValue != null)
                        {
                        uri = System.Text.Encoding.UTF8.GetString(u.BinaryValue, 0, u.BinaryValue.Length);
                        }
                    else
                        {
                        uri = u.Value;
                        }
                    }
                // Returns an empty string when /URI is missing or is not a string.
                return uri;
                }
            set
                {
                if (value == null)
                    {
                    // Null is rejected, but an empty string is stored.
                    throw new ArgumentNullException("URI");
                    }

                CosAction[PdfNames.URI] = new PdfCosString(value);
                }
            }
        #endregion
        }
    }

/*
 * Reads FDF data from a stream into three results: leaf form fields flattened into XFAVersion
 * entries in Scripts, Annots dictionaries turned into PdfAnnotation objects in InDesigns, and one
 * string value of the FDF dictionary kept in Config. Open stores the file name in ConfigVersion
 * before Load, and Load disposes the stream only when that value is not empty. So a stream given
 * to Open(Stream) stays open, while the FileStream from Open(string) is disposed once Load
 * completes. Load runs the NetworkLoader through four calls before it reads the FDF entry from
 * AddMemory.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    internal class XDP
    {
        /// <summary>
        /// Both lists start empty, so input without FDF, Fields or Annots still yields empty
        /// collections rather than null; Config stays null in that case.
        /// </summary>
        protected XDP()
        {
            m_configVersion = "";
            m_scripts = new SelectionQueue();
            m_inDesigns = new List<Annotations.PdfAnnotation>();
        }

        #region Properties.

        internal string ConfigVersion
        {
            get
            {
                return m_configVersion;
            }
            set
            {
                m_configVersion = value;
            }
        }

        internal SelectionQueue Scripts
        {
            get
            {
                return m_scripts;
            }
        }

        internal List<Annotations.PdfAnnotation> InDesigns
        {
            get
            {
                return m_inDesigns;
            }
        }

        internal string Config
        {
            get
            {
                return m_config;
            }
        }

        #endregion

        #region Static members.

        public static XDP Open(string fileName)
        {
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            return Open(fileName, fs);
        }

        internal static XDP Open(Stream fs)
        { 
            return Open("", fs);
        }

        internal static XDP Open(string fileName, Stream stream)
        {
            XDP XMLFile = new XDP();
            XMLFile.ConfigVersion = fileName;

            try
            {
                XMLFile.Load(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (fileName != null)
                {
                    XMLFile.Save();
                }
            }

            return XMLFile;
        }

        #endregion

        internal void Save()
        {
        }

        private void Load(Stream stream)
        {
            // The stream's current position, not zero, is handed to BuildAddin.
            long stamp = stream.Position;

            NetworkLoader P = new NetworkLoader(stream);
            P.BuildAddin(stamp);
            P.SavePane();
            P.CloneActivity();
            P.HideRegistry();

            // A missing or non-dictionary FDF entry skips all three results.
            PdfCosDictionary fdf = P.AddMemory[PdfNames.FDF] as PdfCosDictionary;

            if (fdf != null)
            {
                PdfCosArray fields = fdf[PdfNames.Fields] as PdfCosArray;

                if (fields != null)
                {
                    this.LoadXFAFields(fields, "", m_scripts);
                }

                PdfCosArray annots = fdf[PdfNames.Annots] as PdfCosArray;

                if (annots != null)
                {
                    for (int i = 0; i < annots.Length; ++i)
                    {
                        PdfCosDictionary annot = annots[i] as PdfCosDictionary;

                        // Entries of Annots that are not dictionaries are skipped.
                        if (annot != null)
                        {
                            Annotations.PdfAnnotation pdfAnnot = Annotations.PdfAnnotation.RegisterDialog(annot);

                            m_inDesigns.Add(pdfAnnot);
                        }
                    }
                }

                m_config = fdf.SaveTeltanex(TreeNodeService.ClearVector(463), "");
            }

            if (this.m_configVersion != "")
            {
                stream.Dispose();
            }
        }

        /// <summary>
        /// Walks the fields depth first, building each full name by joining the parent name and the
        /// field's own name with a separator; a field "b" inside "a" gives "a", separator, "b". A
        /// field with a non-empty Kids array only recurses. Every other field becomes one
        /// XFAVersion, appended to xfaScripts in document order.
        /// </summary>
        internal void LoadXFAFields(PdfCosArray fields, string parentName, SelectionQueue xfaScripts)
        {
            for (int i = 0; i < fields.Length; ++i)
            {
                PdfCosDictionary field = fields[i] as PdfCosDictionary;
                string name = field.SaveTeltanex(TreeNodeService.ClearVector(24228), "");

                if (parentName != "")
                {
                    name = parentName + TreeNodeService.ClearVector(24617) + name;
                }

                PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
                
                if (kids != null && kids.Length > 0)
                {
                    this.LoadXFAFields(kids, name, xfaScripts);
                }
                else
                {
                    XFAVersion s = new XFAVersion();
                    s.Format = name;

                    // An array V keeps each element's text in XMLValues; any other V is read as a
                    // single string into XMLValue, with empty as the fallback.
                    PdfCosArray u = field[PdfNames.V] as PdfCosArray;

                    if (u != null)
                    {
                        s.XMLValues = new string[u.Length];

                        for (int h = 0; h < u.Length; ++h)
                        {
                            s.XMLValues[h] = u[h].ToString();
                        }
                    }
                    else
                    {
                        s.XMLValue = field.GetKeyValueAsString(PdfNames.V, "");
                    }

                    // long.MaxValue is the fallback for absent flags, and it is also the value
                    // XFAVersion's flag fields start with, so an absent flag and an unset one look
                    // the same.
                    s.Ff = field.EnableAssembly(PdfNames.Ff, long.MaxValue);
                    s.SetFf = field.EnableAssembly(PdfNames.SetFf, long.MaxValue);
                    s.ClrFf = field.EnableAssembly(PdfNames.ClrFf, long.MaxValue);
                    s.F = field.EnableAssembly(PdfNames.F, long.MaxValue);
                    s.SetF = field.EnableAssembly(PdfNames.SetF, long.MaxValue);
                    s.ClrF = field.EnableAssembly(PdfNames.ClrF, long.MaxValue);

                    xfaScripts.Add(s);
                }
            }
        }

        private string m_configVersion;
        private string m_config;

        private SelectionQueue m_scripts = null;
        private List<Annotations.PdfAnnotation> m_inDesigns = null;
    }
}

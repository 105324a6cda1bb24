/*
 * Wraps a PDF file specification dictionary, reading and writing the file name, description and
 * embedded-file entries on it directly. The file name is read from /UF first and from /F only when
 * that yields null; the setter writes both. An /EF dictionary found on construction is wrapped in
 * an OutlineProvider. Assigning EmbeddedData writes that provider's EnableClient value to /EF, or
 * clears /EF when null.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Represents a PDF file specification.
    /// </summary>
    internal class FileSpecification
    {
        #region Members
        
        PdfCosDictionary m_FileSpecDictionary;
		OutlineProvider m_EmbeddedData;

        #endregion Members
		
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileSpecification"/>.
        /// </summary>
        internal FileSpecification()
            : this(new PdfCosDictionaryContainer())
        {
            // /Type /Filespec is added only for newly built dictionaries; wrapped ones are left as
            // they are.
            m_FileSpecDictionary[PdfNames.Type] = PdfNames.Filespec;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileSpecification"/>.
        /// </summary>
        internal FileSpecification(PdfCosDictionary cosDictionary)
        {
            m_FileSpecDictionary = cosDictionary;

            // /EF must be a dictionary; anything else leaves EmbeddedData null.
            PdfCosDictionary cosEmbeddedFileDictionary = m_FileSpecDictionary[PdfNames.EF] as PdfCosDictionary;

            if (cosEmbeddedFileDictionary != null)
            {
				m_EmbeddedData = new OutlineProvider(cosEmbeddedFileDictionary);
            }
        }

        #endregion Constructors

        #region Properties
		
		internal PdfCosDictionary CosDictionary
        {
            get { return m_FileSpecDictionary; }
        }

        /// <summary>
		/// Gets or sets the file name.
		/// </summary>
        internal string FileName
        {
            get
            {
				string result = m_FileSpecDictionary.JoinForm("/UF", null);

				if(result == null)
				{
					result = m_FileSpecDictionary.JoinForm("/F", "");
				}

				return result;
			}
			set
			{
				// An empty name is rejected as well as null.
				if(String.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException("FileName");
				}

				// The same value goes into /F and /UF, so the getter returns it whichever key it
				// reads.
				m_FileSpecDictionary[PdfNames.F] = new PdfCosString(value);
                m_FileSpecDictionary[PdfNames.UF] = new PdfCosString(value);
            }
		}

        /// <summary>
		/// Gets or sets the description.
		/// </summary>
        internal string Description
        {
            get
            {
                return m_FileSpecDictionary.JoinForm("/Desc", "");
            }
            set
            {
                // A null description is written through to /Desc as null instead of being wrapped
                // in a string.
                if(value != null)
                {
                    m_FileSpecDictionary[PdfNames.Desc] = new PdfCosString(value);
                }
                else
                {
                    m_FileSpecDictionary[PdfNames.Desc] = null;
                }
            }
        }

		/// <summary>
		/// Gets or sets the pdf embedded data.
		/// </summary>
		internal OutlineProvider EmbeddedData
		{
			get { return m_EmbeddedData; }
            set 
			{
				// The field is set before /EF is updated, so the getter and the dictionary both
				// reflect the new provider.
				m_EmbeddedData = value;

				if(m_EmbeddedData != null)
				{
					m_FileSpecDictionary[PdfNames.EF] = m_EmbeddedData.EnableClient;
				}
				else
				{
					m_FileSpecDictionary[PdfNames.EF] = null;
				}
			}
		}
        
        #endregion Properties
    }
}

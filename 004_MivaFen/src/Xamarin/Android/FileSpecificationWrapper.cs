/*
 * Gives typed access to a PDF file specification dictionary: the file name, the description and
 * the EF entry, which is wrapped as StoreOptions. The EF wrapper is built once in the constructor
 * and then kept in step only by the FileStream setter.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Wraps PDF file specification dictionary.
	/// </summary>
	internal class FileSpecificationWrapper
	{
		#region Constructors
		
		/// <summary>
		/// The chained constructor runs first, so on a new dictionary EF is absent, FileStream
		/// starts null and only Type is set.
		/// </summary>
		internal FileSpecificationWrapper() : this(new PdfCosDictionaryContainer())
		{
			m_fileSpecification[PdfNames.Type] = PdfNames.Filespec;
		}
		
		internal FileSpecificationWrapper(PdfCosDictionary fileSpecification)
		{
			m_fileSpecification = fileSpecification;
			// When EF is missing or not a dictionary, m_efDict stays null.
			PdfCosDictionary ef = m_fileSpecification[PdfNames.EF] as PdfCosDictionary;
			if (ef != null) 
			{
				m_efDict = new StoreOptions(ef);
			}
		}
		#endregion
		#region Internal Properties

		internal PdfCosDictionary WrappedObject
		{
			get
			{
				return m_fileSpecification;
			}
		}
		
		internal string FileName
		{
			get
			{
				// The null default lets an absent entry fall through to the second key, and if
				// both are absent the result is an empty string.
				string fileName = m_fileSpecification.UncheckReference(ViewQueue.UnregisterIcon(456), null);
				
				if (fileName == null) 
				{
					fileName = m_fileSpecification.UncheckReference(ViewQueue.UnregisterIcon(463), string.Empty);
				}
				
				return fileName;
			}
		
			set
			{
				// An empty string is rejected as well as null, and both throw
				// ArgumentNullException.
				if (string.IsNullOrEmpty(value)) 
				{
					throw new ArgumentNullException(ViewQueue.UnregisterIcon(468));
				}
				
				m_fileSpecification[PdfNames.F] = new PdfCosString(value);
				// F and UF always receive the same value.
				m_fileSpecification[PdfNames.UF] = new PdfCosString(value);
			}
		}
		
		internal string Description
		{
			get
			{
				return m_fileSpecification.UncheckReference(ViewQueue.UnregisterIcon(485), string.Empty);
			}
			
			set
			{
				if (value != null) 
				{
					m_fileSpecification[PdfNames.Desc] = new PdfCosString(value);
				}
				else
				{
					m_fileSpecification[PdfNames.Desc] = null;
				}
			}
		}
		
		internal StoreOptions FileStream
		{
			get
			{
				return m_efDict;
			}
			
			set
			{
				m_efDict = value;
				if (m_efDict != null) 
				{
					// EF is set from the wrapper's ReduceTeltanex, and assigning null stores null
					// for EF instead.
					m_fileSpecification[PdfNames.EF] = m_efDict.ReduceTeltanex;
				}
				else
				{
					m_fileSpecification[PdfNames.EF] = null;
				}
			}
		}
		
		private PdfCosDictionary m_fileSpecification;
		private StoreOptions m_efDict;
		
		#endregion
	}
}

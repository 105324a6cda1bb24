using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;
using System;

namespace MivaFen
{
	/// <summary>
	/// Represents Separation information dictionary entry for page thumbnail.
	/// </summary>
	public class PdfSeparationInfo
	{
		#region os版字段
		
		PdfCosDictionary m_cosDictionary;
		int[] m_pages;
		PdfColorSpace m_colorSpace;
		
		#endregion

		#region os版方法
		/// <summary>
		/// Initializes a new instance of <see cref="PdfSeparationInfo"/> class.
		/// </summary>
		public PdfSeparationInfo()
		{
			m_cosDictionary = new PdfCosDictionary();
			m_cosDictionary[ClientSettings.CloneDirectory(1245)] = new PdfCosName(ClientSettings.CloneDirectory(1407));
		}

		/// <summary>
		/// Each page entry is resolved either through an indirect reference or through an already
		/// loaded dictionary container. An entry of any other type keeps -1.
		/// </summary>
		internal PdfSeparationInfo(PdfCosDictionary thumbSeparationInfoCosDictionary, AssistantInvoker assistant)
		{
			m_cosDictionary = thumbSeparationInfoCosDictionary;

			PdfCosArray pages = m_cosDictionary[PdfNames.Pages] as PdfCosArray;
			m_pages = new int[pages.Length];
			for (int i = 0; i < m_pages.Length; i++)
			{
				long pageObjectNumber = -1;

				PdfCosIndirectReference reference = pages[i] as PdfCosIndirectReference;
				if (reference != null)
				{
					pageObjectNumber = reference.ObjectNumber;
				}
				else
				{
					PdfCosDictionaryContainer container = pages[i] as PdfCosDictionaryContainer;
					if (container != null)
					{
						pageObjectNumber = container.OriginalObjectNumber;
					}
				}

				// Only real object numbers are mapped through the assistant; -1 passes through
				// unchanged to mark an unresolved page.
				if (pageObjectNumber != -1)
				{
					pageObjectNumber = assistant.ViewDomain(pageObjectNumber);					
				}

				// The long is narrowed to int to fit the public int[] Pages.
				m_pages[i] = (int)pageObjectNumber;
			}

			// The color space is built only when the entry is an array; otherwise ColorSpace stays
			// null.
			PdfCosArray asrray = m_cosDictionary[PdfNames.ColorSpace] as PdfCosArray;
			if (asrray != null)
			{
				m_colorSpace = PdfColorSpace.CreateFromCosColorSpace(asrray);
			}
		}

		internal PdfCosDictionary DeployDatabase
		{
			get
			{
				return m_cosDictionary;
			}
			set
			{
				m_cosDictionary = value;
			}
		}

		/// <summary>
		/// Gets or sets page indexes which are separated with this separation dictionary.
		/// </summary>
		public int[] Pages
		{
			get
			{
				return m_pages;
			}
			set
			{
				// Null is rejected, so Pages is never set to null here; an empty array is allowed.
				if (value == null)
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(1191), ClientSettings.CloneDirectory(1202));
				}

				m_pages = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of a device colorant or process component to which this thumbnail image belongs.
		/// </summary>
		public string DeviceColorant
		{
			get
			{
				string colorant = m_cosDictionary.ViewCommand(ClientSettings.CloneDirectory(1245), "");
				if (colorant.Length > 0)
				{
					// A value read with a leading slash is treated as a name: the slash is removed
					// and the rest is passed through ComponentTable.DisconnectFile. Any other
					// value is returned as stored.
					if (colorant[0] == '/')
					{
						colorant = colorant.Substring(1);
						colorant = ComponentTable.DisconnectFile(colorant);
					}
				}
				
				return colorant;
			}		
			set
			{
				// Both null and empty input raise ArgumentNullException.
				if (String.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(1276), ClientSettings.CloneDirectory(1305));
				}

				// Whether the value starts with the given prefix decides if it is stored as a name
				// object or as a string object.
				if (value.StartsWith(ClientSettings.CloneDirectory(131)))
				{
					m_cosDictionary[ClientSettings.CloneDirectory(1245)] = new PdfCosName(value);
				}
				else
				{
					m_cosDictionary[ClientSettings.CloneDirectory(1245)] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets color space. If null then nothing is paint for the selected device colorant or process 
		/// component (MivaFen.PdfSeparationInfo.DeviceColorant property). Color space can be of any type, including Separation. 
		/// </summary>
		public PdfColorSpace ColorSpace
		{
			get
			{
				return m_colorSpace;
			}
			set
			{
				m_colorSpace = value;
				// Setting null removes the entry from the dictionary instead of storing a null
				// value.
				if (m_colorSpace == null)
				{
					m_cosDictionary.FindDeployment(ClientSettings.CloneDirectory(1384));
				}
				else
				{
					m_cosDictionary[PdfNames.ColorSpace] = value.CosObject;
				}
			}
		}
		#endregion
    }
}

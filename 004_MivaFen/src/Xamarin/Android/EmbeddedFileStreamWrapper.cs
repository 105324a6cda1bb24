/*
 * Gives typed access to a PDF embedded file stream held in one PdfCosStream: its content bytes,
 * its subtype and the creation and modification dates kept in its Params dictionary. Setting Bytes
 * replaces the stream data, sets the filter to FlateDecode, records the input length and stamps
 * the modification date, which keeps those entries in step with the data. The Bytes setter and
 * both date setters create Params when it is missing, so any of them may be called first.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Wraps PDF embedded file stream.
	/// </summary>
	internal class EmbeddedFileStreamWrapper
	{
		#region Constructors
		
		/// <summary>
		/// Starts with an empty stream, and no entries are set until a property is assigned.
		/// </summary>
		internal EmbeddedFileStreamWrapper()
		{
			m_commandQueue = new PdfCosStream();
		}
		
		/// <summary>
		/// Keeps the caller's stream reference, so every change made through this wrapper lands on
		/// that object.
		/// </summary>
		internal EmbeddedFileStreamWrapper(PdfCosStream commandQueue)
		{
			m_commandQueue = commandQueue;
		}
		#endregion
	
		#region Internal Properties	
		
		internal PdfCosStream WrappedObject
		{
			get
			{
				return m_commandQueue;
			}
		}
		
		internal byte[] Bytes
		{
			get
			{
				// Gets the content by reading DecodedStream as a PdfBlockStream and copying it out
				// with ToArray.
				PdfBlockStream stream = m_commandQueue.DecodedStream as PdfBlockStream;
				byte[] data = stream.ToArray();
				return data;
			}
			
			set
			{
				// Null is rejected before any entry is touched, so a failed set leaves the stream
				// as it was.
				if(value == null)
				{
					throw new ArgumentNullException(ViewQueue.UnregisterIcon(373), ViewQueue.UnregisterIcon(390));
				}
				
				MemoryStream stream = new MemoryStream(value);
				m_commandQueue.InternalStream = Filter.ReplaceWindow(stream);
				m_commandQueue[PdfNames.Filter] = PdfNames.FlateDecode;
				// Lengths come from the input before filtering: 10 input bytes give DL 10 and Size
				// 10, whatever the filtered stream's length.
				m_commandQueue[PdfNames.DL] = new PdfCosNumber(value.Length);
				PdfCosDictionary parms = m_commandQueue[PdfNames.Params] as PdfCosDictionary;
				if(parms == null)
				{
					parms = new PdfCosDictionary();
					m_commandQueue[PdfNames.Params] = parms;
				}
				parms[PdfNames.Size] = new PdfCosNumber(value.Length);
				// Each successful set also overwrites ModDate with the local current time.
				ModificationDate = DateTime.Now;
			}
		}
		
		internal string Subtype
		{
			get
			{
				string type = m_commandQueue.UncheckReference(ViewQueue.UnregisterIcon(439), string.Empty);
				
				// An empty result means the entry was absent and is returned as is.
				if(type.Length > 0) 
				{
					// Substring(1) drops the first character, and ToolboxStream converts the rest.
					type = ToolboxStream.DisconnectBookmark(type.Substring(1)); //Remove '/'
				}
				
				return type;
			}
			
			set
			{
				string type = ToolboxStream.SelectDevice(value);
				// Mirrors the getter: converts the value, then prepends the prefix string before
				// storing it as a name.
				m_commandQueue[PdfNames.Subtype] = new PdfCosName(ViewQueue.UnregisterIcon(131) + type);
			}
		}
		
		internal DateTime CreationDate
		{
			get
			{
				// A missing Params dictionary or an empty entry yields DateTime.MinValue instead
				// of throwing.
				DateTime creationDate = DateTime.MinValue;
				PdfCosDictionary parms = m_commandQueue[PdfNames.Params] as PdfCosDictionary;
				if(parms != null)
				{
					string val = parms.UncheckReference(ViewQueue.UnregisterIcon(250), string.Empty);
					if(val != string.Empty)
					{
						creationDate = StoreManager.UpdatePlugin(val);
					}
				}
				return creationDate;
			}
			
			set
			{
				PdfCosDictionary parms = m_commandQueue[PdfNames.Params] as PdfCosDictionary;
				if(parms == null)
				{
					parms = new PdfCosDictionary();
					m_commandQueue[PdfNames.Params] = parms;
				}
				// Stored as a PDF string produced by StoreManager.LoadSelection, which the getter
				// reads back through StoreManager.UpdatePlugin.
				parms[PdfNames.CreationDate] = new PdfCosString(StoreManager.LoadSelection(value));
			}
		}
		
		public DateTime ModificationDate
		{
			get
			{
				DateTime modificationDate = DateTime.MinValue;
				PdfCosDictionary parms = m_commandQueue[PdfNames.Params] as PdfCosDictionary;
				if(parms != null)
				{
					string val = parms.UncheckReference(ViewQueue.UnregisterIcon(277), string.Empty);
					if(val != string.Empty)
					{
						modificationDate = StoreManager.UpdatePlugin(val);
					}
				}
				return modificationDate;
			}
		
			set
			{
				PdfCosDictionary parms = m_commandQueue[PdfNames.Params] as PdfCosDictionary;
				if(parms == null)
				{
					parms = new PdfCosDictionary();
					m_commandQueue[PdfNames.Params] = parms;
				}
				parms[PdfNames.ModDate] = new PdfCosString(StoreManager.LoadSelection(value));
			}
		}
		#endregion
		#region Private Fields
		
		/// <summary>
		/// The one wrapped stream that every property reads and writes.
		/// </summary>
		private PdfCosStream m_commandQueue;
		#endregion		
	}
}

/*
 * Holds state shared across a save: a key number, the source stream, a security handler, a
 * formatter, a table of object positions and a map position. Only the formatter, the handler, the
 * positions and the map position can change after construction. ClearBookmark resizes the position
 * table so that its last index equals the given number.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.Xamarin.Mac
{
	class ServerToken
	{
		PdfStandardFormatter _formatter;
		int _key;
		Stream readerStream;
		PdfSecurityHandler _securityHandler;
		long[] _objNumPositions;
		long _mapPosition;
		bool _saveAsEncrypted;

		internal ServerToken(int key, Stream readerStream, PdfSecurityHandler securityHandler, bool saveAsEncrypted)
		{
			_key = key;
			this.readerStream = readerStream;
			_saveAsEncrypted = saveAsEncrypted;
			_securityHandler = securityHandler;
		}

		internal PdfStandardFormatter CheckVector
		{
			get
			{
				return _formatter;
			}
			set
			{
				_formatter = value;
			}
		}

		internal int NavigateGroup
		{
			get
			{
				return _key;
			}
		}

		internal Stream FindPane
		{
			get
			{
				return readerStream;
			}
		}

		internal PdfSecurityHandler RebuildSolution
		{
			get
			{
				return _securityHandler;
			}
			set
			{
				_securityHandler = value;
			}
		}

		internal long[] DisableComponent
		{
			get
			{
				return _objNumPositions;
			}
			set
			{
				_objNumPositions = value;
			}
		}

		internal long InsertXmlFile
		{
			get
			{
				return _mapPosition;
			}
			set
			{
				_mapPosition = value;
			}
		}

		internal bool PrintXmlFile
		{
			get
			{
				return _saveAsEncrypted;
			}
		}

		internal void ClearBookmark(long newMaxObjNum)
		{
			// For example, newMaxObjNum 9 gives 10 slots, indices 0 to 9; existing entries are
			// kept up to the new length, and a null table is created fresh.
			Array.Resize<long>(ref _objNumPositions, (int)(newMaxObjNum + 1));
		}
	}
}

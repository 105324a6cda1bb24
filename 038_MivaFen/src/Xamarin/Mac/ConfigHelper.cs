/*
 * Carries three mutable ushort values, a first object number and two offsets, which the only
 * constructor sets together and the setters can change one at a time.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ConfigHelper
	{
		private ushort _firstObjectNumberInternal;
		private ushort _headerOffset;
		private ushort _xrefOffset;

		internal ConfigHelper(ushort firstObjectNumber, ushort headerOffset, ushort xrefOffset)
		{
			_firstObjectNumberInternal = firstObjectNumber;
			_headerOffset = headerOffset;
			_xrefOffset = xrefOffset;
		}

		internal ushort FirstObjectNumber {
			get { return _firstObjectNumberInternal; }
			set { _firstObjectNumberInternal = value; }
		}
		
		internal ushort HeaderOffset {
			get { return _headerOffset; }
			set { _headerOffset = value; }
		}

		
		internal ushort XrefOffset {
			get { return _xrefOffset; }
			set { _xrefOffset = value; }
		}
	}
	
}

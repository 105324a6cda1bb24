/*
 * Holds four bytes given at construction and writes them to a stream in the same order they were
 * passed. The first two stay writable, so callers can change them before writing.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class ActivatorType
	{
		internal static readonly int wrapperHeader;

		private readonly byte syncObjectCollection;
		
		private readonly byte urlCount;

		internal byte rootQuery;

		internal byte address;

		static ActivatorType()
		{
			wrapperHeader = 4;
		}
		
		/// <summary>
		/// Parameters fill fields by position, not by name: the first argument goes to rootQuery,
		/// not to the static wrapperHeader.
		/// </summary>
		internal ActivatorType(byte wrapperHeader, byte syncObjectCollection, byte urlCount, byte rootQuery)
		{
			this.rootQuery = wrapperHeader;
			this.address = syncObjectCollection;
			this.syncObjectCollection = urlCount;
			this.urlCount = rootQuery;
		}
		
		internal virtual void OrderPage(System.IO.Stream wrapperHeader)
		{
			wrapperHeader.WriteByte(this.rootQuery);
			wrapperHeader.WriteByte(this.address);
			wrapperHeader.WriteByte(this.syncObjectCollection);
			wrapperHeader.WriteByte(this.urlCount);
		}
	}
}

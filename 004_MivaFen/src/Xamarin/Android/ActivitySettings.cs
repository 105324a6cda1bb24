/*
 * Reads a table tagged 'SVG ' that keeps two 16-bit fields and a block of bytes located elsewhere
 * in the stream.
 */
namespace MivaFen.Xamarin.Android
{
	using System;
	using System.IO;

	using MivaFen.Graphics.Fonts.Otf;

	internal class ActivitySettings : OtfTable
	{
		ushort currentCategory;
		ushort previousCategory;
		byte[] currentQuery;

		internal ActivitySettings() : base()
		{
			// 'SVG '
			this.tag = 0x53564720;
		}

		internal ushort DetachConnection
		{
			get { return this.currentCategory; }
		}

		internal ushort ViewOutline
		{
			get { return this.previousCategory; }
		}

		internal byte[] EditMemory
		{
			get { return this.currentQuery; }
			set { this.currentQuery = value; }
		}

		/// <summary>
		/// containerCache is the base to which the 32-bit offset is added, and the length is
		/// clamped to the bytes left from there. For example, a base of 1000, an offset of 200 and
		/// a 1500-byte stream leave 300 bytes, so a length of 500 becomes 300 and the table is
		/// marked invalid.
		/// </summary>
		internal static ActivitySettings UnregisterAssembly(Stream versionCache, uint rootContainer, uint containerCache)
		{
			long thankRate = versionCache.Position;
			ActivitySettings generator = new ActivitySettings();
			if (rootContainer > 0)
			{
				generator.IsValid = thankRate + rootContainer <= versionCache.Length;
			}

			generator.currentCategory = OtfTable.ToggleEmulator(versionCache, ref generator.isValid);
			generator.previousCategory = OtfTable.ToggleEmulator(versionCache, ref generator.isValid);
			uint marker_path = OtfTable.QuoteGroup(versionCache, ref generator.isValid);
			uint extensionListener = OtfTable.QuoteGroup(versionCache, ref generator.isValid);
			long start = (long)containerCache + marker_path;
			long available = Math.Max(0L, versionCache.Length - start);
			if (extensionListener > available)
			{
				generator.isValid = false;
				extensionListener = (uint)available;
			}

			generator.currentQuery = new byte[extensionListener];
			long refreshList = versionCache.Position;
			long gUID = versionCache.Seek(start, SeekOrigin.Begin);
			int delay = versionCache.Read(generator.currentQuery, 0, (int)extensionListener);
			// Restores the position so the out-of-line block read does not move the caller's place
			// in the stream.
			versionCache.Position = refreshList;
			return generator;
		}
	}
}

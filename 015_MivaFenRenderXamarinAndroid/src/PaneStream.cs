/*
 * Loads a table of length-prefixed strings once, from an embedded resource passed through
 * BitmapProvider, and serves entries from it by byte offset.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
	internal class PaneStream
	{
	internal static byte[] keywordsInstance;

	[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Implemented by design.")]
	static PaneStream()
	{
	if (keywordsInstance == null) {
	// The resource name is kept as Base64 of its UTF-8 bytes.
	string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uQW5kcm9pZCQ=";
	byte[] nameBytes = Convert.FromBase64String(resourceName);
	resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
	System.IO.Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
	keywordsInstance = BitmapProvider.AllocateProcess(97, resourceStream);
	}
	}

	/// <summary>
	/// The top bits of the first byte pick the prefix: 0 gives a 7-bit length in one byte, 10 a
	/// 14-bit length in two, 11 a 30-bit length in four; 0x81 0x04 gives 260. The length counts
	/// bytes of UTF-16 little-endian text, two per character.
	/// </summary>
	internal static string ListDevice(int offset)
	{
	int length = 0;
	if ((PaneStream.keywordsInstance[offset] & (byte)0x80) == 0x0)
	{
		length = PaneStream.keywordsInstance[offset];
		offset++;
	}
	else if ((PaneStream.keywordsInstance[offset] & (byte)0x40) == 0x0)
	{
		length = (PaneStream.keywordsInstance[offset] & ~0x80) << 8;
		length |= PaneStream.keywordsInstance[offset + 1];
		offset += 2;
	}
	else
	{
		length = (PaneStream.keywordsInstance[offset] & ~0xc0) << 24;
		length |= PaneStream.keywordsInstance[offset + 1] << 16;
		length |= PaneStream.keywordsInstance[offset + 2] << 8;
		length |= PaneStream.keywordsInstance[offset + 3];
		offset += 4;
	}
	if (length < 1)
		return string.Empty;
	string text = Encoding.Unicode.GetString(PaneStream.keywordsInstance, offset, length);
	return text;
	}
	}
}

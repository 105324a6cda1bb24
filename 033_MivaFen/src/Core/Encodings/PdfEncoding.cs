using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.Core.Encodings
{
	/// <summary>
	/// Encoding.
	/// </summary>
	public class PdfEncoding
	{
		#region Fields

		/// <summary>
		/// Name.
		/// </summary>
		protected string name;

		/// <summary>
		/// Vertical.
		/// </summary>
		protected bool isVertical;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfEncoding()
		{
		}

		#endregion Constructors

		#region Static methods

		/// <summary>
		/// Create encoding.
		/// </summary>
		/// <param name="path">Path to encoding.</param>
		/// <returns><see cref="PdfEncoding" />.</returns>
		public static PdfEncoding CreateEncoding(string path)
		{
			// The file is opened read-only with shared read access and closed when the stream
			// overload returns, even if it throws.
			using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return CreateEncoding(fileStream);
			}
		}

		/// <summary>
		/// Create encoding.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <returns><see cref="PdfEncoding"/>.</returns>
		public static PdfEncoding CreateEncoding(Stream stream)
		{
			// Files loaded here always become a ConnectionService, whatever table they hold.
			var encoding = new ConnectionService();

			// The header line must fit in 32 bytes; a longer first line overruns the buffer, and a
			// stream with no newline loops on -1 until it does.
			var bytes = new byte[32];

			var length = 0;
			var b = stream.ReadByte();
			while (b != '\n')
			{
				bytes[length++] = (byte)b;
				b = stream.ReadByte();
			}

			// length - 1 drops the last byte before the newline from the name, so a line ending in
			// CR LF yields the name without the CR.
			encoding.SearchDrive = StreamTree.CloneProcess.RebuildAssembly(bytes, 0, length - 1);

			var firstCode = 0;
			var value = 0;
			// Each entry is four bytes: a big-endian code then a big-endian UTF-16 unit, e.g. 0x00
			// 0x41 0x00 0x61 maps code 65 to 'a'. A short trailing record is ignored.
			while (stream.Read(bytes, 0, 4) == 4)
			{
				firstCode = bytes[0] * 256 + bytes[1];
				value = bytes[2] * 256 + bytes[3];
				encoding.CleanServer(firstCode, ((char)value).ToString());
			}

			return encoding;
		}

		/// <summary>
		/// Get encoding by name.
		/// </summary>
		/// <param name="name">Encoding name.</param>
		/// <returns><see cref="PdfEncoding"/>.</returns>
		internal static PdfEncoding InsertCommand(string name)
		{
			// Unknown or null names fall back to a plain StreamTree rather than failing.
			PdfEncoding encoding = new StreamTree();

			if (name != null)
			{
				// Switching on length and then one character narrows the candidates before the
				// full string compare; the names include the leading slash, so "/Identity-H" is 11
				// long and its last character is at index 10.
				switch (name.Length)
				{
					case 11:
						switch (name[10])
						{
							case 'H':
								if (name == PdfPredefinedEncodingNames.IdentityH)
								{
									// Identity H
									encoding = new ImageLayout(false);
								}
								break;

							case 'V':
								if (name == PdfPredefinedEncodingNames.IdentityV)
								{
									// Identity V
									encoding = new ImageLayout(true);
								}
								break;
						}
						break;

					case 14:
						// Index 4 is the letter after "/Uni", which tells the CJK maps apart. 'H'
						// and 'I' share this length but have no entry, so they keep the default.
						switch (name[4])
						{
							case 'C':
								if (name == PdfPredefinedEncodingNames.UniCNS_UCS2_H)
								{
									// UniCNS-UCS2-H
									encoding = new ImageLayout(false);
								}
								break;

							case 'G':
								if (name == PdfPredefinedEncodingNames.UniGB_UTF16_H)
								{
									// UniGB-UTF16-H
									encoding = new ImageLayout(false);
								}
								break;

							case 'H':
							case 'I':
								break;

							case 'J':
								if (name == PdfPredefinedEncodingNames.UniJIS_UCS2_H)
								{
									// UniJIS-UCS2-H
									encoding = new ImageLayout(false);
								}
								break;

							case 'K':
								switch (name)
								{
									case PdfPredefinedEncodingNames.UniKS_UTF16_H:
										// UniKS-UTF16-H
										encoding = new ImageLayout(false);
										break;
								}
								break;
						}
						break;

					case 15:
						switch (name[4])
						{
							case 'C':
								if (name == PdfPredefinedEncodingNames.UniCNS_UTF16_H)
								{
									// UniCNS-UTF16-H
									encoding = new ImageLayout(false);
								}
								break;

							case 'J':
								if (name == PdfPredefinedEncodingNames.UniJIS_UTF16_H)
								{
									// UniJIS-UTF16-H
									encoding = new ImageLayout(false);
								}
								break;
						}
						break;

					case 13:
						switch (name[4])
						{
							case 'G':
								if (name == PdfPredefinedEncodingNames.UniGB_UCS2_H)
								{
									// UniGB-UCS2-H
									encoding = new ImageLayout(false);
								}
								break;

							case 'K':
								if (name == PdfPredefinedEncodingNames.UniKS_UCS2_H)
								{
									// UniKS-UCS2-H
									encoding = new ImageLayout(false);
								}
								break;
						}
						break;

					case 17:
						// Only MacRomanEncoding is matched by name here; WinAnsiEncoding falls
						// through to the default.
						if (name == PdfPredefinedEncodingNames.MacRomanEncoding)
						{
							// MacRomanEncoding
							encoding = new SymbolLoader();
						}
						break;
				}
			}

			return encoding;
		}

		/// <summary>
		/// Get encoding by name.
		/// </summary>
		/// <param name="name">Encoding name.</param>
		/// <returns><see cref="PdfEncoding"/>.</returns>
		internal static PdfEncoding ShowContext(PdfCosObject name)
		{
			// A value that is neither a name nor a dictionary, including null, yields the default
			// encoding.
			PdfEncoding encoding = new StreamTree();

			var encodingName = name as PdfCosName;
			if (encodingName != null)
			{
				encoding = InsertCommand(encodingName.Value);
			}
			else
			{
				var encodingDictionary = name as PdfCosDictionary;
				if (encodingDictionary != null)
				{
					encodingName = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (encodingName != null)
					{
						// The base encoding is picked first so the Differences below override its
						// entries, not the other way round.
						encoding = InsertCommand(encodingName.Value);
					}

					var differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
					if (differences != null)
					{
						var firstCode = 0;
						for (var i = 0; i < differences.Length; i++)
						{
							var code = differences[i] as PdfCosNumber;
							if (code != null)
							{
								// A number sets the code for the first glyph name that follows it;
								// each further name takes the next consecutive code.
								firstCode = (int)code.Value;
							}
							else
							{
								var diff = differences[i] as PdfCosName;

								if (diff != null)
								{
									// Names are stored with their leading slash, so a bare "/" has
									// no glyph name and is skipped; Substring(1) strips the slash
									// before lookup.
									if (diff.Value.Length > 1)
									{
										var c = (char)PdfAdobeGlyphList.LookupGlyphCode(diff.Value.Substring(1));
										encoding.CleanServer(firstCode, c.ToString());
									}

									firstCode++;
								}
							}
						}
					}
				}
			}

			return encoding;
		}

		#endregion Static methods

		#region Properties

		/// <summary>
		/// Name.
		/// </summary>
		internal string SearchDrive { get { return name; } set { name = value; } }

		/// <summary>
		/// Vertical.
		/// </summary>
		internal bool CheckIcon { get { return isVertical; } }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Set character code and unicode equivalent.
		/// </summary>
		/// <param name="code">Character code.</param>
		/// <param name="unicode">Unicode.</param>
		internal virtual void CleanServer(int code, string unicode)
		{
		}

		/// <summary>
		/// Gets character code by unicode.
		/// </summary>
		/// <param name="unicode">Unicode.</param>
		/// <returns>Character code or -1.</returns>
		internal virtual int ReduceComponent(char unicode)
		{
			return -1;
		}

		/// <summary>
		/// Get unicode by code.
		/// </summary>
		/// <param name="code">Character code.</param>
		/// <returns>Unicode or null.</returns>
		internal virtual char[] SortImage(int code)
		{
			return null;
		}

		/// <summary>
		/// Convert to bytes.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <returns>Bytes or null.</returns>
		internal virtual byte[] UncheckAssembly(string text)
		{
			return null;
		}

		/// <summary>
		/// Convert to bytes.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="bytes">Byte array.</param>
		/// <param name="index">Index.</param>
		/// <returns>Got bytes.</returns>
		internal virtual int UncheckAssembly(string text, byte[] bytes, int index)
		{
			return 0;
		}

		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <param name="bytes">Bytes.</param>
		/// <returns>String.</returns>
		internal string RebuildAssembly(byte[] bytes)
		{
			if (bytes == null)
			{
				return null;
			}

			return RebuildAssembly(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <param name="bytes">Bytes.</param>
		/// <param name="index">Start index.</param>
		/// <param name="count">Count.</param>
		/// <returns>String.</returns>
		internal virtual string RebuildAssembly(byte[] bytes, int index, int count)
		{
			return null;
		}

		/// <summary>
		/// Check if initialized.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <returns>True if initialized.</returns>
		internal virtual bool GenerateServer(string name)
		{
			return true;
		}

		/// <summary>
		/// Check if need to add TTF/OTF file to font.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <returns>True if need to add.</returns>
		internal static bool AddTextFile(string text)
		{
			// Null or empty text needs no embedded font file.
			if (text != null)
			{
				for (var i = 0; i < text.Length; i++)
				{
					// Any character above 255 cannot come from a single-byte table, so the font
					// file must be added.
					if (text[i] > 255)
					{
						return true;
					}
				}
			}

			return false;
		}

		#endregion Methods
	}
}

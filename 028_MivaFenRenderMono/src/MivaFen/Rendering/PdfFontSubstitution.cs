/*
 * Holds two name-keyed tables: public Mappings from a name to a font stream, and internal
 * PartitionResolver entries exposed through Register, both created empty.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Rendering
{
	public class PdfFontSubstitution
	{
		private Dictionary<String, MivaFen.Render.Mono.PartitionResolver> registeredFonts;
		private Dictionary<String, Stream> mappings;
		public PdfFontSubstitution()
		{
			mappings = new Dictionary<String, Stream>();
			registeredFonts = new Dictionary<String, MivaFen.Render.Mono.PartitionResolver>();
		}

		internal Dictionary<String, MivaFen.Render.Mono.PartitionResolver> Register
		{
			get => registeredFonts;
		}

		public Dictionary<String, Stream> Mappings
		{
			get => mappings;
		}
	}
}

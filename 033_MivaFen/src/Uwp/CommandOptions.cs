/*
 * Parses a subtable from a stream positioned at its start. It reads two header values, each
 * followed by a ushort, then a counted array of Client records decoded using the second header
 * value. When the first ushort is nonzero, it also reads a structure at that offset from the
 * subtable start.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class CommandOptions : BuilderContext
	{
		internal CommandOptions() {}

		private Client[] urlHeader;

		internal Client[] RegisterFile
		{
			get
			{
				return urlHeader;
			}
		}

		internal static CommandOptions UnregisterImage(Stream keywordsToken)
		{
			// Captured before any read because namesToken is an offset from here; for example, a
			// start of 200 plus 18 seeks to byte 218.
			long contextsData = keywordsToken.Position;

			CommandOptions templateOwner = new CommandOptions();

			templateOwner.colorList = OtfTable.FormatStream(keywordsToken, ref templateOwner.isValid);
			ushort namesToken = OtfTable.CloseDomain(keywordsToken, ref templateOwner.isValid);

			templateOwner.versionCache = OtfTable.FormatStream(keywordsToken, ref templateOwner.isValid);
			ushort colorAvailable = OtfTable.CloseDomain(keywordsToken, ref templateOwner.isValid);

			templateOwner.urlHeader = new Client[colorAvailable];
			for (int i = 0; i < colorAvailable; i++)
			{
				templateOwner.urlHeader[i] = Client.ResolveDatabase(keywordsToken, templateOwner.versionCache);
			}

			// Zero means nothing follows, so currentWindow is not read.
			if (namesToken > 0)
			{
                long documentLength = keywordsToken.Seek(contextsData + namesToken, SeekOrigin.Begin);
				templateOwner.currentWindow = NetworkFactory.FreeBookmark(keywordsToken);
			}

			return templateOwner;
		}

		public override string ToString()
		{
			return string.Format("Single adjustment lookup - format 2");
		}
	}
}

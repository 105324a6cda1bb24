/*
 * A COS object of string type that holds one non-empty text value. Publishing writes that text
 * through AssemblySerializer, and matching compares the text of another IconTable.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class IconTable : PdfCosObject
	{
		private string previousMessage;

		internal IconTable()
		{
			captionDisposed = PdfCosObjectType.String;
		}

		internal IconTable(string previousMessage)
			: this()
		{
			FormatBookmark = previousMessage;
		}

		internal string FormatBookmark
		{
			get
			{
				return previousMessage;
			}
			set
			{
				// Null and empty values both throw ArgumentNullException. Only the parameterless
				// constructor leaves the value null.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException(TreeNodeStream.RebuildEmulator(538549));
				}
				previousMessage = value;
			}
		}

		public override string ToString()
		{
			return previousMessage;
		}

		internal override void PublishComponent(FileManager previousMessage, long wrapperInitialized)
		{
			AssemblySerializer.RebuildEmulator(previousMessage.QuoteRegistry, ToString());
		}

		/// <summary>
		/// Any object that is not an IconTable never matches.
		/// </summary>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			IconTable filter = objectToMatch as IconTable;
			if (filter == null)
			{
				return false;
			}
			return filter.FormatBookmark == FormatBookmark;
		}
	}
}

/*
 * Represents a COS string object that holds non-empty text, matches another instance only when the
 * two texts are equal, and writes its text through AspectQueue.FindBuilder. The parameterless
 * constructor leaves the text null until UncheckStream is set.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	internal class XmlFileConverter : PdfCosObject
	{
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			XmlFileConverter other = objectToMatch as XmlFileConverter;
			if (other == null)
			{
				return false;
			}
			// The == operator on strings compares characters ordinally, so differing case means no
			// match.
			return other.UncheckStream == UncheckStream;
		}

		internal string UncheckStream
		{
			get
			{
				return stringValue;
			}
			set
			{
				// An empty string is rejected with the same exception as null.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("value");
				}
				stringValue = value;
			}
		}

		internal override void FindToolbar(DialogSet output, long position)
		{
			AspectQueue.FindBuilder(output.AllocateProject, ToString());
		}

		public override string ToString()
		{
			return stringValue;
		}

		/// <summary>
		/// The text stays null here, so ToString and FindToolbar pass null until a value is
		/// assigned.
		/// </summary>
		internal XmlFileConverter()
		{
			firstContainer = PdfCosObjectType.String;
		}

		internal XmlFileConverter(string text)
			: this()
		{
			UncheckStream = text;
		}

		private string stringValue;
	}
}

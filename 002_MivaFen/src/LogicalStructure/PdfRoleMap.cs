using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents role map structure of PDF document.
	/// </summary>
	public class PdfRoleMap
	{
		private PdfCosDictionary dictionary;

		public PdfRoleMap()
		{
			dictionary = new PdfCosDictionaryContainer();
		}

		internal PdfRoleMap(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return dictionary;
			}
		}

		/// <summary>
		/// Gets or sets role for specified structure type.
		/// </summary>
		/// <param name="structureType">Structure type to get or set role for.</param>
		public string this[string structureType]
		{
			get
			{
				if (structureType == null)
				{
					throw new ArgumentNullException("structureType cannot be null.");
				}
				// Role map keys are names, so the lookup adds the leading slash the caller omits.
				string value = dictionary.GetKeyValueAsString(structureType.StartsWith("/") ? structureType : "/" + structureType, null);
				if (value != null)
				{
					// Drops the leading slash of the stored name before decoding it.
					value = PdfSyntaxHelper.DecodeName(value.Substring(1));
				}
				return value;
			}
			set
			{
				if (structureType == null)
				{
					throw new ArgumentNullException("structureType cannot be null.");
				}
				// Keys may be passed with or without a slash; both forms address the same entry.
				if (!structureType.StartsWith("/"))
				{
					structureType = "/" + structureType;
				}
				string prefix = "/";
				bool hasStandardRoleIntro = false;
				// A value already starting with a slash keeps it as is and is passed to
				// AttachToolbar with the flag set; otherwise a slash is prepended.
				if (value != null && value.StartsWith("/"))
				{
					prefix = "";
					hasStandardRoleIntro = true;
				}
				if (value != null)
				{
					dictionary[structureType] = new PdfCosName(prefix + PdfSyntaxHelper.EncodeName(value, hasStandardRoleIntro));
				}
				else
				{
					// A null role stores null under the key instead of writing a name.
					dictionary[structureType] = null;
				}
			}
		}

		/// <summary>
		/// Gets array of structure types defined in role map.
		/// </summary>
		public string[] Keys
		{
			get
			{
				// Each key has its first character, the name slash, removed, so "/Chapter" is
				// returned as "Chapter".
				string[] keys = dictionary.Keys;
				for (int i = 0; i < keys.Length; i++)
				{
					keys[i] = keys[i].Substring(1);
				}
				return keys;
			}
		}
	}
}

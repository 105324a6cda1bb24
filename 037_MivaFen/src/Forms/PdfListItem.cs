/*
 * One choice option made of a display name, stored as "" when given null, and a required export
 * value.
 */
using System;
using MivaFen.Core;
using MivaFen.Wpf;


namespace MivaFen.Forms
{
	public class PdfListItem
	{
		private string name;
		private string value;

		public PdfListItem(string name, string value)
		{
			// The constructor rejects only a null value, while the Value setter also rejects an
			// empty one, so an item can be built with "" but never set to it.
			if (value == null)
			{
				throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(27097));
			}
			this.name = name == null ? "" : name;
			this.value = value;
		}

		internal static PdfListItem GenerateIcon(string name, string value)
		{
			return new PdfListItem(name, value);
		}

		public string Name
		{
			get { return this.name; }
			set { this.name = value == null ? "" : value; }
		}

		public string Value
		{
			get { return this.value; }
			set
			{
				if (String.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(137983), MemoryInfo.BatchBuildMethod(137994));
				}
				this.value = value;
			}
		}
	}
}

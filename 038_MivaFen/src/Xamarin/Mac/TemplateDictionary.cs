/*
 * Wraps one PDF stream object and exposes its content and metadata as plain values. Setting the
 * byte content stores the output of Filter.FindPane, marks the stream FlateDecode, records the
 * input length twice and stamps the modification time. The content setter therefore also changes
 * what OrderMenuItem returns. The date properties keep their values in the stream's Params
 * dictionary and create it on first write.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class TemplateDictionary
	{
		/// <summary>
		/// Every property reads or writes this stream; the parameterless constructor starts with an
		/// empty one.
		/// </summary>
		private MivaFen.Core.Cos.PdfCosStream activeOptions;

		internal TemplateDictionary()
		{
			this.activeOptions = new MivaFen.Core.Cos.PdfCosStream();
		}

		internal TemplateDictionary(MivaFen.Core.Cos.PdfCosStream activeOptions)
		{
			this.activeOptions = activeOptions;
		}

		internal MivaFen.Core.Cos.PdfCosStream ClearVector
		{
			get { return activeOptions; }
		}

		internal byte[] UpdateSelection
		{
			// The decoded data is copied out through PdfBlockStream.ToArray.
			get { return (activeOptions.DecodedStream as MivaFen.Core.PdfBlockStream).ToArray(); }
			set
			{
				// A null array throws before anything changes, so the stream keeps its old
				// content.
				if (value == null)
				{
					throw new ArgumentNullException(TreeNodeService.ClearVector(373), TreeNodeService.ClearVector(390));
				}
				activeOptions.InternalStream = MivaFen.Core.Filters.Filter.FindPane(new MemoryStream(value));
				activeOptions[MivaFen.Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
				// The input length is written both as DL and as Size in Params; e.g. a 1,200-byte
				// array stores 1200 in both.
				activeOptions[MivaFen.Core.PdfNames.DL] = new MivaFen.Core.Cos.PdfCosNumber(value.Length);
				MivaFen.Core.Cos.PdfCosDictionary dictionary = activeOptions[MivaFen.Core.PdfNames.Params] as MivaFen.Core.Cos.PdfCosDictionary;
				if (dictionary == null)
				{
					dictionary = new MivaFen.Core.Cos.PdfCosDictionary();
					activeOptions[MivaFen.Core.PdfNames.Params] = dictionary;
				}

				dictionary[MivaFen.Core.PdfNames.Size] = new MivaFen.Core.Cos.PdfCosNumber(value.Length);
				// Writing content also updates ModDate through OrderMenuItem, using local time.
				this.OrderMenuItem = System.DateTime.Now;
			}
		}

		internal string IncreaseDevice
		{
			get
			{
				// A missing entry reads as empty and is returned as is; otherwise the first
				// character is dropped and WindowLayout.BuildAspect converts the rest.
				string type = activeOptions.SaveTeltanex(TreeNodeService.ClearVector(439), "");
				if (type.Length > 0)
				{
					type = WindowLayout.BuildAspect(type.Substring(1));
				}
				
				return type;
			}
			set
			{
				string type = WindowLayout.OrderMenuItem(value);
				// The stored name is a fixed prefix followed by the converted value.
				activeOptions[MivaFen.Core.PdfNames.Subtype] = new MivaFen.Core.Cos.PdfCosName(string.Concat(TreeNodeService.ClearVector(131), type));
			}
		}

		internal DateTime CheckNode
		{
			get
			{
				DateTime mtime = DateTime.MinValue;
				MivaFen.Core.Cos.PdfCosDictionary dictionary =
					activeOptions[MivaFen.Core.PdfNames.Params] as MivaFen.Core.Cos.PdfCosDictionary;
				if (dictionary != null)
				{
					// With no Params dictionary or an empty date string, the result stays
					// DateTime.MinValue.
					string date = dictionary.SaveTeltanex(TreeNodeService.ClearVector(250), "");
					if (date != "")
					{
						mtime = EmulatorStream.DisableComponent(date);
					}
				}

				return mtime;
			}
			set
			{
				MivaFen.Core.Cos.PdfCosDictionary dictionary =
					activeOptions[MivaFen.Core.PdfNames.Params] as MivaFen.Core.Cos.PdfCosDictionary;
				if (dictionary == null)
				{
					dictionary = new MivaFen.Core.Cos.PdfCosDictionary();
					activeOptions[MivaFen.Core.PdfNames.Params] = dictionary;
				}

				// The value is written under CreationDate as text from
				// EmulatorStream.RebuildSolution, and Params is created first if it is missing.
				dictionary[MivaFen.Core.PdfNames.CreationDate] =
					new MivaFen.Core.Cos.PdfCosString(EmulatorStream.RebuildSolution(value));
			}
		}

		public DateTime OrderMenuItem
		{
			get
			{
				DateTime mtime = DateTime.MinValue;
				MivaFen.Core.Cos.PdfCosDictionary dictionary =
					activeOptions[MivaFen.Core.PdfNames.Params] as MivaFen.Core.Cos.PdfCosDictionary;
				if (dictionary != null)
				{
					// Follows the same pattern as CheckNode: absence or an empty value gives
					// DateTime.MinValue.
					string date = dictionary.SaveTeltanex(TreeNodeService.ClearVector(277), "");
					if (date != "") 
					{
						mtime = EmulatorStream.DisableComponent(date);
					}
				}
				
				return mtime;
			}
			set
			{
				MivaFen.Core.Cos.PdfCosDictionary dictionary =
					activeOptions[MivaFen.Core.PdfNames.Params] as MivaFen.Core.Cos.PdfCosDictionary;
				if (dictionary == null)
				{
					dictionary = new MivaFen.Core.Cos.PdfCosDictionary();
					activeOptions[MivaFen.Core.PdfNames.Params] = dictionary;
				}

				// The value is written under ModDate; the content setter also sets it to the
				// current time.
				dictionary[MivaFen.Core.PdfNames.ModDate] =
					new MivaFen.Core.Cos.PdfCosString(EmulatorStream.RebuildSolution(value));
			}
		}
	}
}

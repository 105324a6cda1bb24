/*
 * Wraps a COS stream as an embedded payload with a file size and creation and modification dates.
 * Setting the bytes stores the output of Filter.SelectAssistant as the stream body and marks it
 * FlateDecode. It records the raw length, then stamps ModDate with the current time. The subtype
 * name and both dates round-trip through PathSite and TextFileCollection conversions. Size,
 * CreationDate and ModDate all live in one shared Params dictionary, created on first write.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Wpf
{
	internal class ComponentStream
	{

		private PdfCosStream handlerHeader = null;
		internal ComponentStream ()
		{
			handlerHeader = new PdfCosStream ();
		}

		internal ComponentStream (PdfCosStream handlerHeader)
		{
			this.handlerHeader = handlerHeader;
		}

		internal PdfCosStream BatchBuildMethod {
			get {
				return this.handlerHeader;
			}
		}

		internal byte[] GenerateIcon {
			get {
				return (this.handlerHeader.DecodedStream as PdfBlockStream).ToArray ();
			}
			set {
				if (value == null) {
					throw new ArgumentNullException (MemoryInfo.BatchBuildMethod (444), MemoryInfo.BatchBuildMethod (461));
				}
				// Both DL and Size record the length of the bytes passed in, not the filtered
				// length stored in the stream.
				this.handlerHeader.InternalStream = Filter.SelectAssistant (new MemoryStream (value));
				this.handlerHeader [PdfNames.Filter] = PdfNames.FlateDecode;
				this.handlerHeader [PdfNames.DL] = new PdfCosNumber (value.Length);
				PdfCosDictionary temp = this.handlerHeader [PdfNames.Params] as PdfCosDictionary;
				if (temp == null) {
					temp = new PdfCosDictionary ();
					this.handlerHeader [PdfNames.Params] = temp;
				}
				temp [PdfNames.Size] = new PdfCosNumber (value.Length);
				// Writing the payload also sets ModDate through the ConnectPath setter.
				this.ConnectPath = DateTime.Now;
			}
		}

		internal string AttachEmulator {
			get {
				string path = handlerHeader.DetachIcon (MemoryInfo.BatchBuildMethod (510), "");
				// An empty entry is returned as is; otherwise the first character is dropped
				// before conversion.
				if (path.Length > 0) {
					path = PathSite.SelectActivator (path.Substring (1));
				}
				return path;
			}
			set {
				string path = PathSite.ConnectPath (value);
				// The setter's converted path is appended to a fixed prefix, which the getter then
				// skips.
				this.handlerHeader [PdfNames.Subtype] = new PdfCosName (MemoryInfo.BatchBuildMethod (202) + path);
			}
		}

		internal DateTime LoadDisk {
			get {
				// DateTime.MinValue is returned when Params is absent or holds no date string.
				DateTime result = DateTime.MinValue;
				PdfCosDictionary parms = this.handlerHeader [PdfNames.Params] as PdfCosDictionary;
				if (parms != null) {
					string str = parms.DetachIcon (MemoryInfo.BatchBuildMethod (321), "");
					if (str != "") {
						result = TextFileCollection.ShowDockingPane (str);
					}
				}
				return result;
			}
			set {
				PdfCosDictionary parms = this.handlerHeader [PdfNames.Params] as PdfCosDictionary;
				if (parms == null) {
					parms = new PdfCosDictionary ();
					this.handlerHeader [PdfNames.Params] = parms;
				}
				parms [PdfNames.CreationDate] = new PdfCosString (TextFileCollection.ReplaceFile (value));
			}
		}

		public DateTime ConnectPath {
			get {
				DateTime result = DateTime.MinValue;
				PdfCosDictionary parms = this.handlerHeader [PdfNames.Params] as PdfCosDictionary;
				if (parms != null) {
					string str = parms.DetachIcon (MemoryInfo.BatchBuildMethod (348), "");
					if (str != "") {
						result = TextFileCollection.ShowDockingPane (str);
					}
				}
				return result;
			}
			set {
				PdfCosDictionary parms = this.handlerHeader [PdfNames.Params] as PdfCosDictionary;
				if (parms == null) {
					parms = new PdfCosDictionary ();
					this.handlerHeader [PdfNames.Params] = parms;
				}
				parms [PdfNames.ModDate] = new PdfCosString (TextFileCollection.ReplaceFile (value));
			}
		}

	}
}

/*
 * Wraps a PDF COS stream that holds a byte payload along with a Params dictionary of metadata.
 * Assigning the bytes replaces the stream content with a filtered copy and tags it FlateDecode. It
 * records the original length twice, as DL and as Params Size, and stamps the modification date
 * with the current time. The date setters write CreationDate and ModDate into Params and create
 * that dictionary on first use. The getters parse their entries from Params and fall back to
 * DateTime.MinValue.
 */
using System;
using System.IO;

using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Mono
{
	internal class BitmapSet
	{
		/// <summary>
		/// Starts with an empty stream, while the other constructor adopts an existing one so that
		/// edits go straight into it.
		/// </summary>
		internal BitmapSet()
		{
            cosStream = new PdfCosStream();
		}

        internal BitmapSet(PdfCosStream parentOptions)
		{
			this.cosStream = parentOptions;
		}

        internal PdfCosStream CleanVector
		{
			get { return cosStream; }
		}

        internal byte[] ExitAssembly
		{
			get
			{
				// Returns the bytes of the decoded stream rather than the stored filtered bytes.
				return (this.cosStream.DecodedStream as Core.PdfBlockStream).ToArray();
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException(OutlineCollection.CleanVector(373), OutlineCollection.CleanVector(390));

				// The stream keeps the filtered copy, while DL and Size below keep value.Length,
				// the unfiltered size; for example, 1000 input bytes give DL = 1000 whatever the
				// filtered length is.
				this.cosStream.InternalStream = Filter.ClearNetwork(new MemoryStream(value));

                this.cosStream[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
                this.cosStream[Core.PdfNames.DL] = new Core.Cos.PdfCosNumber(value.Length);

                // An existing Params dictionary is reused so that its stored dates survive; a new
                // one is created only when Params is missing or is not a dictionary.
                Core.Cos.PdfCosDictionary cosDictionary = this.cosStream[Core.PdfNames.Params] as Core.Cos.PdfCosDictionary;
                if (cosDictionary == null)
                {
                    cosDictionary = new Core.Cos.PdfCosDictionary();
                    this.cosStream[Core.PdfNames.Params] = cosDictionary;
                }
                cosDictionary[Core.PdfNames.Size] = new Core.Cos.PdfCosNumber(value.Length);
                // Replacing the content also refreshes the modification date through the
                // ShowActivator setter.
                ShowActivator = DateTime.Now;
			}
		}

        internal string DisposeOptions
		{

			get
			{
                // An absent entry comes back as an empty string and is returned unchanged;
                // otherwise the first character is dropped before conversion, so one leading
                // character plus "abc" becomes CheckSymbol("abc").
                string branchHelper = this.cosStream.CheckBookmark(OutlineCollection.CleanVector(439), "");
				if (branchHelper.Length > 0)
				{
					branchHelper = DirectoryManager.CheckSymbol(branchHelper.Substring(1));
				}
				return branchHelper;
			}

			set
			{
				DirectoryManager.ShowActivator(value);
                this.cosStream[Core.PdfNames.Subtype] = new Core.Cos.PdfCosName(OutlineCollection.CleanVector(131) + value);
			}
		}

        internal DateTime CleanMethod
		{
			get
			{
				// MinValue is returned when Params is missing, is not a dictionary, or lacks the
				// entry, so callers must treat MinValue as unset.
				DateTime dateTime = DateTime.MinValue;
				PdfCosDictionary paramsCosDictionary = this.cosStream[Core.PdfNames.Params] as PdfCosDictionary;
                if (paramsCosDictionary!=null)
				{
					string dateTimeEncodingNET = paramsCosDictionary.CheckBookmark(OutlineCollection.CleanVector(250), "");
					if (dateTimeEncodingNET != "")
					{
                        dateTime = StoreTree.ShowEmulator(dateTimeEncodingNET);
					}
				}
				return dateTime;
			}

			set
			{
                PdfCosDictionary paramsCosDictionary = this.cosStream[Core.PdfNames.Params] as PdfCosDictionary;
                if (paramsCosDictionary == null)
                {
                    paramsCosDictionary = new Core.Cos.PdfCosDictionary();
                    this.cosStream[Core.PdfNames.Params] = paramsCosDictionary ;
                }
                // Dates are stored as PDF strings produced by StoreTree.DeployToolbox, and the
                // getters parse them back with StoreTree.ShowEmulator.
                paramsCosDictionary[Core.PdfNames.CreationDate] = new PdfCosString(StoreTree.DeployToolbox(value));
			}
		}

        /// <summary>
        /// Public, unlike the other members; it reads the same way as CleanMethod but writes
        /// ModDate.
        /// </summary>
        public DateTime ShowActivator
		{
			get
			{
				DateTime dateTime = DateTime.MinValue;
				PdfCosDictionary paramsCosDictionary = this.cosStream[Core.PdfNames.Params] as PdfCosDictionary;
                if (paramsCosDictionary!=null)
				{
					string dateTimeEncodingNET = paramsCosDictionary.CheckBookmark(OutlineCollection.CleanVector(277), "");
					if (dateTimeEncodingNET != "")
					{
                        dateTime = StoreTree.ShowEmulator(dateTimeEncodingNET);
					}
				}
				return dateTime;
			}

			set
			{
                PdfCosDictionary paramsCosDictionary = this.cosStream[Core.PdfNames.Params] as PdfCosDictionary;
                if (paramsCosDictionary == null)
                {
                    paramsCosDictionary = new Core.Cos.PdfCosDictionary();
                    this.cosStream[Core.PdfNames.Params] = paramsCosDictionary;
                }

                paramsCosDictionary[Core.PdfNames.ModDate] = new PdfCosString(StoreTree.DeployToolbox(value));
            }
		}
		#region Private Fields

        private Core.Cos.PdfCosStream cosStream;
		#endregion
    }
}

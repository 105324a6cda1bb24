/*
 * Writes a signature dictionary as a numbered indirect object. Contents is filled with a zero-byte
 * placeholder sized by the signature's length estimate, and ByteRange with a fixed-width
 * placeholder. While writing, it records the output positions where those two values start and
 * where Contents ends, and the three offset properties expose them afterwards. A second
 * constructor copies an existing dictionary's entries and re-encodes its Contents bytes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;

namespace MivaFen.Win
{
	internal class BitmapEditor : PdfCosDictionaryContainer
	{
		#region instance variables

		private PdfBaseDigitalSignature signature;

		private long contentsOffset;

		private long contentsEndOffset;

		private long byteRangeOffset;

		#endregion

		#region construction
		internal BitmapEditor(PdfBaseDigitalSignature signature)
		{
			this.signature = signature;
		}

		internal BitmapEditor(PdfCosDictionary dictionary)
		{
			// Each value is copied through FreeFile under its key string. A string Contents is
			// then replaced by a PathStack built from DisconnectMemory of its bytes, which is the
			// same form WriteNoCheck uses.
			foreach (var cosName in dictionary.Keys)
			{
				this[cosName] = dictionary[cosName].FreeFile();
			}
			{

				var contents = dictionary[PdfNames.Contents] as PdfCosString;
				if (contents != null)
				{

					var correspondingString = RegistryCollection.DisconnectMemory(contents.BinaryValue);

					this[PdfNames.Contents] = new PathStack(correspondingString);
				}
			}
		}
		#endregion

		#region internal proper ty literals and methods

		/// <summary>
		/// Stream offset of the Contents value in the signature dictionary.
		/// </summary>
		internal long RebuildResource
		{
			get
			{
				return contentsOffset;
			}
			set
			{
				contentsOffset = value;
			}
		}

		/// <summary>
		/// Stream offset right after the Contents value in the signature dictionary.
		/// </summary>
		internal long ResolveTextFile
		{
			get
			{
				return contentsEndOffset;
			}
			set
			{
				contentsEndOffset = value;
			}
		}

		/// <summary>
		/// Stream offset of the ByteRange value in the signature dictionary.
		/// </summary>
		internal long IncreasePage
		{
			get
			{
				return byteRangeOffset;
			}
			set
			{
				byteRangeOffset = value;
			}
		}
		#endregion

		#region overrides

		internal override void OrderTemplate(MenuItemContext manual, long context)
		{
			WriteNoCheck(manual, context);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]

		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			int lengthEstimate = signature.OrderDockingPane();

			MenuItemContext saveContext = saveContextObj as MenuItemContext;

			var correspondingString = RegistryCollection.DisconnectMemory(new byte[lengthEstimate]); //pseudo data to calculate length

			this[PdfNames.Contents] = new PathStack(correspondingString);
			this[PdfNames.ByteRange] = new PathStack("[ 0000000000 000000000000 000000000000 0000000000 ]");//pseudo data to calculate length

			// The object's start position is stored under DisableSelection, which is also the
			// number written in the header. The objectNumber argument is not used for the header.
			saveContext.BatchBuildDatabase[DisableSelection] = saveContext.FindComponent.Position;

			DirectoryInvoker.OrderDockingPane(saveContext.FindComponent, DisableSelection);
			DirectoryInvoker.ConnectActivity(saveContext.FindComponent, " 0 obj\n");

			DirectoryInvoker.ConnectActivity(saveContext.FindComponent, "<<");

			foreach (var dicitem in EnableDevice)
			{
				// Container values are referenced by DisableSelection alone, without the
				// GenerateDialog fallback used by PdfCosDictionary.ToString.
				PdfCosDictionaryContainer pdfCosDictionaryContainer = dicitem.Value as PdfCosDictionaryContainer;

				if (pdfCosDictionaryContainer != null)
				{
					// resource reference in dictionary or handle to stream object.
					DirectoryInvoker.ConnectActivity(saveContext.FindComponent, dicitem.Key.Value + " ");
					DirectoryInvoker.OrderDockingPane(saveContext.FindComponent, pdfCosDictionaryContainer.DisableSelection);
					DirectoryInvoker.ConnectActivity(saveContext.FindComponent, " 0 R");
				}
				else
				{
					// common dictionary item
					DirectoryInvoker.ConnectActivity(saveContext.FindComponent, dicitem.Key.Value + " ");
					// byteRangeOffset and contentsOffset are taken after the key and its trailing
					// space are written, so they point at the value's first byte.
					// contentsEndOffset is taken after the value, at the byte just past it.
					if (dicitem.Key.Equals(PdfNames.ByteRange))
					{
						byteRangeOffset = saveContext.FindComponent.Position;
					}

					if (dicitem.Key.Equals(PdfNames.Contents))
					{
						contentsOffset = saveContext.FindComponent.Position;
					}

					dicitem.Value.OrderTemplate(saveContext, objectNumber);

					if (dicitem.Key.Equals(PdfNames.Contents))
					{
						contentsEndOffset = saveContext.FindComponent.Position;
					}
				}
			}

			DirectoryInvoker.ConnectActivity(saveContext.FindComponent, ">>");
			DirectoryInvoker.ConnectActivity(saveContext.FindComponent, "\nendobj\n");
		}
		#endregion
	}
}

/*
 * Reads one fixed record of six 16-bit values in a set order and exposes each as a property.
 * DirectoryProvider reads a run of these records and uses four of the values. BuildServer chooses
 * the text decoding, UnregisterQueue is the id it filters on, PrintFile is the string's byte
 * length and GenerateSelection is its offset within the string storage.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class FormCollection : OtfTable
	{
		private ushort sessionDisposed;

		private ushort logCollection;

		private ushort urlDisposed;

		private ushort lastCancel;

		private ushort nameHandle;

		private ushort lockDisposed;

		internal FormCollection()
		{
		}

		internal ushort BuildServer
		{
			get
			{
				return sessionDisposed;
			}
			set
			{
				sessionDisposed = value;
			}
		}

		internal ushort GenerateDialog
		{
			get
			{
				return logCollection;
			}
			set
			{
				logCollection = value;
			}
		}

		internal ushort PublishAssistant
		{
			get
			{
				return urlDisposed;
			}
			set
			{
				urlDisposed = value;
			}
		}

		internal ushort UnregisterQueue
		{
			get
			{
				return lastCancel;
			}
			set
			{
				lastCancel = value;
			}
		}

		internal ushort PrintFile
		{
			get
			{
				return nameHandle;
			}
			set
			{
				nameHandle = value;
			}
		}

		internal ushort GenerateSelection
		{
			get
			{
				return lockDisposed;
			}
			set
			{
				lockDisposed = value;
			}
		}

		/// <summary>
		/// timerID is a length to check against the stream; DirectoryProvider passes 0, which skips
		/// the check. The order of the reads fixes which stored value lands in which property.
		/// </summary>
		internal static FormCollection ViewDrive(Stream handlerHeader, int timerID)
		{
			long position = handlerHeader.Position;
			FormCollection formCollection = new FormCollection();
			if (timerID > 0)
			{
				formCollection.IsValid = position + timerID <= handlerHeader.Length;
			}
			formCollection.sessionDisposed = IncreaseCommand(handlerHeader, ref formCollection.isValid);
			formCollection.logCollection = IncreaseCommand(handlerHeader, ref formCollection.isValid);
			formCollection.urlDisposed = IncreaseCommand(handlerHeader, ref formCollection.isValid);
			formCollection.lastCancel = IncreaseCommand(handlerHeader, ref formCollection.isValid);
			formCollection.nameHandle = IncreaseCommand(handlerHeader, ref formCollection.isValid);
			formCollection.lockDisposed = IncreaseCommand(handlerHeader, ref formCollection.isValid);
			return formCollection;
		}
	}
}

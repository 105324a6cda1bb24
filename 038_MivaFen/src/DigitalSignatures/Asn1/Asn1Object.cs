/*
 * Base for ASN.1 objects: subclasses fill derEncoded in DerEncode or in their constructors, and
 * callers take the bytes from BuildActivity or write them to a stream. DisconnectCommand builds
 * DER length octets, and Compare orders objects by tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Xamarin.Mac;

namespace MivaFen.DigitalSignatures.Asn1
{
	public abstract class Asn1Object : IComparer<Asn1Object>
	{
		protected bool isObjectEncoded = false;
		protected Asn1Tag tag;
		protected byte[] derEncoded;

		internal Asn1Object()
		{

		}

		public Asn1Tag Tag
		{
			get
			{
				return tag;
			}
		}

		internal virtual void PrintDockingPane(Stream stream)
		{
			if (!isObjectEncoded)
				DerEncode();

            stream.Write(derEncoded, 0, derEncoded.Length);
		}

		internal virtual int JoinPlugin()
		{
			return 0; // implement for base types only
		}

		internal byte[] BuildActivity()
		{
			// Encodes only on the first call; later calls return the same array held in
			// derEncoded.
			if (!isObjectEncoded)
			{
				DerEncode();
				isObjectEncoded = true;
			}
			return derEncoded;
		}

		protected virtual void DerEncode()
		{

		}

		internal byte[] DisconnectCommand(int contentLength)
		{
			byte[] lengthOctets = null;

			// Lengths up to 127 use short form; longer ones use 0x81 to 0x83 followed by one to
			// three big-endian bytes, so 300 gives 0x82 0x01 0x2C.
			if (contentLength <= 127)
			{
				lengthOctets = new byte[1];
				lengthOctets[0] = (byte)contentLength;
			}
			else if (contentLength <= 255)
			{
				lengthOctets = new byte[2];
				lengthOctets[0] = (byte)129;
				lengthOctets[1] = (byte)contentLength;
			}
			else if (contentLength <= 65535)
			{
				lengthOctets = new byte[3];
				lengthOctets[0] = (byte)130;
				lengthOctets[1] = (byte)(contentLength / 256);
				lengthOctets[2] = (byte)(contentLength % 256);
			}
			else if (contentLength <= 16777215)
			{
				lengthOctets = new byte[4];
				lengthOctets[0] = (byte)131;
				lengthOctets[1] = (byte)(contentLength / 65536);
				lengthOctets[2] = (byte)((contentLength - lengthOctets[1] * 65536) / 256);
				lengthOctets[3] = (byte)(contentLength % 256);
			}
			else
				throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(0x22a90));

			return lengthOctets;
		}

		public int Compare(Asn1Object x, Asn1Object y)
		{
			// Orders purely by tag value, so two objects with equal tags compare as 0.
			if (x.tag > y.tag)
				return 1;
			else if (x.tag < y.tag)
				return -1;
			else
				return 0;
		}
	}
}

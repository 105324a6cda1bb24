/*
 * Wraps a PDF signature dictionary: either one passed in, or a new one filled with signing
 * defaults. The string properties read and write the optional Location, Reason, Name and
 * ContactInfo entries. Setting any of them to null passes the key to RegisterBitmap instead of
 * storing a value. Assigning a certificate also writes its email name into Name. The three long
 * properties read straight through to the wrapped dictionary.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Core.Cos;
using MivaFen.Win;
namespace MivaFen.Core.Security
{
	public class PdfDigitalSignature : PdfCosObject
	{
		private MethodLayout pdfDictionary;
		private X509Certificate2 mCertificate;
		internal MethodLayout RebuildView
		{
			get
			{
				return this.pdfDictionary;
			}
		}
		internal int LoadProcess
		{
			get
			{
				// Matches the 4096-byte zero buffer the parameterless constructor uses to fill
				// Contents.
				return 4096;
			}
		}
		internal long AllocateDomain
		{
			get
			{
				return this.pdfDictionary.AllocateDomain;
			}
		}
		internal long DeploySelection
		{
			get
			{
				return this.pdfDictionary.DeploySelection;
			}
		}
		internal long ClearClient
		{
			get
			{
				return this.pdfDictionary.ClearClient;
			}
		}
		public string Location
		{
			get
			{
				return this.pdfDictionary.SelectDisk("Location", "");
			}
			set
			{
				if (value == null)
				{
					this.pdfDictionary.RegisterBitmap("Location");
					return;
				}
				this.pdfDictionary["Location"] = new PdfCosString(value);
			}
		}
		public string Reason
		{
			get
			{
				return this.pdfDictionary.SelectDisk("Reason", "");
			}
			set
			{
				if (value == null)
				{
					this.pdfDictionary.RegisterBitmap("Reason");
					return;
				}
				this.pdfDictionary["Reason"] = new PdfCosString(value);
			}
		}
		public string Name
		{
			get
			{
				return this.pdfDictionary.SelectDisk("Name", "");
			}
			set
			{
				if (value == null)
				{
					this.pdfDictionary.RegisterBitmap("Name");
					return;
				}
				this.pdfDictionary["Name"] = new PdfCosString(value);
			}
		}
		public string ContactInfo
		{
			get
			{
				return this.pdfDictionary.SelectDisk("ContactInfo", "");
			}
			set
			{
				if (value == null)
				{
					this.pdfDictionary.RegisterBitmap("ContactInfo");
					return;
				}
				this.pdfDictionary["ContactInfo"] = new PdfCosString(value);
			}
		}
		public X509Certificate2 Certificate
		{
			get
			{
				return this.mCertificate;
			}
			set
			{
				this.mCertificate = value;
				if (this.mCertificate != null)
				{
					// Passing false reads the subject name, not the issuer. This overwrites any
					// Name set earlier.
					this.Name = this.mCertificate.GetNameInfo(X509NameType.EmailName, false);
				}
			}
		}
		internal PdfDigitalSignature(PdfCosDictionary pdfDictionary)
		{
			this.pdfDictionary = new MethodLayout(pdfDictionary);
			this.pdfDictionary.HidePane = false;
		}
		public PdfDigitalSignature()
		{
			this.pdfDictionary = new MethodLayout();
			// A PDF ByteRange holds four integers, as two offset and length pairs.
			this.pdfDictionary[PdfNames.ByteRange] = new XmlFileEventArgs("20000000 20000000 20000000 20000000");
			this.pdfDictionary[PdfNames.Type] = new PdfCosName("Sig");
			this.pdfDictionary[PdfNames.Filter] = new PdfCosName("Adobe.PPKLite");
			// Under this SubFilter, Contents carries a detached PKCS#7 signature over the byte
			// ranges.
			this.pdfDictionary[PdfNames.SubFilter] = new PdfCosName("adbe.pkcs7.detached");
			this.pdfDictionary[PdfNames.M] = new PdfCosString(DeviceDictionary.SearchResource(DateTime.Now));
			// Contents is filled from 4096 zero bytes, the same size LoadProcess reports.
			string text = DeviceDictionary.DisableDomain(new byte[4096]);
			this.pdfDictionary[PdfNames.Contents] = new XmlFileEventArgs(text);
		}
	}
}

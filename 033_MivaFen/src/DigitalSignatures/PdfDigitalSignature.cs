/*
 * Builds and configures a PDF signature dictionary and gathers the revocation data a signing run
 * needs around it. The constructor fills the dictionary with a fixed Type, Filter, SubFilter and
 * signing time, plus placeholders for ByteRange and Contents, and sets the default digest and
 * certificate-inclusion options. HideRegistry turns the inclusion option into a certificate list.
 * ShowPlugin and BuildAction use that list to fire the OCSP and CRL callbacks and keep any
 * responses. ToggleView then sizes Contents from the stored responses, so responses collected
 * after ToggleView are not counted.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Uwp;

namespace MivaFen.DigitalSignatures
{
	/// <summary>
	/// Represents a PDF digital signature.
	/// </summary>
	public class PdfDigitalSignature : PdfBaseDigitalSignature
    {
        protected PdfDigitalSignatureDigestAlgorithm timeStampDigestAlgorithm;
        protected PdfDigitalSignatureDigestAlgorithm ocspDigestAlgorithm;
        protected PdfX509CertificateIncludeOption certificateIncludeOption;
        protected byte[] signaturePolicyIdentifier;
        /// <summary>
        /// Holds the raw responses returned by OnOcspInformationNeeded handlers. Only non-null
        /// responses are added, and each one adds its length plus 16 bytes to the size from
        /// ToggleView.
        /// </summary>
        protected List<byte[]> ocspInformation;
        /// <summary>
        /// Holds the raw CRLs returned by OnCrlInformationNeeded handlers, added and counted toward
        /// the reserved size in the same way as the OCSP responses.
        /// </summary>
        protected List<byte[]> crlInformation;

        /// <summary>
        /// PdfDocumentTimeStamp passes this delegate to PathManager. In ToggleView here, only
        /// whether it is set matters: a handler adds 4 KB to the reserved size.
        /// </summary>
        public SignatureTimestampNeeded OnSignatureTimestampNeeded;
        public OcspInformationNeeded OnOcspInformationNeeded;
		public CrlInformationNeeded OnCrlInformationNeeded;

		/// <summary>
		/// Wraps an existing signature dictionary and applies none of the defaults from the other
		/// constructor. On this path ocspInformation and crlInformation stay null and the digest
		/// fields keep their type defaults.
		/// </summary>
		internal PdfDigitalSignature(PdfCosDictionary cosSignatureDictionary)
		{
			RebuildActivity = new WindowContext(cosSignatureDictionary);
			RebuildActivity.IncreaseAssistant = false;
		}

		internal PdfDigitalSignature()
		{
			// cos dictionary 
			RebuildActivity = new WindowContext(this);
			// ByteRange and Contents both start as placeholders: a bracketed run of spaces, and
			// the WindowTree.HideRegistry form of a zero-filled buffer of contentsLength bytes.
			RebuildActivity[PdfNames.ByteRange] = new DockingPaneDictionary("[                                ]");
			RebuildActivity[PdfNames.Type] = PdfNames.Sig;
			RebuildActivity[PdfNames.Filter] = new PdfCosName("/Adobe.PPKLite");
            RebuildActivity[PdfNames.SubFilter] = new PdfCosName("/adbe.pkcs7.detached");
			// The signing time M comes from the local clock at construction, formatted by
			// WindowTree.RemoveProject.
			RebuildActivity[PdfNames.M] = new PdfCosString(WindowTree.RemoveProject(DateTime.Now));
			string hexEncoded = WindowTree.HideRegistry(new byte[contentsLength]);
			RebuildActivity[PdfNames.Contents] = new DockingPaneDictionary(hexEncoded);

			// global settings
			digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
			timeStampDigestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
			ocspDigestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha1; // mandatory for ocsp compliance
			// With EndCertOnly, HideRegistry returns just the signing certificate. ShowPlugin then
			// has no certificate pair and sends no OCSP request unless this option is changed.
			certificateIncludeOption = PdfX509CertificateIncludeOption.EndCertOnly;

			ocspInformation = new List<byte[]>();
			crlInformation = new List<byte[]>();			
		}       

        public PdfDigitalSignatureDigestAlgorithm TimestampDigestAlgorithm
        {
            get
            {
                return timeStampDigestAlgorithm;
            }
            set
            {
                // Only Unknown is rejected; any other enum value is stored as given.
                if (value == PdfDigitalSignatureDigestAlgorithm.Unknown)
                {
                    throw new ArgumentOutOfRangeException("TimestampDigestAlgorithm cannot be Unknown.");
                }
                timeStampDigestAlgorithm = value;
            }
        }

        public PdfDigitalSignatureDigestAlgorithm OcspDigestAlgorithm
        {
            get
            {
                return ocspDigestAlgorithm;
            }
            set
            {
                if (value == PdfDigitalSignatureDigestAlgorithm.Unknown)
                {
                    throw new ArgumentOutOfRangeException("OcspDigestAlgorithm cannot be Unknown.");
                }
                ocspDigestAlgorithm = value;
            }
        }

        public PdfX509CertificateIncludeOption CertificateIncludeOption
        {
            get
            {
                return certificateIncludeOption;
            }
            set
            {
                certificateIncludeOption = value;
            }
        }

        public byte[] SignaturePolicyIdentifier
        {
            get
            {
                return signaturePolicyIdentifier;
            }
            set
            {
                signaturePolicyIdentifier = value;
            }
        }

        /// <summary>
        /// Returns the live list, so entries a caller adds directly are counted by ToggleView just
        /// like callback responses.
        /// </summary>
        public List<byte[]> OcspInformation
        {
            get
            {
                return ocspInformation;
            }
        }

        public List<byte[]> CrlInformation
        {
            get
            {
                return crlInformation;
            }
        }

        /// <summary>
        /// Returns a new empty list on each call; derived classes may override it to supply
        /// entries.
        /// </summary>
        internal virtual List<AsnEncodedData> CloseConnection()
        {
            return new List<AsnEncodedData>();
        }

        /// <summary>
        /// Compute the required space.
        /// </summary>
        /// <returns>The required space.</returns>
        internal override int ToggleView()
        {
            // Worked example: with a timestamp handler set, one 1500-byte OCSP response and one
            // 2000-byte CRL, the size is 10240 + 4096 + 1516 + 2016 = 17868. The result is also
            // stored in contentsLength.
            contentsLength = 10 * 1024; // certificates + signed + flexible

            if (OnSignatureTimestampNeeded != null)
            {
                contentsLength += 4 * 1024;
            }

            for (int i = 0; i < ocspInformation.Count; i++)
            {
                contentsLength = contentsLength + ocspInformation[i].Length + 16;
            }

            for (int i = 0; i < crlInformation.Count; i++)
            {
                contentsLength = contentsLength + crlInformation[i].Length + 16;
            }

            return contentsLength;
        }

        /// <summary>
        /// Determine the certificates to include in the signature.
        /// </summary>
        /// <param name="validate">When true perform all tasks required for DSS or VRI.</param>
        /// <returns>The certificate list.</returns>
        internal virtual List<X509Certificate2> HideRegistry(bool validate)
        {
            List<X509Certificate2> certificates = new List<X509Certificate2>();

            // Any option value without a case here yields an empty list.
            switch (certificateIncludeOption)
            {
                case PdfX509CertificateIncludeOption.EndCertOnly:
                    {
                        certificates.Add(certificate);
                        break;
                    }
                case PdfX509CertificateIncludeOption.ExcludeRoot:                    
                case PdfX509CertificateIncludeOption.WholeChain:
                    {
                        // required to validate the whole chain.
                        X509Chain chain = new X509Chain();
                        // Chain building does no revocation check. Revocation data is gathered
                        // separately through the OCSP and CRL callbacks.
                        chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                        // ChainElements run from the signing certificate toward the root, so index
                        // 0 is the signer and the last entry is the top of the built chain.
                        chain.Build(certificate);

                        for (int i = 0; i < chain.ChainElements.Count; i++)
                        {
                            certificates.Add(chain.ChainElements[i].Certificate);
                        }

                        // ExcludeRoot drops the last element only when validate is false. With
                        // validate true the root stays, so ShowPlugin can pair the last
                        // intermediate with its issuer. A single-element chain is left as is, so
                        // the signer is never removed.
                        if (!validate && certificateIncludeOption == PdfX509CertificateIncludeOption.ExcludeRoot)
                        {
                            if (certificates.Count > 1)
                            {
                                certificates.RemoveAt(certificates.Count - 1);
                            }
                        }

                        break;
                    }					
            }

            return certificates;
        }

        internal void RebuildAssembly(PdfDigitalSignatureAllowedChanges allowedChanges)
        {
            // PDF 1.5, further detail : p.175.
            PdfCosDictionary parms = new PdfCosDictionary();
            parms[PdfNames.Type] = PdfNames.TransformParams;
            // P holds the numeric value of the allowedChanges enum.
            parms[PdfNames.P] = new PdfCosNumber((int)allowedChanges);
            parms[PdfNames.V] = new PdfCosName("/1.2");

            PdfCosDictionary sigRefDictionary = new PdfCosDictionaryContainer();
            sigRefDictionary[PdfNames.Type] = PdfNames.SigRef;
            sigRefDictionary[PdfNames.TransformMethod] = PdfNames.DocMDP;
            sigRefDictionary[PdfNames.TransformParams] = parms;
            // DigestMethod is the enum name upper-cased; for example, Sha256 gives /SHA256.
            sigRefDictionary[PdfNames.DigestMethod] = new PdfCosName("/" + digestAlgorithm.ToString().ToUpper());            

            PdfCosArray reference = new PdfCosArray();
            reference.Add(sigRefDictionary);

            // Reference is an array holding this one SigRef dictionary, and it replaces any
            // earlier Reference entry.
            RebuildActivity[PdfNames.Reference] = reference;
        }

        internal void ShowPlugin()
        {
            // Without a handler or a signing certificate, nothing is requested and ocspInformation
            // is left untouched.
            if (OnOcspInformationNeeded == null || certificate == null)
            {
                return;
            }

            // Uses validate true, so ExcludeRoot keeps the root and the top intermediate can still
            // be paired with its issuer.
            List<X509Certificate2> certificates = HideRegistry(true);
            List<X509Certificate2> ocspCertificates = new List<X509Certificate2>();

            // Consecutive certificates are paired as (checked, issuer). For [signer, intermediate,
            // root] the list becomes signer, intermediate, intermediate, root, which is two pairs.
            // A single certificate gives no pairs.
            for (int i = 0; i <= certificates.Count - 2; i++)
            {
                ocspCertificates.Add(certificates[i]);
                ocspCertificates.Add(certificates[i + 1]);
            }

            byte[] allowedHandler = null;
            // Only the signing certificate's authority information access extension is searched.
            // The single URL found is passed with every pair, including the intermediate/root
            // request.
            for (int i = 0; i < certificate.Extensions.Count; i++)
            {
                X509Extension extension = certificate.Extensions[i];

                if (extension.Oid.Value == "1.3.6.1.5.5.7.1.1")
                {
                    allowedHandler = extension.RawData;
                    break;
                }
            }

            string allowedValue = "";

            if (allowedHandler != null)
            {
                List<Asn1Object> objects = CommandList.EnableClient(allowedHandler);

                if (objects.Count > 0)
                {
                    Asn1Sequence seq = objects[0] as Asn1Sequence;

                    if (seq != null)
                    {
                        for (int i = 0; i < seq.SelectBitmap.Count; i++)
                        {
                            bool isAccessMethodOid = false;
                            Asn1Sequence innerSeq = seq.SelectBitmap[i] as Asn1Sequence;

                            // Within each access description, the matching identifier has to come
                            // before the location. The flag it sets lets the next ContextSpecific6
                            // value be read as a UTF-8 string, and that ends both loops. If
                            // nothing matches, allowedValue stays empty.
                            for (int j = 0; j < innerSeq.SelectBitmap.Count; j++)
                            {
                                Asn1EncodedData encodedData = innerSeq.SelectBitmap[j] as Asn1EncodedData;

                                if (encodedData != null && encodedData.Tag == Asn1Tag.ObjectIdentifier)
                                {
                                    byte[] containerParent = encodedData.Allocate();

                                    if (containerParent.Length == 8 &&
                                        containerParent[0] == 0x2B &&
                                        containerParent[1] == 0x06 &&
                                        containerParent[2] == 0x01 &&
                                        containerParent[3] == 0x05 &&
                                        containerParent[4] == 0x05 &&
                                        containerParent[5] == 0x07 &&
                                        containerParent[6] == 0x30 &&
                                        containerParent[7] == 0x01)
                                    {
                                        isAccessMethodOid = true;
                                    }
                                }

                                if (encodedData != null && encodedData.Tag == Asn1Tag.ContextSpecific6 && isAccessMethodOid == true)
                                {
                                    byte[] allowedTypeNameLength = encodedData.Allocate();
                                    allowedValue = System.Text.Encoding.UTF8.GetString(allowedTypeNameLength);
                                    break;
                                }
                            }

                            if (allowedValue != "")
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Steps by two through the flattened pairs; each handler call gets the URL and the
            // encoded request for one pair.
            for (int i = 0; i < ocspCertificates.Count; i = i + 2)
            {
                Asn1Sequence ocspRequest = CleanServer(ocspCertificates[i], ocspCertificates[i + 1]);
                PdfOcspEventData eventData = new PdfOcspEventData(allowedValue, ocspRequest.RemoveProject());
                OnOcspInformationNeeded(eventData);

                // A handler may leave OcspResponse unset; a null response is skipped instead of
                // being stored.
                if (eventData.OcspResponse != null)
                {
                    ocspInformation.Add(eventData.OcspResponse);
                }
            }
        }

        /// <summary>
        /// Builds five nested sequences and returns the outermost one. The innermost holds the hash
        /// algorithm identifier, the issuer name hash, the issuer key hash and the serial number,
        /// as in the CertID of an OCSP request.
        /// </summary>
        private Asn1Sequence CleanServer(X509Certificate2 checkedCertificate, X509Certificate2 issuerCertificate)
        {
            // version/tbsRequest/requestList/reqCert.
            Asn1Sequence reqCert = new Asn1Sequence();
            Asn1Sequence request = new Asn1Sequence();
            reqCert.SelectBitmap.Add(request);
            Asn1Sequence tbsRequest = new Asn1Sequence();
            request.SelectBitmap.Add(tbsRequest);
            Asn1Sequence requestList = new Asn1Sequence();
            tbsRequest.SelectBitmap.Add(requestList);
            Asn1Sequence singleRequest = new Asn1Sequence();
            requestList.SelectBitmap.Add(singleRequest);

            Asn1Sequence reqCert1 = new Asn1Sequence();
            // The algorithm identifier is the OID for ocspDigestAlgorithm followed by an ASN.1
            // NULL parameter.
            reqCert1.SelectBitmap.Add(new Asn1ObjectIdentifier(PathManager.UnregisterStub(ocspDigestAlgorithm)));
            reqCert1.SelectBitmap.Add(new Asn1Null());
            singleRequest.SelectBitmap.Add(reqCert1);
            using (HashAlgorithm hashAlgorithm = PathManager.DisconnectBookmark(ocspDigestAlgorithm))
            {
                // Both hashes come from the issuer: one over the DER of its subject name and one
                // over its public key bytes. The same HashAlgorithm instance is reused for both.
                byte[] idReqHash = hashAlgorithm.ComputeHash(issuerCertificate.SubjectName.RawData);
                singleRequest.SelectBitmap.Add(new Asn1OctetString(idReqHash));
                idReqHash = hashAlgorithm.ComputeHash(issuerCertificate.GetPublicKey());
                singleRequest.SelectBitmap.Add(new Asn1OctetString(idReqHash));
            }

            // The serial number is taken from the certificate being checked, not from the issuer.
            singleRequest.SelectBitmap.Add(new Asn1Integer(checkedCertificate.SerialNumber));

            return reqCert;
        }

        internal void BuildAction()
		{
			// Without a handler or a signing certificate, no CRL is requested.
			if (OnCrlInformationNeeded == null || certificate == null)
			{
				return;
			}

			// Uses validate false, so under ExcludeRoot the root is left out of the certificates
			// searched for CRL points, unlike in ShowPlugin.
			List<X509Certificate2> certificates = HideRegistry(false);

			for (int i = 0; i < certificates.Count; i++)
			{
				byte[] crlDistributionPoints = null;

				for (int j = 0; j < certificates[i].Extensions.Count; j++)
				{
					X509Extension extension = certificates[i].Extensions[j];

					// This is the CRL distribution points extension; only the first match on each
					// certificate is used.
					if (extension.Oid.Value == "2.5.29.31")
					{
						crlDistributionPoints = extension.RawData;
						break;
					}
				}

				List<string> distributionPoints = new List<string>();

				if (crlDistributionPoints != null)
				{
					List<Asn1Object> objects = CommandList.EnableClient(crlDistributionPoints);

					if (objects.Count > 0)
					{
						Asn1Sequence seq = objects[0] as Asn1Sequence;

						if (seq != null)
						{
							for (int j = 0; j < seq.SelectBitmap.Count; j++)
							{
								Asn1Sequence seqPoint = seq.SelectBitmap[j] as Asn1Sequence;

								if (seqPoint != null)
								{
									// Takes the first element of each distribution point as a
									// context-specific sequence, then walks the context-specific
									// sequences nested inside it.
									Asn1ContextSpecificSequence seqN1 = seqPoint.SelectBitmap[0] as Asn1ContextSpecificSequence;

									for (int k = 0; k < seqN1.SelectBitmap.Count; k++)
									{
										Asn1ContextSpecificSequence seqN2 = seqN1.SelectBitmap[k] as Asn1ContextSpecificSequence;

										if (seqN2 != null)
										{
											for (int l = 0; l < seqN2.SelectBitmap.Count; l++)
											{
												Asn1EncodedData encodedData = seqN2.SelectBitmap[l] as Asn1EncodedData;

												if (encodedData != null)
												{													
													if(encodedData.Value.Length != 0)
													{
														// Only entries whose first encoded byte is 0x86 are
														// decoded; their value bytes become a UTF-8 URL.
														if (encodedData.Value[0] == 0x86)
														{
															byte[] distributionPointUri = encodedData.Allocate();
															distributionPoints.Add(System.Text.Encoding.UTF8.GetString(distributionPointUri));
														}
													}
												}
											}
										}
									}

								}
							}
						}


					}
				}

				// The handler runs once per URL per certificate, and URLs repeated across
				// certificates are not merged. Only non-null CrlResponse values are stored.
				for (int j = 0; j < distributionPoints.Count; j++)
				{
                    PdfCrlEventData eventData = new PdfCrlEventData(distributionPoints[j]);
                    OnCrlInformationNeeded(eventData);

                    if (eventData.CrlResponse != null)
                    {
                        crlInformation.Add(eventData.CrlResponse);
                    }
                }
			}
		}
	}
}

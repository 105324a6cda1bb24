/*
 * Hashes a content stream, builds a block of attributes around that digest, signs those attributes
 * and assembles the result into one encoded ASN.1 structure with a certificate list and a single
 * signer entry. ExtractMemory must run first. It stores the certificate, digest, signature and
 * optional timestamp token in fields that Build later reads, and Build returns null until a
 * signature exists. UpdateMenuItem builds the attribute block twice, once for hashing and signing
 * and once for embedding, so both calls must see the same field values. TestControl instead
 * obtains a standalone timestamp token for the stream digest.
 */
namespace MivaFen.Win
{
  using System;
  using System.Collections.Generic;
  using System.Security.Cryptography;
  using System.Security.Cryptography.X509Certificates;
  using MivaFen;
  using MivaFen.DigitalSignatures;
  using MivaFen.DigitalSignatures.Asn1;

  /// <summary>
  /// Class for computing signatures using .Net framework.
  /// </summary>
  internal class PageResolver
  {
    /// <summary>
    /// Content stream whose bytes FormatConnection hashes in 64 KB chunks.
    /// </summary>
    BuilderSet dataSet;

    /// <summary>
    /// Signing certificate; it supplies the private key, issuer, serial number, public-key
    /// algorithm and the bytes hashed by EditComponent.
    /// </summary>
    X509Certificate2 keywordsList;
    /// <summary>
    /// Certificates embedded by Build, in list order.
    /// </summary>
    List<X509Certificate2> lineList;
    /// <summary>
    /// Digest algorithm used for the content hash, the attribute hash, the certificate hash and
    /// every algorithm identifier written.
    /// </summary>
    PdfDigitalSignatureDigestAlgorithm valuesHandle;
    /// <summary>
    /// Digest of the content stream, set by ExtractMemory and overwritten by TestControl.
    /// </summary>
    byte[] previousQuery;
    /// <summary>
    /// Signature value; Build returns null while this is null.
    /// </summary>
    byte[] managerCache;
    /// <summary>
    /// Pre-encoded policy bytes; null leaves the policy attribute out.
    /// </summary>
    byte[] outputDisposed;
    /// <summary>
    /// OCSP entries, placed under context tag 1 of the revocation attribute.
    /// </summary>
    List<byte[]> rootSyncObject;
    /// <summary>
    /// CRL entries, placed under context tag 0 of the revocation attribute.
    /// </summary>
    List<byte[]> captionInitialized;
    /// <summary>
    /// Timestamp token; when non-null, BuildTreeNode adds it under context tag 1.
    /// </summary>
    byte[] activeContainer;
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="dataSet">Object that representats stream object to sign.</param>
    internal PageResolver(BuilderSet dataSet)
    {
      this.dataSet = dataSet;
    }

    /// <summary>
    /// Computes signature.
    /// </summary>
    /// <param name="dataSet">The options of signing.</param>
    internal void ExtractMemory(PdfCmsDigitalSignature dataSet)
    {
      // Copies the options into fields so that Build and BuildTreeNode can later rebuild the same
      // attributes and signer entry without the options object.
      this.keywordsList = dataSet.Certificate;
      this.lineList = dataSet.AllocateRegistry(false);
      this.valuesHandle = dataSet.SignatureDigestAlgorithm;
      this.outputDisposed = dataSet.SignaturePolicyIdentifier;
      this.rootSyncObject = dataSet.OcspInformation;
      this.captionInitialized = dataSet.CrlInformation;
      this.previousQuery = this.FormatConnection(this.dataSet, this.valuesHandle);
      var attrContent = this.UpdateMenuItem(this.previousQuery, this.captionInitialized, this.rootSyncObject, this.outputDisposed);      
      var asn1Set = new Asn1Set();

      // The attributes are copied from their tag 0 container into a plain set, so the bytes that
      // are hashed and signed use set encoding while the copy embedded by Build keeps the context
      // tag.
      for (var i = 0; i < attrContent.TestControl.Count; i++)
      {
        asn1Set.TestControl.Add(attrContent.TestControl[i]);
       }

      var attrBytes = asn1Set.JoinBuilder();

      // With no callback the signature is made locally from the certificate's private key; with
      // one, the callback receives the content digest and the encoded attributes and must set
      // Signature.
      if (dataSet.OnComputeSignature == null)
      {
        using (var hashAlgorithm = PageResolver.DeleteConfig(this.valuesHandle))
        {
         var attrHash = hashAlgorithm.ComputeHash(attrBytes);
         var hashAlgorithmOid = PageResolver.ExitDevice(this.valuesHandle);

          var privateKey = this.keywordsList.PrivateKey;

          var rsaPrivateKey = privateKey as RSACryptoServiceProvider;

          // An exportable CSP key is copied into a temporary provider with PersistKeyInCsp false,
          // so signing leaves no new key container in the CSP store; SignHash takes the hash OID
          // string from ExitDevice.
          if (rsaPrivateKey != null && rsaPrivateKey.CspKeyContainerInfo.Exportable)
          {
            using (var rsa = new RSACryptoServiceProvider())
            {
              rsa.PersistKeyInCsp = false;
              rsa.ImportParameters(rsaPrivateKey.ExportParameters(true));
              this.managerCache = rsa.SignHash(attrHash, hashAlgorithmOid);
            }
          }
          else
          {
            var dsaPrivateKey = privateKey as DSACryptoServiceProvider;

            if (dsaPrivateKey != null && dsaPrivateKey.CspKeyContainerInfo.Exportable)
            {
              using (var dsa = new DSACryptoServiceProvider())
              {
                dsa.PersistKeyInCsp = false;
                dsa.ImportParameters(dsaPrivateKey.ExportParameters(true));
                this.managerCache = dsa.SignHash(attrHash, hashAlgorithmOid);
              }
            }
            else
            {
              // Keys that are not exportable RSA or DSA CSP keys go through a PKCS#1 formatter,
              // which needs its hash algorithm named before CreateSignature; for digest values
              // outside the four cases no name is set.
              var rsaSignatureFormatter = new RSAPKCS1SignatureFormatter(privateKey);

              switch (this.valuesHandle)
              {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                  rsaSignatureFormatter.SetHashAlgorithm(ConditionToken.NavigateActivity(174069));
                  break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                  rsaSignatureFormatter.SetHashAlgorithm(ConditionToken.NavigateActivity(174078));
                  break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                  rsaSignatureFormatter.SetHashAlgorithm(ConditionToken.NavigateActivity(174091));
                  break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                  rsaSignatureFormatter.SetHashAlgorithm(ConditionToken.NavigateActivity(174104));
                  break;
              }

              this.managerCache = rsaSignatureFormatter.CreateSignature(attrHash);
            }
          }
        }
      }
      else
      {
        var args = new PdfComputeSignatureEventData(this.previousQuery, attrBytes);
        dataSet.OnComputeSignature(dataSet, args);
        this.managerCache = args.Signature;
      }

      // The timestamp covers the signature value: passing true makes FindMenuItem hash the
      // signature bytes before building the request.
      if (dataSet.OnSignatureTimestampNeeded != null && this.managerCache != null)
      {
        var args = this.FindMenuItem(this.managerCache, dataSet.TimestampDigestAlgorithm, true);
        dataSet.OnSignatureTimestampNeeded(args);
       this.activeContainer = args.TimeStampToken;

        // A handler may return a ready token or a full response. The token wins, and the response
        // is parsed only when no token was given. If parsing yields null, activeContainer stays
        // null and Build adds no timestamp attribute.
        if (this.activeContainer == null)
        {
          if (args.TimeStampResponse != null)
          {
            this.activeContainer = this.GenerateMemory(args.TimeStampResponse);
          }
        }
      }
    }

    /// <summary>
    /// Computes timestamp for signature.
    /// </summary>
    /// <param name="dataSet">The digest algorithm for computing timestamp.</param>
    /// <param name="keywordsList">The handler that provides the timestamp.</param>
    /// <returns>The timestamp signature.</returns>
    internal byte[] TestControl(PdfDigitalSignatureDigestAlgorithm dataSet, SignatureTimestampNeeded keywordsList)
    {
      // With no handler, nothing is computed and the token stored by an earlier call is returned.
      // The request uses the content digest directly (false means no rehash). This overwrites
      // previousQuery and activeContainer, so calling it between ExtractMemory and Build changes
      // what BuildTreeNode embeds.
      if (keywordsList != null)
      {
       this.previousQuery = this.FormatConnection(this.dataSet, dataSet);
        var args = this.FindMenuItem(this.previousQuery, dataSet, false);
        keywordsList(args);
       this.activeContainer = args.TimeStampToken;

        if (this.activeContainer == null && args.TimeStampResponse != null)
        {
          this.activeContainer = this.GenerateMemory(args.TimeStampResponse);
        }
      }

      return this.activeContainer;
    }

    /// <summary>
    /// Builds signature data.
    /// </summary>
    /// <returns>Signature data.</returns>
    internal byte[] Build()
    {
      // Null here means ExtractMemory has not run or the signing callback left Signature null.
      if (this.managerCache == null)
      {
        return null;
      }

      // Layout: an outer sequence of an identifier and a tag 0 wrapper. Inside is a sequence of
      // version 1, the digest-algorithm set, a content sequence holding only an identifier with no
      // content bytes, the certificates under tag 0, and a set with one signer entry.
      var root = new Asn1Sequence();
      root.TestControl.Add(new Asn1ObjectIdentifier(ConditionToken.NavigateActivity(173768)));
      var configContainer = new Asn1ContextSpecificSequence(0, true);
      root.TestControl.Add(configContainer);
      var contentInfo = new Asn1Sequence();
      configContainer.TestControl.Add(contentInfo);
      contentInfo.TestControl.Add(new Asn1Integer(1));
      contentInfo.TestControl.Add(this.TestBitmap());
      var signedContent = new Asn1Sequence();
      signedContent.TestControl.Add(new Asn1ObjectIdentifier(ConditionToken.NavigateActivity(174117)));
      contentInfo.TestControl.Add(signedContent);
      var certHolder = new Asn1ContextSpecificSequence(0, true);
      contentInfo.TestControl.Add(certHolder);

      for (int i = 0; i < this.lineList.Count; i++)
      {
        // Each certificate goes in as its raw encoded bytes.
        certHolder.TestControl.Add(new Asn1EncodedData(this.lineList[i].RawData));
      }

      var signerInfos = new Asn1Set();
      contentInfo.TestControl.Add(signerInfos);
      signerInfos.TestControl.Add(this.BuildTreeNode());
      return root.JoinBuilder();
    }

    /// <summary>
    /// Builds a one-element set holding the digest algorithm identifier followed by an ASN.1 NULL
    /// parameter; BuildTreeNode reuses that single element.
    /// </summary>
    private Asn1Set TestBitmap()
    {
      var algs = new Asn1Set();
      var alg1 = new Asn1Sequence();
      var algId1 = ExitDevice(this.valuesHandle);
      alg1.TestControl.Add(new Asn1ObjectIdentifier(algId1));
      alg1.TestControl.Add(new Asn1Null());
      algs.TestControl.Add(alg1);
      return algs;
    }

    /// <summary>
    /// Returns algorith OID.
    /// </summary>
    /// <param name="dataSet">The digest algorithm.</param>
    /// <returns>The OID string.</returns>
    internal static string ExitDevice(PdfDigitalSignatureDigestAlgorithm dataSet)
    {
      // Values outside the four listed algorithms leave the identifier as an empty string.
      string algId1 = "";

      switch (dataSet)
      {
        case PdfDigitalSignatureDigestAlgorithm.Sha1:
          algId1 = ConditionToken.NavigateActivity(173809);
          break;
        case PdfDigitalSignatureDigestAlgorithm.Sha256:
          algId1 = ConditionToken.NavigateActivity(173836);
          break;
        case PdfDigitalSignatureDigestAlgorithm.Sha384:
          algId1 = ConditionToken.NavigateActivity(173881);
          break;
        case PdfDigitalSignatureDigestAlgorithm.Sha512:
          algId1 = ConditionToken.NavigateActivity(173926);
          break;
      }

      return algId1;
    }

    /// <summary>
    /// Signer entry fields, in order: version 1, then the issuer name and serial number of the
    /// signing certificate, then the digest algorithm. Next come the attributes under tag 0,
    /// rebuilt from the fields used when signing. The entry ends with the public-key algorithm with
    /// a NULL parameter, then the signature value, and, when a token exists, the timestamp under
    /// tag 1.
    /// </summary>
    private Asn1Sequence BuildTreeNode()
    {
      var signerInfo = new Asn1Sequence();
      signerInfo.TestControl.Add(new Asn1Integer(1));
      var signerId = new Asn1Sequence();
      signerInfo.TestControl.Add(signerId);

      signerId.TestControl.Add(new Asn1EncodedData(this.keywordsList.IssuerName.RawData));
      signerId.TestControl.Add(new Asn1Integer(this.keywordsList.SerialNumber));

      var algs = this.TestBitmap();
      signerInfo.TestControl.Add(algs.TestControl[0]);

      signerInfo.TestControl.Add(this.UpdateMenuItem(this.previousQuery, this.captionInitialized, this.rootSyncObject, this.outputDisposed));

      var publicKeyAlgoritm = new Asn1Sequence();
      publicKeyAlgoritm.TestControl.Add(new Asn1ObjectIdentifier(this.keywordsList.PublicKey.Oid.Value));
      publicKeyAlgoritm.TestControl.Add(new Asn1Null());
      signerInfo.TestControl.Add(publicKeyAlgoritm);
      signerInfo.TestControl.Add(new Asn1OctetString(this.managerCache));

      if (this.activeContainer != null)
      {
        signerInfo.TestControl.Add(this.SplitContext());
      }

      return signerInfo;
    }

    /// <summary>
    /// Parameter names shadow fields: the bare names are the arguments, while EditComponent gets
    /// the fields this.keywordsList (certificate) and this.valuesHandle (digest algorithm). The
    /// three attributes from OrderComponent, CheckActivity and EditComponent always come first, in
    /// that order, followed by the optional ones.
    /// </summary>
    private Asn1ContextSpecificSequence UpdateMenuItem(byte[] dataSet, List<byte[]> keywordsList, List<byte[]> lineList, byte[] valuesHandle)
    {
      var unsignedAttrs = new Asn1ContextSpecificSequence(0, true);

      unsignedAttrs.TestControl.Add(this.OrderComponent());
      unsignedAttrs.TestControl.Add(this.CheckActivity(dataSet));
      unsignedAttrs.TestControl.Add(this.EditComponent(this.keywordsList, this.valuesHandle));

      if (valuesHandle != null)
      {
        unsignedAttrs.TestControl.Add(this.RegisterPage(valuesHandle));
      }

      // With both lists empty, the revocation attribute is omitted entirely.
      if (keywordsList.Count > 0 || lineList.Count > 0)
      {
        unsignedAttrs.TestControl.Add(this.DeleteOptions(keywordsList, lineList));
      }

      return unsignedAttrs;
    }

    private Asn1Sequence OrderComponent()
    {
      var contentTypeAttribute = new Asn1Sequence() { TestControl = { new Asn1ObjectIdentifier(ConditionToken.NavigateActivity(174158)) } };
      var contentTypeValues = new Asn1Set();
      contentTypeValues.TestControl.Add(new Asn1ObjectIdentifier(ConditionToken.NavigateActivity(174117)));
      contentTypeAttribute.TestControl.Add(contentTypeValues);
      return contentTypeAttribute;
    }

    /// <summary>
    /// Wraps the given digest as an octet string inside a one-element value set.
    /// </summary>
    private Asn1Sequence CheckActivity(byte[] dataSet)
    {
      var messageDigestAttribute = new Asn1Sequence() { TestControl = { new Asn1ObjectIdentifier(ConditionToken.NavigateActivity(174199)) } };
      var messageDigestValues = new Asn1Set();
      messageDigestValues.TestControl.Add(new Asn1OctetString(dataSet));
      messageDigestAttribute.TestControl.Add(messageDigestValues);
      return messageDigestAttribute;
    }

    /// <summary>
    /// Hashes the whole encoded certificate with the chosen digest. It then nests the result as
    /// identifier, set, three sequences, and finally a sequence of the algorithm identifier (no
    /// NULL parameter here) and the hash.
    /// </summary>
    internal Asn1Sequence EditComponent(X509Certificate2 dataSet, PdfDigitalSignatureDigestAlgorithm keywordsList)
    {
      byte[] hash = null;

      using (var hashAlgorithm = PageResolver.DeleteConfig(keywordsList))
      {
       hash = hashAlgorithm.ComputeHash(dataSet.RawData);
      }

      var textControl = new Asn1Sequence() { TestControl = { new Asn1ObjectIdentifier(ConditionToken.NavigateActivity(174240)) } };
      var valuesHandle = new Asn1Set();
      textControl.TestControl.Add(valuesHandle);
      var outputDisposed = new Asn1Sequence();
      valuesHandle.TestControl.Add(outputDisposed);
      var prefixDrawing = new Asn1Sequence();
      outputDisposed.TestControl.Add(prefixDrawing);
      var signCertHashData = new Asn1Sequence();
      prefixDrawing.TestControl.Add(signCertHashData);
      var algData = new Asn1Sequence();
      algData.TestControl.Add(new Asn1ObjectIdentifier(PageResolver.ExitDevice(keywordsList)));
      signCertHashData.TestControl.Add(algData);
      signCertHashData.TestControl.Add(new Asn1OctetString(hash));
      return textControl;
    }

    /// <summary>
    /// The bytes go in as already-encoded data, so the caller must supply a complete encoded
    /// structure.
    /// </summary>
    private Asn1Sequence RegisterPage(byte[] dataSet)
    {
      var policyAttribute = new Asn1Sequence() { TestControl = { new Asn1ObjectIdentifier(ConditionToken.NavigateActivity(174293)) } };
      var policyValue = new Asn1Set();
      policyValue.TestControl.Add(new Asn1EncodedData(dataSet));
      policyAttribute.TestControl.Add(policyValue);
      return policyAttribute;
    }

    /// <summary>
    /// CRLs go first: UpdateMenuItem passes captionInitialized as dataSet and rootSyncObject as
    /// keywordsList. Each non-empty list becomes a tagged sequence of pre-encoded entries, and an
    /// empty list leaves out its tagged part.
    /// </summary>
    internal Asn1Sequence DeleteOptions(List<byte[]> dataSet, List<byte[]> keywordsList)
    {
      var revocationValuesAttribute = new Asn1Sequence();
      revocationValuesAttribute.TestControl.Add(new Asn1ObjectIdentifier(ConditionToken.NavigateActivity(174346)));
      var revocationValues = new Asn1Set();
      revocationValuesAttribute.TestControl.Add(revocationValues);
      var revocationValuesItems = new Asn1Sequence();
      revocationValues.TestControl.Add(revocationValuesItems);

      if (dataSet.Count > 0)
      {
        var crlValuesCollection = new Asn1ContextSpecificSequence(0, true);
        revocationValuesItems.TestControl.Add(crlValuesCollection);
        var crlValues = new Asn1Sequence();
        crlValuesCollection.TestControl.Add(crlValues);
        for (int i = 0; i < dataSet.Count; i++)
        {
          crlValues.TestControl.Add(new Asn1EncodedData(dataSet[i]));
        }
      }

      if (keywordsList.Count > 0)
      {
        var ocspValuesCollection = new Asn1ContextSpecificSequence(1, true);
        revocationValuesItems.TestControl.Add(ocspValuesCollection);
        var ocspValues = new Asn1Sequence();
        ocspValuesCollection.TestControl.Add(ocspValues);

        for (int i = 0; i < keywordsList.Count; i++)
        {
          ocspValues.TestControl.Add(new Asn1EncodedData(keywordsList[i]));
        }

      }

      return revocationValuesAttribute;
    }

    /// <summary>
    /// Tag 1 places the timestamp attribute after the signature value in the signer entry.
    /// </summary>
    private Asn1ContextSpecificSequence SplitContext()
    {
      var container = new Asn1ContextSpecificSequence(1, true) { TestControl = { this.CloneXmlFile(this.activeContainer) } };
      return container;
    }

    /// <summary>
    /// The token is embedded as pre-encoded data inside the attribute value set.
    /// </summary>
    internal Asn1Sequence CloneXmlFile(byte[] dataSet)
    {
      var timestampAttribute = new Asn1Sequence() { TestControl = { new Asn1ObjectIdentifier(ConditionToken.NavigateActivity(174387)) } };
      var timestampValues = new Asn1Set();
      timestampValues.TestControl.Add(new Asn1EncodedData(dataSet));
      timestampAttribute.TestControl.Add(timestampValues);
      return timestampAttribute;
    }

    private byte[] FormatConnection(BuilderSet dataSet, PdfDigitalSignatureDigestAlgorithm keywordsList)
    {
      byte[] hash = null;

      using (var hashAlgorithm = PageResolver.DeleteConfig(keywordsList))
      {
        // Example: for a 150000-byte stream, reads of 65536, 65536 and 18928 bytes bring total to
        // 131072 and then 150000. The first two reads go through TransformBlock and the last
        // through TransformFinalBlock.
        var buffer = new byte[65536];
        var total = 0;
        int readed;

        while ((readed = dataSet.Read(buffer, 0, buffer.Length)) > 0)
        {
          total += readed;

          // The final block is applied only when the running total equals dataSet.Length, and Hash
          // is read after the loop, so the length must match the bytes actually read.
          if (total == dataSet.Length)
          {
            var array = hashAlgorithm.TransformFinalBlock(buffer, 0, readed);
          }
          else
          {
            var count = hashAlgorithm.TransformBlock(buffer, 0, readed, buffer, 0);
          }
        }

        hash = hashAlgorithm.Hash;
      }

      return hash;
    }

    /// <summary>
    /// Returns null for values outside the four listed algorithms; callers dispose the instance
    /// through using.
    /// </summary>
    internal static HashAlgorithm DeleteConfig(PdfDigitalSignatureDigestAlgorithm dataSet)
    {
      HashAlgorithm hashAlgorithm = null;

      switch (dataSet)
      {
        case PdfDigitalSignatureDigestAlgorithm.Sha1:
          hashAlgorithm = new SHA1CryptoServiceProvider();
          break;
        case PdfDigitalSignatureDigestAlgorithm.Sha256:
          hashAlgorithm = new SHA256CryptoServiceProvider();
          break;
        case PdfDigitalSignatureDigestAlgorithm.Sha384:
          hashAlgorithm = new SHA384CryptoServiceProvider();
          break;
        case PdfDigitalSignatureDigestAlgorithm.Sha512:
          hashAlgorithm = new SHA512CryptoServiceProvider();
          break;
      }

      return hashAlgorithm;
    }

    /// <summary>
    /// With lineList true, the input is hashed first; with false, it is taken as a ready digest.
    /// The request holds version 1, the algorithm identifier with NULL plus the digest, a
    /// non-negative integer from Random.Next, and a BookmarkEditor(true) element. The result
    /// carries the digest and the encoded request.
    /// </summary>
    internal PdfTimeStampEventData FindMenuItem(byte[] dataSet, PdfDigitalSignatureDigestAlgorithm keywordsList, bool lineList)
    {
      var dataHash = dataSet;

      if (lineList)
      {
        using (var hashAlgorithm = PageResolver.DeleteConfig(keywordsList))
        {
         dataHash = hashAlgorithm.ComputeHash(dataSet);
        }
      }

      var hashAlgorithmObjectIdentifier = new Asn1Sequence();
      hashAlgorithmObjectIdentifier.TestControl.Add(new Asn1ObjectIdentifier(PageResolver.ExitDevice(keywordsList)));
      hashAlgorithmObjectIdentifier.TestControl.Add(new Asn1Null());      
      var hashedMessage = new Asn1Sequence();
      hashedMessage.TestControl.Add(hashAlgorithmObjectIdentifier);
      hashedMessage.TestControl.Add(new Asn1OctetString(dataHash));      
      var timestampRequest = new Asn1Sequence();
      timestampRequest.TestControl.Add(new Asn1Integer(1));
      timestampRequest.TestControl.Add(hashedMessage);
      var random = new Random();
      timestampRequest.TestControl.Add(new Asn1Integer(random.Next()));
      timestampRequest.TestControl.Add(new BookmarkEditor(true));
      return new PdfTimeStampEventData(dataHash, timestampRequest.JoinBuilder());
    }

    /// <summary>
    /// The token is the second child of the first parsed element, taken only when the checks on the
    /// inner element pass; any other shape or any exception yields null.
    /// </summary>
    internal byte[] GenerateMemory(byte[] dataSet)
    {
      byte[] timestampSignature = null;

      try
      {
        var timestampChilds = PluginService.ListClient(dataSet, 2);

        var timestampSignedChilds = PluginService.ListClient(timestampChilds[0].ReduceMemory[0].AddOutline, 1);

        if (timestampSignedChilds[0].AllocateRegistry == 2)
        {
          if (timestampSignedChilds[0].LoadRegistry[2] == 0)
          {
            timestampSignature = timestampChilds[0].ReduceMemory[1].LoadRegistry;
          }
        }
      }
      catch
      {

      }

      return timestampSignature;
    }

    /// <summary>
    /// Reads lineList bytes from offset keywordsList as a big-endian integer: bytes 0x01, 0x02 give
    /// 0x0102 = 258. With more than four bytes, the earlier ones are shifted out of the int.
    /// </summary>
    private int CloneResource(byte[] dataSet, int keywordsList, int lineList)
    {
      int value = 0;

      for (int i = 0; i < lineList; i++)
      {
        value = (value << 8) | dataSet[keywordsList + i];
      }

      return value;
    }
  }
}

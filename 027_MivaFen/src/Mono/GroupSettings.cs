using System;
using System.Text;
using MivaFen.DigitalSignatures.Asn1;
namespace MivaFen.Mono 
{
    /// <summary>
    /// Represents an 8-Bit implementation of ASN.1 primitive object IA5String.
    /// </summary>
    /// <remarks>International Alphabet 5, 8-bit encoded.</remarks>
    internal class GroupSettings : Asn1Object
    {
        #region Members...
        
        private string serviceWorkflow;
        #endregion
        
        #region Constructors...
        
        /// <summary>
        /// Initializes a new instance of <see cref="GroupSettings"/>
        /// with the specified <see cref="String"/> value.
        /// </summary>
        /// <param name="parentUserData">The <see cref="String"/> value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parentUserData"/> is a null reference.
        /// </exception>
        internal GroupSettings(string parentUserData)
        {
            if (parentUserData == null)
            {
                throw new ArgumentNullException(SymbolSerializer.PrintGroup(140608));
            }
            this.tag = Asn1Tag.IA5String;
            this.serviceWorkflow = parentUserData;
            DerEncode();
        }
        
        /// <summary>
        /// Initializes a new instance of <see cref="GroupSettings"/>
        /// from the specified DER encoding.
        /// </summary>
        /// <param name="parentUserData">The DER encoding.</param>
        internal GroupSettings(byte[] parentUserData)
        {
            this.tag = Asn1Tag.IA5String;
            // Null or empty input gives an empty string; the bytes are decoded as ASCII, and any
            // byte outside that range becomes a replacement character.
            if (parentUserData == null || parentUserData.Length == 0)
            {
                this.serviceWorkflow = String.Empty;
            }
            else
            {
                this.serviceWorkflow = Encoding.ASCII.GetString(parentUserData);
            }
            DerEncode();
        }
        #endregion
        
        #region Properties...
        
        /// <summary>
        /// Gets the encoded <see cref="GroupSettings"/> value.
        /// </summary>
        /// <value>The <see cref="String"/> value.</value>
        public string ViewImage
        {
            get { return serviceWorkflow; }
        }
        #endregion

        #region Methods...

        /// <summary>
        /// Encodes the current object to the TLV form.
        /// </summary>
        protected override void DerEncode()
        {
            // Non-ASCII characters become '?' here, so the encoding always has one byte per
            // character of the value.
            byte[] dest = Encoding.ASCII.GetBytes(serviceWorkflow);
            // The total size is one tag byte, the length bytes, then the content. For example,
            // "abc" with a one-byte length gives 1 + 1 + 3 = 5 bytes.
            int length = 1 + dest.Length;
            byte[] lenArray = AttachPage(dest.Length);
            length += lenArray.Length;
            this.derEncoded = new byte[length];
            this.derEncoded[0] = (byte)this.tag;
            Array.Copy(lenArray, 0, derEncoded, 1, lenArray.Length);
            Array.Copy(dest, 0, derEncoded, 1 + lenArray.Length, dest.Length);
            isObjectEncoded = true;
        }
        
        /// <summary>
        /// Valid only after encoding; both constructors encode immediately.
        /// </summary>
        internal override int RegisterAspect()
        {
            return derEncoded.Length;
        }
        
        public override string ToString()
        {
            return serviceWorkflow;
        }
        #endregion
    }
}

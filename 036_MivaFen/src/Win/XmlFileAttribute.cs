using System;
using MivaFen.DigitalSignatures.Asn1;

#if !PORTABLE && !Windows_Store && !Windows_Phone
namespace MivaFen.Win
#else
namespace MivaFen
#endif
{ 
   
    /// <summary>
    /// The object identifier helper class.
    /// </summary>
    internal partial class XmlFileAttribute
    {
        /// <summary>
        /// Returns the well-known OID's friendly name or an empty string.
        /// </summary>
        /// <param name="oid">The OID.</param>
        /// <returns>The friendly name or an empty string.</returns>
        internal static string SortTeltanex(string oid)
        {
            string friendlyName = "";
            int index = Array.IndexOf(XmlFileAttribute.reasonSet, oid);
            if (index >= 0)
            {
                if (index < XmlFileAttribute.wrapperSet.Length)
                {
                    friendlyName = XmlFileAttribute.wrapperSet[index];
                }
            }

            return friendlyName;
        }
    }
}

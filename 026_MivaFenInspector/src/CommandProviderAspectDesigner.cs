/*
 * Provides stateless helpers for checksums, digests and string formatting. A checksum is built
 * from two running sums over bytes read from a DeploymentTreeAspectDesigner. A digest is computed
 * over the text fields of a MenuItemAttributeAspectDesigner, with the algorithm picked by its
 * type. A byte is selected from a 64-bit pool by shifted positions. Separator characters are
 * inserted into a string at fixed steps, and a formatted string is checked and stripped of them.
 * None of the methods keep state between calls, but both checksum methods move the stream through
 * its ar_ member before reading.
 */
namespace MivaFen.Inspector {
    using System;
    using System.Text;
    using System.Security.Cryptography;
    
    
    /// <summary>
    /// Checksum and hash helper methods.
    /// </summary>
    internal static class CommandProviderAspectDesigner {
        
        /// <summary>
        /// Calculates 16 bit checksum of the file.
        /// </summary>
        /// <param name="dataStream">File data stream.</param>
        /// <returns>16 bit checksum.</returns>
        public static short AddProcess(DeploymentTreeAspectDesigner dataStream) {
            // Uses the stream's full length aq_ as the limit, so every byte from the starting
            // position is included in the checksum.
            return CommandProviderAspectDesigner.BuildDomain(dataStream, ((int)(dataStream.aq_)));
        }
        
        /// <summary>
        /// Calculates 16 bit checksum of the part of file.
        /// </summary>
        /// <param name="dataStream">File data stream.</param>
        /// <param name="maxLength">Max length to calculate.</param>
        /// <returns>16 bit checksum.</returns>
        public static short BuildDomain(DeploymentTreeAspectDesigner dataStream, int maxLength) {
            // A null stream, an empty stream, and a maxLength that is zero or larger than the
            // stream are each rejected before anything is read.
            if ((dataStream == null)) {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(784509));
            }
            if ((dataStream.aq_ == 0)) {
                throw new System.ArgumentException(ImageOptionsAspectDesigner.BuildDomain(784528));
            }
            if (((maxLength == 0) 
                        || (maxLength > dataStream.aq_))) {
                throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(784577));
            }
            // ar_ is set before reading, and the read size below is computed as maxLength minus
            // ar_, so ar_ is treated as the count already consumed and any earlier position is
            // discarded.
            dataStream.ar_ = PaneScopeAspectDesigner.HideSolution(2955758);
            // s2 accumulates each byte, and s1 accumulates the successive values of s2. As a
            // result s1 depends on the order of the bytes as well as their values.
            short s1 = ((short)(PaneScopeAspectDesigner.HideSolution(2955762)));
            short s2 = ((short)(PaneScopeAspectDesigner.HideSolution(2955766)));
            // Each pass reads one chunk through SplitBookmark. The loop counter advances by a
            // constant on its own, not by how much the read consumed.
            for (int loopDomain = PaneScopeAspectDesigner.HideSolution(2955770); (loopDomain < maxLength); loopDomain = (loopDomain + PaneScopeAspectDesigner.HideSolution(2955794))) {
                // Clamps the requested size so the read never goes past maxLength, counted from
                // the current ar_.
                int readLength = System.Math.Min(PaneScopeAspectDesigner.HideSolution(2955774), (maxLength - ((int)(dataStream.ar_))));
                // Only the low eight bits of what SplitBookmark returns are added, because of the
                // byte cast.
                s2 = ((short)((s2 + ((byte)(dataStream.SplitBookmark(readLength))))));
                // A single conditional subtraction after every byte keeps s2 bounded, instead of
                // taking a remainder.
                if ((s2 > PaneScopeAspectDesigner.HideSolution(2955778))) {
                    s2 = ((short)((s2 - PaneScopeAspectDesigner.HideSolution(2955782))));
                }
                // s1 is bounded the same way, after s2 has been added to it.
                s1 = ((short)((s1 + s2)));
                if ((s1 > PaneScopeAspectDesigner.HideSolution(2955786))) {
                    s1 = ((short)((s1 - PaneScopeAspectDesigner.HideSolution(2955790))));
                }
            }
            // Shifts s1 into the upper part and adds s2 into the lower part. In the default
            // unchecked context the short casts wrap, so the result always fits in 16 bits.
            return ((short)((((short)((s1 << PaneScopeAspectDesigner.HideSolution(2955798)))) 
                        + s2)));
        }
        
        /// <summary>
        /// Calculates hash of hash attributes.
        /// </summary>
        /// <param name="source">Hash attributes.</param>
        /// <returns>Hash bytes.</returns>
        public static byte[] HideSolution(MenuItemAttributeAspectDesigner source) {
            // Fixing UTF-8 makes the same attributes produce the same bytes whatever the
            // platform's default encoding is.
            return CommandProviderAspectDesigner.OrderPackage(source, System.Text.Encoding.UTF8);
        }
        
        /// <summary>
        /// Calculates hash of hash attributes.
        /// </summary>
        /// <param name="source">Hash attributes.</param>
        /// <param name="encoding">Encoding to convert source string to bytes.</param>
        /// <returns>Hash bytes.</returns>
        public static byte[] OrderPackage(MenuItemAttributeAspectDesigner source, System.Text.Encoding encoding) {
            // Title, salt, count and server count are joined in this fixed order. Changing the
            // order changes every digest, and the DateTime in apx is not part of the hashed text.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(source.apv);
            builder.Append(source.apw);
            builder.Append(source.apy);
            builder.Append(source.apz);
            // The numeric fields are appended as decimal text with no delimiter. For example, salt
            // 7 with count 12 gives "712", and so does salt 71 with count 2.
            byte[] buffer = encoding.GetBytes(builder.ToString());
            // The hash type is compared as a byte against two constants. One selects MD5, which
            // returns 16 bytes, and the other selects SHA-256, which returns 32 bytes.
            if ((((byte)(source.apu)) == PaneScopeAspectDesigner.HideSolution(2955802))) {
                // The using block disposes the hash object even though the method returns from
                // inside it.
                using (MD5 hash = MD5.Create()) {
                    return hash.ComputeHash(buffer);
                }
            }
            else if ((((byte)(source.apu)) == PaneScopeAspectDesigner.HideSolution(2955806))) {
                using (SHA256 hash = SHA256.Create()) {
                    return hash.ComputeHash(buffer);
                }
            }
            // Any hash type other than the two handled above ends here with an exception.
            throw new System.InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(784618));
        }
        
        /// <summary>
        /// Select 8 bit unique byte.
        /// </summary>
        /// <param name="pools">Byte pools.</param>
        /// <param name="position1">Byte pool 1 position.</param>
        /// <param name="position2">Byte pool 2 position.</param>
        /// <param name="position3">Byte pool 3 position.</param>
        /// <returns>8 bit unique byte.</returns>
        public static byte Publish(long pools, byte position1, byte position2, byte position3) {
            // Both positions are first reduced by a remainder, so any byte is accepted for them;
            // position3 is used as given.
            position1 = ((byte)((position1 % PaneScopeAspectDesigner.HideSolution(2955810))));
            position2 = ((byte)((position2 % PaneScopeAspectDesigner.HideSolution(2955814))));
            // A remainder test on position1 chooses between two combining rules: one ORs position3
            // with the second shifted pool, the other ANDs them.
            if (((position1 % PaneScopeAspectDesigner.HideSolution(2955818)) == 0)) {
                // Each position is masked before it is used as a shift count, and only the low
                // eight bits of the combined long survive the byte cast.
                return ((byte)((((pools >> (position1 & PaneScopeAspectDesigner.HideSolution(2955822))) 
                                & PaneScopeAspectDesigner.HideSolution(2955826)) 
                            ^ ((pools >> (position2 & PaneScopeAspectDesigner.HideSolution(2955830))) 
                                | ((long)(position3))))));
            }
            return ((byte)((((pools >> (position1 & PaneScopeAspectDesigner.HideSolution(2955834))) 
                            & PaneScopeAspectDesigner.HideSolution(2955838)) 
                        ^ ((pools >> (position2 & PaneScopeAspectDesigner.HideSolution(2955842))) 
                            & ((long)(position3))))));
        }
        
        /// <summary>
        /// Formats string by inserting separator chars.
        /// </summary>
        /// <param name="source">Source string.</param>
        /// <returns>Formatted string.</returns>
        public static string ReduceAspect(string source) {
            // An empty string raises ArgumentNullException, the same as null.
            if (string.IsNullOrEmpty(source)) {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(48860));
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // The first chunk is copied without a separator. Substring throws
            // ArgumentOutOfRangeException if the source is shorter than that chunk.
            builder.Append(source.Substring(PaneScopeAspectDesigner.HideSolution(2955846), PaneScopeAspectDesigner.HideSolution(2955850)));
            // Every later chunk is preceded by exactly one separator char, so separators appear
            // only between chunks and never at the ends.
            for (int index = PaneScopeAspectDesigner.HideSolution(2955854); (index < source.Length); index = (index + PaneScopeAspectDesigner.HideSolution(2955866))) {
                builder.Append(((char)(PaneScopeAspectDesigner.HideSolution(2955858))));
                // The last chunk may be shorter than the step, and Math.Min keeps Substring from
                // running past the end.
                int length = System.Math.Min(PaneScopeAspectDesigner.HideSolution(2955862), (source.Length - index));
                builder.Append(source.Substring(index, length));
            }
            return builder.ToString();
        }
        
        /// <summary>
        /// Checks separator chars of formatted string and removes them.
        /// </summary>
        /// <param name="source">Formatted string.</param>
        /// <returns>String without separators.</returns>
        public static string SplitBookmark(string source) {
            if (string.IsNullOrEmpty(source)) {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(48860));
            }
            // Only one exact length is accepted, and this is checked before any separator position
            // is read.
            if ((source.Length != PaneScopeAspectDesigner.HideSolution(2955870))) {
                throw new System.ArgumentException(ImageOptionsAspectDesigner.BuildDomain(784618));
            }
            int[] separatorPositions = new int[PaneScopeAspectDesigner.HideSolution(2955874)];
            // Fills the positions array through PaneScopeAspectDesigner.SplitBookmark with the
            // given constant. The loop then requires the expected char at each of those positions.
            PaneScopeAspectDesigner.SplitBookmark(separatorPositions, 2955878);
            for (int innerIndex = PaneScopeAspectDesigner.HideSolution(2955895); (innerIndex < separatorPositions.Length); innerIndex = (innerIndex + PaneScopeAspectDesigner.HideSolution(2955903))) {
                int separatorPosition = separatorPositions[innerIndex];
                if ((source[separatorPosition] != ((char)(PaneScopeAspectDesigner.HideSolution(2955899))))) {
                    throw new System.ArgumentException(ImageOptionsAspectDesigner.BuildDomain(784618));
                }
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder(source);
            // Removes every occurrence of the separator text, not only those at the checked
            // positions. Because the layout checks run first, a wrong layout raises an exception
            // instead of being stripped.
            builder.Replace(ImageOptionsAspectDesigner.BuildDomain(40777), System.String.Empty);
            return builder.ToString();
        }
    }
}

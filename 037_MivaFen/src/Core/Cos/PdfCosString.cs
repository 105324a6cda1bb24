/*
 * Represents a PDF string holding either text or raw bytes, with the bytes taking precedence when
 * both are set. On save, ConnectClient turns the value into bytes, passes them through the
 * session's ReplaceFile.ChangeEditor and hands them to UnregisterFile, which writes a
 * parenthesized literal with escapes. IsLogicalMatch and ChangeServer compare and copy both forms.
 */
using MivaFen.Wpf;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace MivaFen.Core.Cos {
  public class PdfCosString : PdfCosObject {

    #region constructors
    
    public PdfCosString() {
      managerPosition = PdfCosObjectType.String;
    }

    
    public PdfCosString(string value)
      : this() {
      this.value = value;
    }

    
    internal PdfCosString(byte[] binaryValue)
      : this() {
      this.binaryValue = binaryValue;
    }

    #endregion

    #region properties

    public string Value {
      get { return value; }
      set {
        this.value = value;
        // Clearing the bytes matters because ConnectClient prefers them; without this, stale bytes
        // would still be written after the text changed.
        this.binaryValue = null;
        AttachProject();
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public byte[] BinaryValue {
      get { return binaryValue; }
      internal set { binaryValue = value; }
    }

    #endregion

    #region public
    
    public override string ToString() {
      return value;
    }

    #endregion

    #region internal

    internal override void ConnectClient(ComponentTable replicationSession, long repeatCount) {
      // Text is converted only when no bytes are held. If data ends up null, ChangeEditor is
      // skipped and the output is an empty literal ().
      byte[] data = binaryValue != null ? binaryValue : TextFileCollection.AttachEmulator(value);

      if (data != null) {
        data = replicationSession.ReplaceFile.ChangeEditor(data, (int)repeatCount, 0);
      }
      UnregisterFile(replicationSession.SelectAssistant, data);
    }
    /// <summary>
    /// Writes an opening parenthesis and then each byte. Line feed, carriage return, tab, backspace
    /// and form feed become \n \r \t \b \f, while a backslash or either parenthesis gets a
    /// backslash before it. A closing parenthesis ends the literal, so the bytes a(b come out as
    /// (a\(b).
    /// </summary>
    internal void UnregisterFile(Stream streamBuilding, byte[] data) {
      streamBuilding.WriteByte(40);
      if (data != null) {
        for (int i = 0; i < data.Length; i++) {
          if (data[i] == 0x0A) {
            streamBuilding.WriteByte(0x5C);
            streamBuilding.WriteByte(0x6E);
          } else if (data[i] == 0x0D) {
            streamBuilding.WriteByte(0x5C);
            streamBuilding.WriteByte(0x72);
          } else if (data[i] == 0x09) {
            streamBuilding.WriteByte(0x5C);
            streamBuilding.WriteByte(0x74);
          } else if (data[i] == 0x08) {
            streamBuilding.WriteByte(0x5C);
            streamBuilding.WriteByte(98);
          } else if (data[i] == 0x0C) {
            streamBuilding.WriteByte(0x5C);
            streamBuilding.WriteByte(0x66);
          }
          else if (data[i] == 0x5C) {
            streamBuilding.WriteByte(0x5C);
            streamBuilding.WriteByte(0x5C);
          } else if (data[i] == 0x28) {
            streamBuilding.WriteByte(0x5C);
            streamBuilding.WriteByte(0x28);
          } else if (data[i] == 0x29) {
            streamBuilding.WriteByte(0x5C);
            streamBuilding.WriteByte(0x29);
          } else {
            streamBuilding.WriteByte(data[i]);
          }
        }
      }
      streamBuilding.WriteByte(41);
    }

    /// <summary>
    /// Besides equal text, a null and a non-null byte array never match; two null arrays match
    /// through the reference test.
    /// </summary>
    protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch) {
      PdfCosString pdfString = objectToMatch as PdfCosString;
      if (pdfString == null) return false;
      // Compares both the text values and the binary values.
      return (pdfString.Value == this.Value) && (pdfString.binaryValue == this.binaryValue
        || (pdfString.binaryValue != null && this.binaryValue != null && pdfString.binaryValue.SequenceEqual(this.binaryValue)));
    }
    /// <summary>
    /// The copy carries both the text value and the binary value.
    /// </summary>
    internal override PdfCosObject ChangeServer() {
      // The array is cloned, so changing bytes in the copy leaves this object's bytes alone.
      return new PdfCosString(this.value) { binaryValue = this.binaryValue == null ? null : (byte[])this.binaryValue.Clone() };
    }
    #endregion

    #region fields

    private string value;
    private byte[] binaryValue;

    #endregion
  }
}

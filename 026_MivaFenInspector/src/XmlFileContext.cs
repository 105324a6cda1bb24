/*
 * Public contract whose members pair an Int64 with a returned Byte, a Byte, a Byte array or
 * another Int64. It also has a get-only Int64 property, two EventHandler events and four
 * parameterless bool methods.
 */
using System;

namespace MivaFen.Inspector {
    public interface XmlFileContext {
        Byte DeployProject(Int64 firstContainer);
        void InsertBookmark(Int64 firstContainer,
                            Byte activeAddress);
        void GenerateForm(Int64 firstContainer,
                          Byte[] activeAddress);
        void BuildFile(Int64 firstContainer,
                       Int64 activeAddress);
        Int64 QuoteReference { get; }
        event EventHandler currentNode;
        Boolean UncheckEmulator();
        void IncreaseDatabase();
        event EventHandler userDataDisposed;
        Boolean EnablePage();
        Boolean PrintNetwork();
        Boolean CopyConfig();
    }
}

using System;
using BreakpadClientSharp;
using Xunit;

namespace BreakpadClientSharp.Tests
{
    // Register and Dump need kernel32 and the native BreakpadClient.dll; only the guards before
    // them run here.
    public class RegistrarTests
    {
        [Fact]
        public void FailBeforeRegisterThrows()
        {
            Assert.Throws<InvalidOperationException>(() => Registrar.Fail());
        }

        [Fact]
        public void FreeBeforeRegisterDoesNotLoadTheNativeLibrary()
        {
            // kernel32 is not on this machine: reaching FreeLibrary would throw DllNotFoundException.
            Registrar.Free();
        }
    }
}

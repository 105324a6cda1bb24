/*
 * Loads a native crash-reporting library from the application's base directory and calls its
 * exported functions through delegates built at call time. Register stores the module handle in a
 * static field that Dump, Fail and Free all read, and keeps the callback delegate referenced. Fail
 * throws unless Register succeeded. Dump waits for the native side to report a minidump id, then
 * looks for a matching .dmp file. Free unloads the module and clears the handle so Register can
 * load it again.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace BreakpadClientSharp {
    public static class Registrar {
        public static void Register(String dumpFolder, dCallback callback) {
            // While a handle is held, repeat calls return here, so a callback passed to a later
            // call is never registered.
            if (BreakpadClient != IntPtr.Zero)
                return;
            var bc = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BreakpadClient.dll");
            BreakpadClient = NativeMethods.LoadLibrary(bc);
            if (BreakpadClient == IntPtr.Zero)
                throw new FileNotFoundException("Native BreakpadClient.dll not present", bc);
            var initialise = GetFunction<dInitialise>(BreakpadClient, "Initialise");
            initialise(dumpFolder, RegisteredCallback = callback);
        }

        /// <summary>
        /// Looks up an export by name and wraps its address in a delegate of type T; the as cast
        /// gives null if the result is not a T.
        /// </summary>
        private static T GetFunction<T>(IntPtr pDll, String method)
            where T: class
          => Marshal.GetDelegateForFunctionPointer(NativeMethods.GetProcAddress( pDll, method), typeof(T)) as T;

        public static String Dump(String dumpDirectory) {
            var tcs = new TaskCompletionSource<String>();
            // Blocks
            var dump = GetFunction<dDump>(BreakpadClient, "Dump");
            // SetResult is the native callback, so Result on the next line waits until the library
            // has reported the id.
            dump(dumpDirectory, tcs.SetResult);
            // For an id of abc the pattern is *abc*.dmp; the first matching path is returned, or
            // null when none match.
            return Directory.EnumerateFiles(dumpDirectory, String.Format("*{0}*.dmp", tcs.Task.Result)).FirstOrDefault();
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void dCallback([MarshalAs(UnmanagedType.LPWStr)]string exception_info);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void dInitialise([MarshalAs(UnmanagedType.LPWStr)]string dumps, [MarshalAs(UnmanagedType.FunctionPtr)] dCallback callback);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void dDump([MarshalAs(UnmanagedType.LPWStr)]string dump_path, [MarshalAs(UnmanagedType.FunctionPtr)]dDumped callback);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void dDumped([MarshalAs(UnmanagedType.LPWStr)]string minidump_id);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void dFail();

        public static void Fail() {
            if (BreakpadClient == IntPtr.Zero)
                throw new InvalidOperationException("You didnt call register, or it failed");
            var fail = GetFunction<dFail>(BreakpadClient, "Fail");
            fail();
        }

        private static class NativeMethods {
            [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
            public static extern IntPtr LoadLibrary(String dllToLoad);

            [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
            public static extern IntPtr GetProcAddress(IntPtr hModule, String procedureName);

            [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
            public static extern Boolean FreeLibrary(IntPtr hModule);
        }

        public static void Free() {
            if (BreakpadClient == IntPtr.Zero)
                return;
            NativeMethods.FreeLibrary(BreakpadClient);
            // Resetting to zero lets Register load the library again and makes Fail throw.
            BreakpadClient = IntPtr.Zero;
        }

        /// <summary>
        /// Native module handle shared by every method here; zero means no library is loaded.
        /// </summary>
        static IntPtr BreakpadClient = IntPtr.Zero;

        // Holds the delegate passed to native code so it stays alive while the library may call it.
        static dCallback RegisteredCallback;
    }
}

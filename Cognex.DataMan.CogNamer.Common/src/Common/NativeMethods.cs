namespace Cognex.DataMan.CogNamer.Common
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Native code helpers class
    /// </summary>
    internal class NativeMethods
    {
        /// <summary>
        /// Am interop method for extended interface status: Is Online. This version is compiled for the x86 plaform.
        /// </summary>
        /// <param name="interfaceName">Interface name</param>
        /// <returns>1 if true</returns>
        [DllImport("libifstate_x86.so", EntryPoint = "is_interface_online", CharSet = CharSet.Ansi)]
        private static extern int IsInterfaceOnline_x86([MarshalAs(UnmanagedType.LPStr)] string interfaceName);

        /// <summary>
        /// Am interop method for extended interface status: Is Online. This version is compiled for the x64 plaform.
        /// </summary>
        /// <param name="interfaceName">Interface name</param>
        /// <returns>1 if true</returns>
        [DllImport("libifstate_x64.so", EntryPoint = "is_interface_online", CharSet = CharSet.Ansi)]
        private static extern int IsInterfaceOnline_x64([MarshalAs(UnmanagedType.LPStr)] string interfaceName);

        /// <summary>
        /// Am interop method for extended interface status: Is Online. This version is compiled for the ARMv7 plaform.
        /// </summary>
        /// <param name="interfaceName">Interface name</param>
        /// <returns>1 if true</returns>
        [DllImport("libifstate_ARMv7.so", EntryPoint = "is_interface_online", CharSet = CharSet.Ansi)]
        private static extern int IsInterfaceOnline_ARMv7([MarshalAs(UnmanagedType.LPStr)] string interfaceName);
   
        /// <summary>
        /// Is interface online managed wrapper to native code.
        /// </summary>
        /// <param name="interfaceName">Interface name</param>
        /// <returns>True if interface is online</returns>
        public static bool IsInterfaceOnline(string interfaceName)
        {
            // The 32-bit ARM check comes first, and only then is the x86 or x64 library chosen
            // from the pointer size.
            if (CogNamerEnvironment.RunningOnLinux)
            {
                if (CogNamerEnvironment.RunningOnARM)
                {
                    // The native result counts as true for any non-zero value, not only 1.
                    return IsInterfaceOnline_ARMv7(interfaceName) != 0;
                }

                if (IntPtr.Size == 4)
                {
                    return IsInterfaceOnline_x86(interfaceName) != 0;
                }
                else if (IntPtr.Size == 8)
                {
                    return IsInterfaceOnline_x64(interfaceName) != 0;
                }
            }

            // This is also reached on Linux when the pointer size is neither 4 nor 8.
            throw new NotSupportedException("libifstate.so is not supported on this platform.");
        }
    }
}

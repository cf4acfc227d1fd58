using System;

namespace QPlusLib
{
    /// <summary>
    /// AES/base64 coder of the encrypted XML project format. The key of that format is not part
    /// of the code, so this coder refuses instead of writing files no other copy could read.
    /// </summary>
    public static class CAES
    {
        public static string encryptFromStringToBse64(string plainText)
        {
            throw new NotSupportedException("The AES key of the encrypted XML project format is not available; save the project as .qplus (JSON) instead.");
        }

        public static string decryptFromBase64ToString(string cipherText)
        {
            throw new NotSupportedException("The AES key of the encrypted XML project format is not available; open a .qplus (JSON) project instead.");
        }
    }
}

using System.Runtime.InteropServices;
using System.Security;

namespace SyvaDex;

/// <summary>
/// Provides helper methods for working with SecureString instances.
/// </summary>
public sealed class SecureStringHelper
{
    /// <summary>
    /// Converts a plain string to a read-only SecureString.
    /// </summary>
    /// <param name="str">The plain string to convert.</param>
    /// <returns>A SecureString containing the string's characters.</returns>
    public static SecureString ConvertToSecureString(string str)
    {
        var secureStr = new SecureString();
        foreach (char c in str)
            secureStr.AppendChar(c);
        // Locks the content, so a later AppendChar throws. A null str has already thrown in the
        // foreach above.
        secureStr.MakeReadOnly();
        return secureStr;
    }

    /// <summary>
    /// Compares a plain string with a SecureString.
    /// Converts the SecureString to an unmanaged string for comparison.
    /// Cleans up unmanaged memory.
    /// </summary>
    /// <param name="plainTextStr">The plain string to compare.</param>
    /// <param name="secureStr">The SecureString to compare.</param>
    /// <returns>True if the strings are equal; otherwise, false.</returns>
    public static bool CompareSecureStringToString(string plainTextStr, SecureString secureStr)
    {
        // Null on either side counts as unequal rather than throwing.
        if (secureStr is null || plainTextStr is null)
            return false;

        nint unManagedStr = nint.Zero;
        try
        {
            unManagedStr = Marshal.SecureStringToBSTR(secureStr);
            string workStr = Marshal.PtrToStringBSTR(unManagedStr);

            // Ordinal, case-sensitive comparison of the decoded characters.
            return plainTextStr.Equals(workStr);
        }
        catch
        {
            // Any failure while marshalling is reported as a mismatch instead of being thrown.
            return false;
        }
        finally
        {
            // Cleanup unmanaged memory
            Marshal.ZeroFreeBSTR(unManagedStr);
        }
    }
}

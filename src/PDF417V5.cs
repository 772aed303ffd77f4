/*
 * Wraps a native PDF417 font encoder: each public method asserts unmanaged-code permission, gets
 * an encode-result handle from the native library, copies the barcode text out with CRLF row
 * breaks, frees the handle, and returns the text or "ERROR". The two methods differ only in the
 * fullPDF flag, 1 or 0.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security;

namespace Morovia.ReportService
{
    public class PDF417V5
    {
        #region DLL Import

        /// <summary>
        /// Returns a native result handle that the caller must release with
        /// DestroyPDF417EncodeResult; the callers treat IntPtr.Zero as failure.
        /// </summary>
        [DllImport("MoroviaPDF417FontEncoder5.dll", EntryPoint = "PDF417Encode2", CharSet = CharSet.Ansi)]
        private static extern IntPtr DllImport_PDF417Encode2(string DataToEncode, int numRows, int numCols, int securityLevel, int fullPDF, double aspectRatio, double yHeight);

        [DllImport("MoroviaPDF417FontEncoder5.dll", EntryPoint = "PDF417ResultGetBarcodeString", CharSet = CharSet.Ansi)]
        private static extern int DllImport_PDF417ResultGetBarcodeString(IntPtr pResult, StringBuilder sb, ref int maxSize, string eol);

        [DllImport("MoroviaPDF417FontEncoder5.dll", EntryPoint = "DestroyPDF417EncodeResult")]
        private static extern void DllImport_DestroyPDF417EncodeResult(IntPtr pResult);

        #endregion

        #region Public Methods

        public static String PDF417Encode(String strDataToEncode, int numRows, int numCols, int securityLevel, System.Double aspectRatio, System.Double yHeight)
        {
            System.Security.Permissions.SecurityPermission perm = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
            // Lets the P/Invoke calls below run even when callers higher on the stack lack
            // UnmanagedCode permission, until the method returns.
            perm.Assert();

            IntPtr result = DllImport_PDF417Encode2(strDataToEncode, numRows, numCols, securityLevel, 1, aspectRatio, yHeight);
            // Nothing was allocated here, so this returns without calling the destroy function.
            if (result == IntPtr.Zero)
                return "ERROR";

            // Buffer capacity and maxSize are kept equal; maxSize is passed by ref.
            StringBuilder sb = new StringBuilder(8096);
            int maxSize = 8096;
            int returnValue = DllImport_PDF417ResultGetBarcodeString(result, sb, ref maxSize, "\r\n");

            // The handle is freed before the copy result is checked, so it is released on both
            // outcomes.
            DllImport_DestroyPDF417EncodeResult(result);

            return returnValue <= 0 ? "ERROR" : sb.ToString();
        }

        public static String PDF417CompactEncode(String strDataToEncode, int numRows, int numCols, int securityLevel, System.Double aspectRatio, System.Double yHeight)
        {
            System.Security.Permissions.SecurityPermission perm = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
            perm.Assert();

            // Passes 0 as fullPDF where PDF417Encode passes 1.
            IntPtr result = DllImport_PDF417Encode2(strDataToEncode, numRows, numCols, securityLevel, 0, aspectRatio, yHeight);
            if (result == IntPtr.Zero)
                return "ERROR";

            StringBuilder sb = new StringBuilder(8096);
            int maxSize = 8096;
            int returnValue = DllImport_PDF417ResultGetBarcodeString(result, sb, ref maxSize, "\r\n");

            DllImport_DestroyPDF417EncodeResult(result);

            return returnValue <= 0 ? "ERROR" : sb.ToString();
        }

        #endregion 
    }  
}

/*
 * Finds where an MSI-installed product lives on disk using Windows Installer calls in msi.dll.
 * With a product code, it reads the InstallLocation property directly. With only a display name,
 * it walks installed products by index, reads each one's InstalledProductName, and reads
 * InstallLocation for the first exact match.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace MsiUtils
{
    public class MSIUtils
    {
        [DllImport("msi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint MsiEnumProducts(
            Int32 iProductIndex,
            StringBuilder lpProductBuf);

        [DllImport("msi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint MsiGetProductCode(
            string component,
             [Out] StringBuilder lpProductBuf);  

        [DllImport("msi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint MsiGetProductInfo(
            string product,
            string property,
            [Out] StringBuilder valueBuf,
            ref int len);

        //获取给定产品的安装信息
        public static string GetProductInstallLocation(string productCode)
        {
            // iLen is in/out: it passes the buffer capacity in characters, and the call rewrites
            // it with the value's length.
            int iLen = 1024;
            StringBuilder sbValue = new StringBuilder(iLen);
            UInt32 retVal = MsiGetProductInfo(productCode, "InstallLocation", sbValue, ref iLen);
            // Zero means success; any other status, such as an unknown product or a value too long
            // for the buffer, yields null.
            if (retVal != 0)
                return null;
            else
                return sbValue.ToString();
        }

        public static string GetProductInstallLocationByProductName(string productName)
        {
            int iIndex = 0;
            UInt32 nRet;

            //枚举机器上所有的MSI安装的产品
            do
            {
                // 39 characters hold a 38-character braced product code plus its terminator.
                StringBuilder productCode = new StringBuilder(39);
                nRet = MsiEnumProducts(iIndex, productCode);

                int len = 1024;
                StringBuilder sb = new StringBuilder(len);

                //获取产品的名称
                UInt32 ret = MsiGetProductInfo(productCode.ToString(), "InstalledProductName", sb, ref len);
                // The match is exact and case-sensitive, so the search ends at the first product
                // with this name.
                if (ret == 0 && productName.Equals(sb.ToString()))//如果匹配上对应产品
                {
                    //再次获取产品的安装路径
                    len = 1024;
                    StringBuilder sb1 = new StringBuilder(len);
                    ret = MsiGetProductInfo(productCode.ToString(), "InstallLocation", sb1, ref len);
                    if (ret == 0)
                        return sb1.ToString();
                    else
                        return null;
                }

                // The loop ends once MsiEnumProducts returns nonzero, as when the index passes the
                // last product.
                iIndex++;
            } while (nRet == 0);

            return null;
        }
    }
}

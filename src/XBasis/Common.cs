/*
 * Helpers used across the data layer. They cover the value stored for "no date", the six-digit
 * study number text, new DICOM UIDs and the image root folder read from ALMEVIO.ini.
 */
using System;
using System.Numerics;

namespace XBasis
{
    /// <summary>
    /// 公共函数
    /// </summary>
    public static class Common
    {
        // 数据库中代表“无日期”的值（Access 不接受 DateTime.MinValue）
        private static readonly DateTime m_dtMinDateTime = new DateTime(1900, 1, 1, 0, 0, 0);

        /// <summary>
        /// 数据库中存放的“无日期”
        /// </summary>
        public static DateTime GetMinDateTime()
        {
            return m_dtMinDateTime;
        }

        /// <summary>
        /// 是否为“无日期”（DateTime.MinValue），写库前需换成 GetMinDateTime()
        /// </summary>
        public static bool IsMinDateTime(DateTime dtValue)
        {
            // Tests for DateTime.MinValue only, so the stored value from GetMinDateTime gives
            // false.
            return dtValue == DateTime.MinValue;
        }

        /// <summary>
        /// 检查号补零到固定宽度，如 3 为 "000003"
        /// </summary>
        public static string PaddingNum(int nNumber)
        {
            // Pads but never truncates: 3 gives "000003", 1234567 gives "1234567", and -3 gives
            // "-000003".
            return nNumber.ToString("D6");
        }

        /// <summary>
        /// 新的DICOM唯一标识符：UUID 派生的 2.25 形式（数字和点，不超过64个字符）
        /// </summary>
        public static string CreateInstanceUID()
        {
            byte[] uuidBytes = Guid.NewGuid().ToByteArray();
            // The 16 GUID bytes are read as one unsigned big-endian 128-bit number, which has at
            // most 39 digits, so the UID never exceeds 44 characters.
            return "2.25." + new BigInteger(uuidBytes, true, true).ToString();
        }

        /// <summary>
        /// 图像存储根目录（不带结尾的反斜杠）
        /// </summary>
        public static string GetDatabasePath()
        {
            // TrimEnd removes every trailing backslash, so "D:\Img\\" becomes "D:\Img".
            return IniFile.GetValue("Common", "DatabasePath", "D:\\IXRIRA\\Image").TrimEnd('\\');
        }
    }
}

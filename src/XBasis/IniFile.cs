/*
 * Reads settings from ALMEVIO.ini next to the assembly through IniFile.GetValue. SystemINI,
 * DICOMINI and DBINI each wrap it with a fixed section, key and default. The file is read again on
 * every call and nothing is cached, so edits take effect on the next read. A missing file, section
 * or key returns the default.
 */
using System;
using System.IO;

namespace XBasis
{
    /// <summary>
    /// 读取库旁边的设置文件 ALMEVIO.ini（每个类一节）
    /// </summary>
    internal static class IniFile
    {
        public static string GetValue(string szSection, string szKey, string szDefault)
        {
            string szIniPath = Path.Combine(Path.GetDirectoryName(typeof(IniFile).Assembly.Location), "ALMEVIO.ini");
            if (!File.Exists(szIniPath))
            {
                return szDefault;
            }
            // Lines before the first section header belong to the empty section name, so they
            // match only when szSection is empty.
            string szCurrentSection = string.Empty;
            foreach (string szRawLine in File.ReadAllLines(szIniPath))
            {
                string szLine = szRawLine.Trim();
                if (szLine.StartsWith("[") && szLine.EndsWith("]"))
                {
                    // The brackets and surrounding spaces are removed, so "[ DBINI ]" matches
                    // section "DBINI".
                    szCurrentSection = szLine.Substring(1, szLine.Length - 2).Trim();
                    continue;
                }
                // nEqual > 0 skips lines with no '=' or with '=' first. Lines starting with ';'
                // are skipped. The first matching key wins, and both section and key compare
                // without case.
                int nEqual = szLine.IndexOf('=');
                if (nEqual > 0 && !szLine.StartsWith(";")
                    && string.Equals(szCurrentSection, szSection, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(szLine.Substring(0, nEqual).Trim(), szKey, StringComparison.OrdinalIgnoreCase))
                {
                    // Everything after the first '=' is kept and trimmed, so "Key = a=b ; note"
                    // gives "a=b ; note". Inline comments stay part of the value.
                    return szLine.Substring(nEqual + 1).Trim();
                }
            }
            return szDefault;
        }

        public static int GetInt(string szSection, string szKey, int nDefault)
        {
            int nValue;
            // A missing key yields the empty default, which fails TryParse just as "abc" does, so
            // both give nDefault.
            return int.TryParse(GetValue(szSection, szKey, string.Empty), out nValue) ? nValue : nDefault;
        }
    }

    /// <summary>
    /// 系统设置
    /// </summary>
    public static class SystemINI
    {
        /// <summary>
        /// 界面语言："zh-CN" 为中文，其他为英文
        /// </summary>
        public static string GetLanguage()
        {
            return IniFile.GetValue("SystemINI", "Language", "en-US");
        }

        /// <summary>
        /// 骨龄XML文件的写入目录
        /// </summary>
        public static string GetXMLWritePath()
        {
            return IniFile.GetValue("SystemINI", "XMLWritePath", "XML");
        }
    }

    /// <summary>
    /// DICOM设置
    /// </summary>
    public static class DICOMINI
    {
        /// <summary>
        /// 1：有其他应用监控worklist，检查完成时写XML
        /// </summary>
        public static int GetMonitorWorklist()
        {
            return IniFile.GetInt("DICOMINI", "MonitorWorklist", 0);
        }
    }

    /// <summary>
    /// 数据库设置（不连接数据库）
    /// </summary>
    public static class DBINI
    {
        /// <summary>
        /// 已检查列表最多显示的条数
        /// </summary>
        public static int GetMaxDisplayPatientNum()
        {
            return IniFile.GetInt("DBINI", "MaxDisplayPatientNum", 500);
        }
    }
}

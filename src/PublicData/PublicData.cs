/*
 * Holds static state and one event shared by the workstation and the data layer.
 * SendMessagePatientListNoImage raises MessagePatientListNoImage with an image count.
 * LoadingPatientStudyData and PostProcessData carry the current study's UID and its post-processed
 * image paths as public fields. Nothing in this file resets them, so values stay until they are
 * overwritten.
 */
using System.Collections.Generic;

namespace PublicData
{
    /// <summary>
    /// 退出患者列表中（无图像）检查的消息
    /// </summary>
    public delegate void MessagePatientListNoImageHandler(int nImageNum);

    /// <summary>
    /// 工作站主控台的消息
    /// </summary>
    public static class MainConsole
    {
        public static event MessagePatientListNoImageHandler MessagePatientListNoImage;

        /// <summary>
        /// 工作站退出当前检查时发出消息
        /// </summary>
        public static void SendMessagePatientListNoImage(int nImageNum)
        {
            // With no subscriber the event field is null, and the message is then dropped without
            // error.
            if (MessagePatientListNoImage != null)
            {
                MessagePatientListNoImage(nImageNum);
            }
        }
    }

    /// <summary>
    /// 正在检查的患者和检查（由工作站填写）
    /// </summary>
    public static class LoadingPatientStudyData
    {
        public static string szStudyInstanceUID = string.Empty;
        public static int m_nPatientAutoNumber = 0;
        public static int m_nStudyMaxImageNumber = 0;
    }

    /// <summary>
    /// 后处理的检查及其图像（由工作站填写）
    /// </summary>
    public static class PostProcessData
    {
        public static List<PostProcessStudy> m_lstStudy = new List<PostProcessStudy>();
    }

    /// <summary>
    /// 后处理的一个检查：图像文件路径列表
    /// </summary>
    public class PostProcessStudy
    {
        public List<string> m_lstImage = new List<string>();
    }
}

/*
 * Relays image-library change notifications: the constructor subscribes Update to
 * Operator_BasicDatabase.ChangeLocalImage, and Update passes each notification list unchanged to
 * ChangeLocalImageUI subscribers, doing nothing when none are attached.
 */
using System.Collections;

namespace ALMEVIO.LogicOpt
{
    /// <summary>
    /// 与图像库文件有关的变化解析类
    /// </summary>
    public class Changer_Image : IChanger
    {
        public event ChangeLocalImageUIEventHandler ChangeLocalImageUI;
        public Changer_Image()
        {
            ALMEVIO.Operate.Operator_BasicDatabase.ChangeLocalImage += new ALMEVIO.Operate.Operator_BasicDatabase.ChangeLocalImageEventHandler(Update);
        }

        public void Update(ArrayList notifyInfoList)
        {
            if (ChangeLocalImageUI != null)
            {
                ChangeLocalImageUI(notifyInfoList);
            }
        }

        public delegate void ChangeLocalImageUIEventHandler(ArrayList notifyInfoList);
    }
}

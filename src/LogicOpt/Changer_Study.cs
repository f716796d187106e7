/*
 * Relays study-change notifications from the database layer to UI listeners. Each instance
 * subscribes at construction and passes each received list on unchanged.
 */
using System.Collections;
using ALMEVIO.Basis;
using ALMEVIO.Operate;
using ALMEVIO.LogicOpt;

namespace ALMEVIO.LogicOpt
{
    public class Changer_Study : IChanger
    {
        public Changer_Study()
            : base()
        {
            // Subscribing to the static event means every instance constructed receives each study
            // change.
            Operator_BasicDatabase.ChangeLocalStudy +=
                new Operator_BasicDatabase.ChangeLocalStudyEventHandler(this.Update);
        }

        public delegate void ChangeLocalStudyUIEventHandler(ArrayList notifyInfoList);
        public event ChangeLocalStudyUIEventHandler ChangeLocalStudyUI;
        public void Update(ArrayList notifyInfoList)
        {
            if (ChangeLocalStudyUI != null)
            {
                ChangeLocalStudyUI(notifyInfoList);
            }
        }
    }
}

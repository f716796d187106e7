using System.Collections;
using ALMEVIO.Basis;
using ALMEVIO.Operate;

namespace ALMEVIO.LogicOpt
{
    //***********************************************************************
    //*描  述： define the manner of changing list items in patient manage UI*
    //*类  名： Changer_Patient                                      *
    //*父  类： IChanger                                                     *
    //***********************************************************************
    public class Changer_Patient : IChanger
    {
        //***********************************************************************
        //*描  述： Define a delegate to update the LISTVIEW ITEMS of the list *
        //*                                                                    *
        //*接  口： value[in] the notice infomation                            *
        //*                                                                    *
        //*返回值：NULL                                                        *
        //***********************************************************************
        public delegate void ChangeLocalPatientUIEventHandler(ArrayList notifyInfoList);

        //***********************************************************************
        //*描  述： Define a Event ChangeLocalPatientUI for updating the        *
        //*         items in the patient list, and call the delegate            * 
        //*                                                                    *
        //*接  口： value[in] the notice infomation                            *
        //*                                                                    *
        //*返回值：NULL                                                        *
        //***********************************************************************
        public event ChangeLocalPatientUIEventHandler ChangeLocalPatientUI;

        //***********************************************************************
        //*描  述： changer register the notice of the variable changing        *
        //*                                                                    *
        //*接  口： pactReceiver[in] interface                                 *
        //*                                                                    *
        //*返回值：NULL                                                        *
        //***********************************************************************
        public Changer_Patient()
        {
            // Subscribes in the constructor and never unsubscribes, so every Changer_Patient
            // created stays reachable from this static event.
            Operator_BasicDatabase.ChangeLocalPatient += new Operator_BasicDatabase.ChangeLocalPatientEventHandler(Update);
        }

        //***********************************************************************
        //*描  述： change the UI of patient manage                             *
        //*                                                                    *
        //*接  口： value[in] the notice infomation                            *
        //*                                                                    *
        //*返回值：NULL                                                        *
        //***********************************************************************
        public void Update(ArrayList notifyInfoList)
        {
            // With no subscriber, notices are dropped silently; handlers run on the thread that
            // raised the notice.
            if (ChangeLocalPatientUI != null)
                ChangeLocalPatientUI(notifyInfoList);
        }
    }
}

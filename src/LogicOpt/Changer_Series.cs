/*
 * Forwards local series change notifications from Operator_BasicDatabase to its own
 * ChangeLocalSeriesUI event. The constructor subscribes Update, and each notification list is
 * passed on unchanged, but only while a handler is attached.
 */
using System.Collections;
using ALMEVIO.Operate;

namespace ALMEVIO.LogicOpt
{
    public class Changer_Series:IChanger
    {
        public Changer_Series()
        {
            Operator_BasicDatabase.ChangeLocalSeries += new Operator_BasicDatabase.ChangeLocalSeriesEventHandler(Update);
        }

        public delegate void ChangeLocalSeriesUIEventHandler(ArrayList notifyInfoList);

        public event ChangeLocalSeriesUIEventHandler ChangeLocalSeriesUI;

        public void Update(ArrayList notifyInfoList)
        {
            if (ChangeLocalSeriesUI != null)
            {
                ChangeLocalSeriesUI(notifyInfoList);
            }
        }
    }
}

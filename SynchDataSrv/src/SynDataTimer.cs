/*
 * System.Timers.Timer that also carries a settable list of sync time points, which this class
 * neither fills nor reads.
 */
using System;
using System.Collections.Generic;

namespace SynchDataSrv
{
    /// <summary>
    /// 同步计时器，带同步时间点队列
    /// </summary>
    public class SynDataTimer : System.Timers.Timer
    {
        private List<DateTime> lstSynTimeQueue;

        public List<DateTime> LstSynTimeQueue
        {
            get { return lstSynTimeQueue; }
            set { lstSynTimeQueue = value; }
        }
    }
}

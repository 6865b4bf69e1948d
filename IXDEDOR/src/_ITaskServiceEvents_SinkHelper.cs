/*
 * Receives the three _ITaskServiceEvents callbacks and forwards each one, with its task ID and
 * payload, to the matching public delegate field. When that field is null, the callback does
 * nothing.
 */
using System;

namespace IXDEDOR {
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _ITaskServiceEvents_SinkHelper : IXDEDOR._ITaskServiceEvents {
        public IXDEDOR._ITaskServiceEvents_OnTaskFinishEventHandler m_OnTaskFinishDelegate;
        public IXDEDOR._ITaskServiceEvents_OnNewStatusEventHandler m_OnNewStatusDelegate;
        public IXDEDOR._ITaskServiceEvents_OnNewProgressEventHandler m_OnNewProgressDelegate;
        /// <summary>
        /// Set to 0 in the constructor and neither read nor changed anywhere in this class.
        /// </summary>
        public int m_dwCookie;
        public void OnTaskFinish(string strTaskID, IXDEDOR.IAsyncResult oResult)
        {
            if (m_OnTaskFinishDelegate != null)
            {
                m_OnTaskFinishDelegate(strTaskID, oResult);
                return;
            }
        }

        public void OnNewStatus(string strTaskID, string strStatus)
        {
            if (m_OnNewStatusDelegate != null)
            {
                m_OnNewStatusDelegate(strTaskID, strStatus);
                return;
            }
        }

        public void OnNewProgress(string strTaskID, double dblPercentage)
        {
            if (m_OnNewProgressDelegate != null)
            {
                m_OnNewProgressDelegate(strTaskID, dblPercentage);
                return;
            }
        }

        /// <summary>
        /// Internal, so only this assembly creates sinks. All delegates start null, so callbacks
        /// are ignored until a handler is stored.
        /// </summary>
        internal _ITaskServiceEvents_SinkHelper() { m_dwCookie = 0; m_OnTaskFinishDelegate = null; m_OnNewStatusDelegate = null; m_OnNewProgressDelegate = null; }
    }
}

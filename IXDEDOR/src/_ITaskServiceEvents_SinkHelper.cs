using System;

namespace IXDEDOR {
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _ITaskServiceEvents_SinkHelper : IXDEDOR._ITaskServiceEvents {
        public IXDEDOR._ITaskServiceEvents_OnTaskFinishEventHandler m_OnTaskFinishDelegate;
        public IXDEDOR._ITaskServiceEvents_OnNewStatusEventHandler m_OnNewStatusDelegate;
        public IXDEDOR._ITaskServiceEvents_OnNewProgressEventHandler m_OnNewProgressDelegate;
        public int m_dwCookie;
        public void OnTaskFinish(string a, IXDEDOR.IAsyncResult b)
        {
            if (m_OnTaskFinishDelegate != null)
            {
                m_OnTaskFinishDelegate(a, b);
                return;
            }
        }

        public void OnNewStatus(string a, string b)
        {
            if (m_OnNewStatusDelegate != null)
            {
                m_OnNewStatusDelegate(a, b);
                return;
            }
        }

        public void OnNewProgress(string a, double b)
        {
            if (m_OnNewProgressDelegate != null)
            {
                m_OnNewProgressDelegate(a, b);
                return;
            }
        }

        internal _ITaskServiceEvents_SinkHelper() { m_dwCookie = 0; m_OnTaskFinishDelegate = null; m_OnNewStatusDelegate = null; m_OnNewProgressDelegate = null; }
    }
}

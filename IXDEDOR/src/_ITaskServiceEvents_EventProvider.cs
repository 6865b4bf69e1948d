/*
 * Wraps a COM connection point container so .NET handlers can subscribe to three server events:
 * task finished, new status and new progress. The first add call looks up the connection point and
 * creates the helper list, and every add registers its own sink helper with the server and records
 * that helper's cookie. A remove call finds the first helper holding an equal delegate for that
 * event, unregisters it by its cookie and, if it was the last helper of any event, releases the
 * connection point. All six add and remove methods lock on the instance, so they never interleave.
 */
namespace IXDEDOR {
    
    
    /// <summary>
    ///_ITaskServiceEvents_EventProvider 的客户端实现是 IXDEDOR._ITaskServiceEvents_Event。
    ///客户可以调用 _ITaskServiceEvents_Event 上的 add_<event-name> 方法，将客
    ///户端接收器安装为将从服务器对象接收事件。
    ///</summary>
    internal sealed class _ITaskServiceEvents_EventProvider : IXDEDOR._ITaskServiceEvents_Event, System.IDisposable {
        
        /// <summary>
        ///对最初实例化此实例的对象的引用。
        ///</summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        ///此类已为其提供事件的一组 EventSinkHelpers 。
        ///</summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        ///用于接收事件的 ConnectionPoint。
        ///</summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        ///已使用一组伙伴 EventInterface 信息初始化事件提供者。
        ///</summary>
        private void Init() {
            // Is called only under the lock and only while m_ConnectionPoint is null, so after a
            // full teardown the next add starts again with a new connection point and an empty
            // list.
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint;
            System.Guid tempRef_EventInterface = new System.Guid(new byte[] {
                        225,
                        41,
                        0,
                        70,
                        53,
                        236,
                        26,
                        75,
                        137,
                        67,
                        164,
                        175,
                        107,
                        223,
                        160,
                        187});
            // If this lookup throws, m_ConnectionPoint stays null, and the next add call runs Init
            // again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tempRef_EventInterface, out tempConnectionPoint);
            this.m_ConnectionPoint = tempConnectionPoint;
            // The list exists only between the first add and the removal of the last sink, so the
            // remove methods treat null as having nothing to remove.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        ///为 IXDEDOR.OnTaskFinishEventHandler 事件安装新的接收器。
        ///</summary>
        public void add_OnTaskFinish(IXDEDOR._ITaskServiceEvents_OnTaskFinishEventHandler eventHandler) {
            IXDEDOR._ITaskServiceEvents_SinkHelper eventSinkHelper;
            int cookie;
            // Monitor.Enter sets lockTaken only once the lock is held, so the finally block exits
            // only a lock it actually took. The same lock on this is used by every add and remove
            // method.
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // The connection point is resolved lazily here, so constructing the provider does
                // not touch the server.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                eventSinkHelper = new IXDEDOR._ITaskServiceEvents_SinkHelper();
                // The server returns a cookie for this sink, and Unadvise needs it later. If
                // Advise throws, the helper is never added to the list, so no half-registered
                // entry remains.
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                // Each helper carries exactly one delegate and its other two delegate fields stay
                // null. Each remove method relies on this to skip helpers that belong to the other
                // events.
                eventSinkHelper.m_OnTaskFinishDelegate = eventHandler;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        ///移除为 IXDEDOR.OnTaskFinishEventHandler 事件安装的现有接收器。
        ///</summary>
        public void remove_OnTaskFinish(IXDEDOR._ITaskServiceEvents_OnTaskFinishEventHandler eventHandler) {
            int eventHelperCount;
            int eventCounter;
            IXDEDOR._ITaskServiceEvents_SinkHelper eventSinkHelper;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // The list is null before any add and after the last sink was removed, and in that
                // case the call does nothing.
                if ((this.m_aEventSinkHelpers != null)) {
                    // The count is read before removal and the loop returns right after RemoveAt,
                    // so the shrinking list never skips an index.
                    eventHelperCount = this.m_aEventSinkHelpers.Count;
                    eventCounter = 0;
                    for (
                    ; (eventCounter < eventHelperCount); 
                    eventCounter = (eventCounter + 1)) {
                        eventSinkHelper = ((IXDEDOR._ITaskServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[eventCounter]));
                        // Delegate equality compares the target and the method. If one handler was
                        // added twice, there are two helpers with their own cookies, and one
                        // remove unregisters only the first of them.
                        if (((eventSinkHelper.m_OnTaskFinishDelegate != null) 
                                    && eventSinkHelper.m_OnTaskFinishDelegate.Equals(eventHandler))) {
                            this.m_aEventSinkHelpers.RemoveAt(eventCounter);
                            this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // eventHelperCount is the count before removal, so more than one means
                            // other sinks remain. For example, with 3 helpers, 2 are left and the
                            // method returns. With 1 helper the list is now empty and everything
                            // is released.
                            if ((eventHelperCount > 1)) {
                                return;
                            }
                            // The connection point and the list are dropped together, which keeps
                            // the null checks in the add and remove methods consistent.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            return;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        ///为 IXDEDOR.OnNewStatusEventHandler 事件安装新的接收器。
        ///</summary>
        public void add_OnNewStatus(IXDEDOR._ITaskServiceEvents_OnNewStatusEventHandler eventHandler) {
            IXDEDOR._ITaskServiceEvents_SinkHelper eventSinkHelper;
            int cookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                // This follows the same path as add_OnTaskFinish. Only the delegate field set
                // below differs, and it ties this helper to the status event.
                eventSinkHelper = new IXDEDOR._ITaskServiceEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnNewStatusDelegate = eventHandler;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        ///移除为 IXDEDOR.OnNewStatusEventHandler 事件安装的现有接收器。
        ///</summary>
        public void remove_OnNewStatus(IXDEDOR._ITaskServiceEvents_OnNewStatusEventHandler eventHandler) {
            int eventHelperCount;
            int eventCounter;
            IXDEDOR._ITaskServiceEvents_SinkHelper eventSinkHelper;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((this.m_aEventSinkHelpers != null)) {
                    eventHelperCount = this.m_aEventSinkHelpers.Count;
                    eventCounter = 0;
                    for (
                    ; (eventCounter < eventHelperCount); 
                    eventCounter = (eventCounter + 1)) {
                        eventSinkHelper = ((IXDEDOR._ITaskServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[eventCounter]));
                        // Only helpers created by add_OnNewStatus have this field set, so a
                        // handler added for another event never matches here.
                        if (((eventSinkHelper.m_OnNewStatusDelegate != null) 
                                    && eventSinkHelper.m_OnNewStatusDelegate.Equals(eventHandler))) {
                            this.m_aEventSinkHelpers.RemoveAt(eventCounter);
                            this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // The list is shared by all three events, so the connection point
                            // stays alive while any event still has a sink. For example, one
                            // finish sink plus one status sink gives a count of 2, and removing
                            // the status sink keeps the connection point.
                            if ((eventHelperCount > 1)) {
                                return;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            return;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        ///为 IXDEDOR.OnNewProgressEventHandler 事件安装新的接收器。
        ///</summary>
        public void add_OnNewProgress(IXDEDOR._ITaskServiceEvents_OnNewProgressEventHandler eventHandler) {
            IXDEDOR._ITaskServiceEvents_SinkHelper eventSinkHelper;
            int cookie;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                // Every add creates a separate helper and a separate Advise call, so the server
                // holds one registration per subscribed handler.
                eventSinkHelper = new IXDEDOR._ITaskServiceEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnNewProgressDelegate = eventHandler;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        ///移除为 IXDEDOR.OnNewProgressEventHandler 事件安装的现有接收器。
        ///</summary>
        public void remove_OnNewProgress(IXDEDOR._ITaskServiceEvents_OnNewProgressEventHandler eventHandler) {
            int eventHelperCount;
            int eventCounter;
            IXDEDOR._ITaskServiceEvents_SinkHelper eventSinkHelper;
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((this.m_aEventSinkHelpers != null)) {
                    eventHelperCount = this.m_aEventSinkHelpers.Count;
                    eventCounter = 0;
                    for (
                    ; (eventCounter < eventHelperCount); 
                    eventCounter = (eventCounter + 1)) {
                        eventSinkHelper = ((IXDEDOR._ITaskServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[eventCounter]));
                        // The match only looks at the progress delegate. A handler that was never
                        // added for progress leaves the loop without a change.
                        if (((eventSinkHelper.m_OnNewProgressDelegate != null) 
                                    && eventSinkHelper.m_OnNewProgressDelegate.Equals(eventHandler))) {
                            this.m_aEventSinkHelpers.RemoveAt(eventCounter);
                            this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if ((eventHelperCount > 1)) {
                                return;
                            }
                            // After this release the next add of any event calls Init, which finds
                            // a new connection point and starts an empty list.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            return;
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        ///构造函数
        ///</summary>
        public _ITaskServiceEvents_EventProvider(object container) {
            // The cast fails at construction if the object does not implement
            // IConnectionPointContainer. No COM call is made until the first add.
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose() {
			// Unregisters every sink still advised and releases the connection point, as removing
			// the last sink does, so nothing is left for finalization.
			bool lockTaken = false;
			try {
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint != null)) {
					foreach (IXDEDOR._ITaskServiceEvents_SinkHelper eventSinkHelper in this.m_aEventSinkHelpers) {
						this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
					this.m_ConnectionPoint = null;
					this.m_aEventSinkHelpers = null;
				}
			}
			finally {
				if (lockTaken) {
					System.Threading.Monitor.Exit(this);
				}
			}
			System.GC.SuppressFinalize( this );
		}
    }
}

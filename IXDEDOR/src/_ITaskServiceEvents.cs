/*
 * TaskService 的事件和 IXDEDOR 组件的其余 COM 互操作声明：
 * 事件源接口 _ITaskServiceEvents、事件接口 _ITaskServiceEvents_Event（add_/remove_ 方法形式）、
 * 三个事件委托、IHashtable、IKFBase，以及 coclass 接口 BaseUtil、Globals、TaskService、
 * PerformanceCounter、StringBuilder。
 * TaskServiceClass 的这一部分是它实现 _ITaskServiceEvents_Event 的六个方法（其余成员在 TaskServiceClass.cs）。
 * _ITaskServiceEvents 的 GUID 即 _ITaskServiceEvents_EventProvider 查找连接点所用的事件接口 GUID，
 * coclass 接口的 GUID 与其默认接口相同。
 */
namespace IXDEDOR
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The source interface is dispatch-only, so the component raises each event by calling
    /// IDispatch::Invoke with its DispId. DispIds 1 to 3 below must match the ones the component
    /// fires.
    /// </summary>
    [ComImport, Guid("460029E1-EC35-4B1A-8943-A4AF6BDFA0BB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _ITaskServiceEvents
    {
        /// <summary>
        /// Passes the task id string and the result object, marshaled as an interface pointer typed
        /// IAsyncResult.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OnTaskFinish([In, MarshalAs(UnmanagedType.BStr)] string strTaskID, [In, MarshalAs(UnmanagedType.Interface)] IAsyncResult oResult);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void OnNewStatus([In, MarshalAs(UnmanagedType.BStr)] string strTaskID, [In, MarshalAs(UnmanagedType.BStr)] string strStatus);
        /// <summary>
        /// Progress arrives as a plain double, with no range enforced here.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void OnNewProgress([In, MarshalAs(UnmanagedType.BStr)] string strTaskID, [In] double dblPercentage);
    }

    /// <summary>
    /// These delegates are hidden from COM and serve only as the managed handlers passed to the
    /// add_ and remove_ methods.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ITaskServiceEvents_OnTaskFinishEventHandler(string strTaskID, IAsyncResult oResult);

    [ComVisible(false)]
    public delegate void _ITaskServiceEvents_OnNewStatusEventHandler(string strTaskID, string strStatus);

    [ComVisible(false)]
    public delegate void _ITaskServiceEvents_OnNewProgressEventHandler(string strTaskID, double dblPercentage);

    /// <summary>
    /// ComEventInterface links this managed interface to the dispatch source interface and to
    /// _ITaskServiceEvents_EventProvider, which attaches handlers to the component's connection
    /// point.
    /// </summary>
    [ComEventInterface(typeof(_ITaskServiceEvents), typeof(_ITaskServiceEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _ITaskServiceEvents_Event
    {
        /// <summary>
        /// These are declared as plain methods rather than events, so managed callers subscribe by
        /// calling add_ and detach by calling remove_ with the matching delegate.
        /// </summary>
        void add_OnTaskFinish(_ITaskServiceEvents_OnTaskFinishEventHandler eventHandler);
        void remove_OnTaskFinish(_ITaskServiceEvents_OnTaskFinishEventHandler eventHandler);
        void add_OnNewStatus(_ITaskServiceEvents_OnNewStatusEventHandler eventHandler);
        void remove_OnNewStatus(_ITaskServiceEvents_OnNewStatusEventHandler eventHandler);
        void add_OnNewProgress(_ITaskServiceEvents_OnNewProgressEventHandler eventHandler);
        void remove_OnNewProgress(_ITaskServiceEvents_OnNewProgressEventHandler eventHandler);
    }

    /// <summary>
    /// Declares no members, so this type can serve only as a marshaling or cast target for its
    /// interface GUID.
    /// </summary>
    [ComImport, Guid("A1D4AC6F-91EB-4D69-9B14-AB454CC15AD3"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IHashtable
    {
    }

    [ComImport, Guid("94E65F2B-FA5D-43C2-8E13-2D27DC258D6C"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IKFBase
    {
    }

    /// <summary>
    /// CoClass lets C# code write new BaseUtil(), which creates a BaseUtilClass. The interfaces
    /// below follow the same pattern for their classes.
    /// </summary>
    [ComImport, Guid("114DCB9B-600B-4580-968F-F927E42F53FD"), CoClass(typeof(BaseUtilClass))]
    public interface BaseUtil : IBaseUtil
    {
    }

    [ComImport, Guid("D05B1517-D690-4551-9AD3-3ABD77F9E09C"), CoClass(typeof(GlobalsClass))]
    public interface Globals : IGlobals
    {
    }

    /// <summary>
    /// Also includes the event interface, so an object created with new TaskService() offers both
    /// the task methods and event subscription.
    /// </summary>
    [ComImport, Guid("90FB73DB-BD8F-4B7D-BDED-529FA1C2E530"), CoClass(typeof(TaskServiceClass))]
    public interface TaskService : ITaskService, _ITaskServiceEvents_Event
    {
    }

    [ComImport, Guid("962CFF5F-94C3-4143-A4DB-75843F447AAA"), CoClass(typeof(PerformanceCounterClass))]
    public interface PerformanceCounter : IPerformanceCounter
    {
    }

    [ComImport, Guid("0DDCD94A-535C-4A77-8B5B-2E104D0A8844"), CoClass(typeof(StringBuilderClass))]
    public interface StringBuilder : IStringBuilder
    {
    }

    public partial class TaskServiceClass
    {
        /// <summary>
        /// InternalCall with no body means the runtime's COM interop forwards these calls on the
        /// ComImport class to the component.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnTaskFinish(_ITaskServiceEvents_OnTaskFinishEventHandler eventHandler);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnTaskFinish(_ITaskServiceEvents_OnTaskFinishEventHandler eventHandler);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnNewStatus(_ITaskServiceEvents_OnNewStatusEventHandler eventHandler);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnNewStatus(_ITaskServiceEvents_OnNewStatusEventHandler eventHandler);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnNewProgress(_ITaskServiceEvents_OnNewProgressEventHandler eventHandler);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnNewProgress(_ITaskServiceEvents_OnNewProgressEventHandler eventHandler);
    }
}

namespace IXDEDOR
{
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The class TaskService represents the IXDEDOR.TaskService COM component.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F8CE03F6-F942-46E9-AEF4-00799497C324")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("IXDEDOR._ITaskServiceEvents\0\0")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class TaskServiceClass : ITaskService, TaskService, _ITaskServiceEvents_Event {
        
        /// <summary>
        /// Creates a task.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610743808)]
        public virtual extern String NewTask([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object dictTask, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object vParameter);
        
        /// <summary>
        /// Cancels a task.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610743809)]
        public virtual extern bool CancelTask([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strTaskID);
        
        /// <summary>
        /// Gets the task status.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610743810)]
        public virtual extern ITaskStatus QueryTaskStatus([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strTaskID);
    }
    
    /// <summary>
    /// WinPlatform Enumeration
    /// 操作系统版本号
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("8A5DB711-F3E2-4CED-8F92-0332D32A3838")]
    public enum WinPlatformConst {
        
        /// <summary>
        /// Constant PLATFORM_WIN32s(0) : name=PLATFORM_WIN32s
        /// </summary>
        PLATFORM_WIN32s = 0,
        
        /// <summary>
        /// Constant PLATFORM_WIN32_WINDOWS(1) : name=PLATFORM_WIN32_WINDOWS
        /// </summary>
        PLATFORM_WIN32_WINDOWS = 1,
        
        /// <summary>
        /// Constant PLATFORM_WIN32_NT(2) : name=PLATFORM_WIN32_NT
        /// </summary>
        PLATFORM_WIN32_NT = 2,
    }
    
    /// <summary>
    ///  文件内容编码方式
    /// </summary>
    public enum TextFileEncoding {
        
        /// <summary>
        /// Constant AutoParseMode(0) : name=AutoParseMode
        /// </summary>
        AutoParseMode = 0,
        
        /// <summary>
        /// Constant AsciiEncoding(1) : name=AsciiEncoding
        /// </summary>
        AsciiEncoding = 1,
        
        /// <summary>
        /// Constant UnicodeEncoding(2) : name=UnicodeEncoding
        /// </summary>
        UnicodeEncoding = 2,
        
        /// <summary>
        /// Constant Utf8Encoding(3) : name=Utf8Encoding
        /// </summary>
        Utf8Encoding = 3,
    }
    
    /// <summary>
    /// TaskStatusConst Enumeration
    /// 任务执行过程中几种状态码的数值
    /// </summary>
    public enum TaskStatusConst {
        
        /// <summary>
        /// Constant tsUnknown(0) : name=tsUnknown
        /// </summary>
        tsUnknown = 0,
        
        /// <summary>
        /// Constant tsWaiting(1) : name=tsWaiting
        /// </summary>
        tsWaiting = 1,
        
        /// <summary>
        /// Constant tsRunning(2) : name=tsRunning
        /// </summary>
        tsRunning = 2,
        
        /// <summary>
        /// Constant tsFinished(4) : name=tsFinished
        /// </summary>
        tsFinished = 4,
        
        /// <summary>
        /// Constant tsInterrupted(64) : name=tsInterrupted
        /// </summary>
        tsInterrupted = 64,
    }
}

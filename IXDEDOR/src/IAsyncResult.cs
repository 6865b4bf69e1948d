/*
 * Declares a dispatch-only, non-extensible COM interface with three read-only results of an
 * asynchronous task: whether an error occurred, the error object and the return value.
 * _ITaskServiceEvents_SinkHelper.OnTaskFinish receives it together with the task ID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IXDEDOR {
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("30DC0726-F2E6-4C42-A010-72ED139849AF")]
    [global::System.Runtime.InteropServices.TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
    public interface IAsyncResult {
        [global::System.Runtime.InteropServices.DispId(0x60020000)]
        bool ErrorOccurred {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0x60020000)]
            get; 
        }
        [global::System.Runtime.InteropServices.DispId(0x60020001)]
        object ErrorInfo {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [DispId(0x60020001)]
            get; 
        }
        /// <summary>
        /// ReturnValue is marshaled as a VARIANT, so it can hold any automation type, while
        /// ErrorInfo comes back as an IDispatch object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(0x60020002)]
        object ReturnValue {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(0x60020002)]
            get; 
        }
    }
}

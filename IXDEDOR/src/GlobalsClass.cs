/*
 * Declares the COM-imported global factory object whose extern methods hand out hashtables,
 * late-bound objects, file, text, memory and shared-memory streams, encoders and digest objects.
 * FAppObject and FPreDeclId mark it in the type library as an application object with a
 * predeclared instance, and FCanCreate also lets it be created directly. The factories feed each
 * other: kfGetDataStream takes the IBinaryStream that the file, memory and shared-memory factories
 * return. Default parameter values are compiled into each caller, so changing one here reaches
 * callers only after they are recompiled.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IXDEDOR {
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.Guid("B76EACD1-C6CE-4322-A0F6-CE0850DDF283")]
    [global::System.Runtime.InteropServices.TypeLibType(TypeLibTypeFlags.FAppObject | TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FPreDeclId)]
    public class GlobalsClass : IGlobals, Globals {
        /// <summary>
        /// nInitCapacity defaults to 16 and oKFBase to null when callers omit them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020004)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IHashtable kfGetHashtable([In] int nInitCapacity = 16, [In] [MarshalAs(UnmanagedType.Interface)] IKFBase oKFBase = null);

        /// <summary>
        /// Returns the object through IDispatch as a plain object, so callers use it late-bound.
        /// strServer defaults to an empty string and bRaiseError to true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020005)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object kfCreateObject([In] [MarshalAs(UnmanagedType.BStr)] string strClass, [In] [MarshalAs(UnmanagedType.BStr)] string strServer = "", [In] bool bRaiseError = true);

        /// <summary>
        /// accessMode takes an AccessFileMode value, and bTruncate defaults to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020006)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IBinaryStream kfGetFileStream([In] [MarshalAs(UnmanagedType.BStr)] string strFilePath, [In] AccessFileMode accessMode, [In] bool bTruncate = false);

        /// <summary>
        /// Takes the same arguments as kfGetFileStream plus a TextFileEncoding that defaults to
        /// AutoParseMode, and returns an ITextStream instead of a binary stream.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020007)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ITextStream kfGetTextStream([In] [MarshalAs(UnmanagedType.BStr)] string strFilePath, [In] AccessFileMode accessMode, [In] bool bTruncate = false, [In] TextFileEncoding encoding = TextFileEncoding.AutoParseMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020008)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IBinaryStream kfGetMemoryStream([In] int nInitCapacity);

        /// <summary>
        /// strName identifies the shared block, and nCapacity defaults to 8192 when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020009)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IBinaryStream kfGetSharedMemory([In] [MarshalAs(UnmanagedType.BStr)] string strName, [In] int nCapacity = 8192);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002000A)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IDataStream kfGetDataStream([In] [MarshalAs(UnmanagedType.Interface)] IBinaryStream rawStream);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002000B)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ITextEncoder kfGetHexEncoder([In] bool bUpperCase = false);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002000C)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ITextEncoder kfGetBase64Encoder();

        /// <summary>
        /// strAlgID selects the digest algorithm by name and defaults to "MD5".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002000D)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IMessageDigest kfGetMDObject([In] [MarshalAs(UnmanagedType.BStr)] string strAlgID = "MD5");

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002000E)]
        public virtual extern int kfStringHash([In] [MarshalAs(UnmanagedType.BStr)] string strKey);
    }
}

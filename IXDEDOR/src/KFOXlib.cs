/*
 * Declares .NET views of four COM interfaces so managed code can call an external component: a
 * utility interface with logon, service, administrator, environment and int-argument arithmetic
 * calls, a factory of streams, encoders and hashtables, a binary stream and a typed data stream.
 * No managed state lives here; the runtime forwards each call to the COM object behind the
 * reference. The usual data path is an IBinaryStream from one of the IGlobals factory methods,
 * passed to kfGetDataStream, which returns an IDataStream for typed reads and writes.
 */
namespace IXDEDOR
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport means no managed body exists, and the Guid must equal the component's interface ID
    /// or the cast to this interface fails. As a dual interface it is called through the vtable in
    /// declaration order, so reordering or inserting members breaks early-bound calls even when the
    /// DispIds stay correct.
    /// </summary>
    [Guid("114dcb9b-600b-4580-968f-f927e42f53fd"), ComImport, TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IBaseUtil
    {
        /// <summary>
        /// No PreserveSig is set, so a failing HRESULT surfaces as a COMException and the int is
        /// the component's return value; the three strings are marshalled as BSTRs.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int SSPLogonUser([MarshalAs(UnmanagedType.BStr), In] string bsDomain, [MarshalAs(UnmanagedType.BStr), In] string bsUser, [MarshalAs(UnmanagedType.BStr), In] string bsPwd);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IsAdministrator();
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int PipeLogonUser([MarshalAs(UnmanagedType.BStr), In] string bsDomain, [MarshalAs(UnmanagedType.BStr), In] string bsUser, [MarshalAs(UnmanagedType.BStr), In] string bsPwd);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int NetUserIsAdmin([MarshalAs(UnmanagedType.BStr), In] string bsUser);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int CheckServiceStatus([MarshalAs(UnmanagedType.BStr), In] string sServiceName);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int kfStartService([MarshalAs(UnmanagedType.BStr), In] string bsServiceName);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Add([In] int p, [In] int q);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Cmp([In] int p, [In] int q);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string CnvSt([In] int p);
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Copyf([In] int p, [In] int q);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Decf([In] int p);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Divd([In] int p, [In] int d, [In] int q);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Gete([In] int p, [In] int j);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Getl([In] int p);
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Inc([In] int p, [In] int a);
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Isf([In] int p, [In] int a);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int LargeInit([In] int ix);
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Letf([In] int p, [In] int c);
        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Lsft([In] int p, [In] int r);
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Moddiv([In] int p, [In] int m);
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Modmlt([In] int p, [In] int q, [In] int m);
        [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Modpwr([In] int p, [In] int q, [In] int m);
        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Mult([In] int p, [In] int q, [In] int r);
        [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Ratdec([MarshalAs(UnmanagedType.BStr), Out, In] ref string pbsVal, [In] int p, [In] int q);
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Rsft([In] int p, [In] int r);
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Subt([In] int p, [In] int q);
        [DispId(0x1b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IsInSideVirtualMachine();
        [DispId(0x1c), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string HDSerialNumRead();
    }

    /// <summary>
    /// Unlike IBaseUtil and IGlobals this interface lacks FNonExtensible. The Write and Read
    /// methods pair by type: Integer uses a 16-bit short and Long a 32-bit int, following the
    /// signatures.
    /// </summary>
    [Guid("5fe833a9-5fa1-4ad8-a921-23ade5fd6a2b"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IDataStream
    {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void WriteInteger([In] short nData);
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void WriteLong([In] int lngData);
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void WriteSingle([In] float sngData);
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void WriteDouble([In] double dblData);
        [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void WriteString([MarshalAs(UnmanagedType.BStr), In] string strData);
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void WriteCurrency([MarshalAs(UnmanagedType.Currency), In] decimal curData);
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void WriteDate([In] DateTime dtData);
        [DispId(0x60020007), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int WriteObject([MarshalAs(UnmanagedType.IDispatch), In] object obj);
        [DispId(0x60020008), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short ReadInteger();
        [DispId(0x60020009), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int ReadLong();
        [DispId(0x6002000a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        float ReadSingle();
        [DispId(0x6002000b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        double ReadDouble();
        [DispId(0x6002000c), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ReadString([In] int nLength);
        [DispId(0x6002000d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal ReadCurrency();
        [DispId(0x6002000e), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        DateTime ReadDate();
        [DispId(0x6002000f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object ReadObject();
    }

    /// <summary>
    /// A factory: every method returns a new interface reference built by the component, and the
    /// stream methods here feed kfGetDataStream.
    /// </summary>
    [Guid("d05b1517-d690-4551-9ad3-3abd77f9e09c"), ComImport, TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IGlobals
    {
        [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IHashtable kfGetHashtable([In] int nInitCapacity = 0x10, [MarshalAs(UnmanagedType.Interface), In] IKFBase oKFBase = null);
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object kfCreateObject([MarshalAs(UnmanagedType.BStr), In] string strClass, [MarshalAs(UnmanagedType.BStr), In] string strServer = "", [In] bool bRaiseError = true);
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IBinaryStream kfGetFileStream([MarshalAs(UnmanagedType.BStr), In] string strFilePath, [In] AccessFileMode accessMode, [In] bool bTruncate = false);
        [DispId(0x60020007), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITextStream kfGetTextStream([MarshalAs(UnmanagedType.BStr), In] string strFilePath, [In] AccessFileMode accessMode, [In] bool bTruncate = false, [In] TextFileEncoding encoding = TextFileEncoding.AutoParseMode);
        [DispId(0x60020008), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IBinaryStream kfGetMemoryStream([In] int nInitCapacity);
        [DispId(0x60020009), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IBinaryStream kfGetSharedMemory([MarshalAs(UnmanagedType.BStr), In] string strName, [In] int nCapacity = 0x2000);
        [DispId(0x6002000a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IDataStream kfGetDataStream([MarshalAs(UnmanagedType.Interface), In] IBinaryStream rawStream);
        [DispId(0x6002000b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITextEncoder kfGetHexEncoder([In] bool bUpperCase = false);
        [DispId(0x6002000c), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITextEncoder kfGetBase64Encoder();
        [DispId(0x6002000d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IMessageDigest kfGetMDObject([MarshalAs(UnmanagedType.BStr), In] string strAlgID = "MD5");
        [DispId(0x6002000e), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int kfStringHash([MarshalAs(UnmanagedType.BStr), In] string strKey);
    }

    /// <summary>
    /// Buffers are typed as System.Array and crossed by reference, so the callee may replace the
    /// array and the caller must use the reference it holds after the call.
    /// </summary>
    [Guid("f301fcb7-f0d0-4eee-a00c-e82ccca29746"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IBinaryStream
    {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Read([In, Out] ref Array buffer);
        /// <summary>
        /// Optional with DefaultParameterValue records -1 in metadata, so callers that omit nLen
        /// pass -1; the component decides what that value means.
        /// </summary>
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int ReadEx([In, Out] ref Array buffer, [In] int nStartIndex, [Optional, DefaultParameterValue(-1), In] int nLen);
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Write([In, Out] ref Array buffer);
        /// <summary>
        /// Uses the same argument scheme as ReadEx, including the default of -1 for nLen.
        /// </summary>
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int WriteEx([In, Out] ref Array buffer, [In] int nStartIndex, [Optional, DefaultParameterValue(-1), In] int nLen);
        [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Skip([In] int nBytes);
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Flush();
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Close();
        [DispId(0x60020007), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Reset();

        /// <summary>
        /// Read-only; the DispId appears on the property and on its getter so both late-bound and
        /// early-bound callers reach the same member.
        /// </summary>
        [DispId(0x60020008)]
        int Size { [DispId(0x60020008), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
    }
}

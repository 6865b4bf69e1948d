/*
 * Declares .NET views of a set of COM interfaces, one structure and two creatable classes, so
 * managed code can call an external component. The component covers hashing, path and string
 * helpers, system information, task scheduling, text encoding, text streams and window messages.
 * No member has a body: each is marked InternalCall, and the runtime forwards every call to the
 * COM object behind the reference. The task types link together. ITaskService.NewTask returns a
 * string, and CancelTask and QueryTaskStatus take a string task ID. ITask.Run receives an
 * ITaskContext, whose members take status text and a progress value and expose a cancel flag.
 */
namespace IXDEDOR {

    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    /// <summary>
    /// For a dual interface, the order of the members sets their vtable slots, while the DispIds
    /// only govern late-bound IDispatch calls. Members must therefore not be reordered or inserted
    /// in the middle unless the COM definition changes the same way. Update and UpdateEx take the
    /// array by reference as a SAFEARRAY marked in/out, so the component may hand back a different
    /// array. When nLen is omitted from C#, -1 is sent.
    /// </summary>
    [ComImport, Guid("0237B9A3-1D41-4EC3-93D1-5899BFF14D6C"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IMessageDigest {

        // Notes for get_HashAlgorithm:
        //   Returns the Hash Algorithm ID.
        [DispId(0x60020000)]
        string HashAlgorithm { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
       
        // Notes for get_DigestLength:
        //   Get Hash Diget Length
        [DispId(0x60020001)]
        int DigestLength { [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        // Notes for Update:
        //   Continuing message digest operation, add more message to current message digest operation.
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)]
        void Update([In, Out] ref Array inputArray);
       
        // Notes for UpdateEx:
        //   Message digest helper method.
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateEx([In, Out] ref Array inputArray, [In] int nStartIndex, [In, Optional, DefaultParameterValue(-1)] int nLen);
        
        // Notes for GetFinalDigest:
        //   Finalize message digest.
        [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall)]
        Array GetFinalDigest();
        
        // Notes for Reset:
        //   Reset the message digest
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();
    }

    /// <summary>
    /// Every string crosses the boundary as a BSTR. In COM interop, IsFullPath's bool is marshaled
    /// by default as a VARIANT_BOOL.
    /// </summary>
    [ComImport, Guid("6798B9A1-0EBF-43BA-AB60-D5E1546078E7"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IPathUtil
    {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)]
        bool IsFullPath([In, MarshalAs(UnmanagedType.BStr)] string strPath);
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string AddBackslash([In, MarshalAs(UnmanagedType.BStr)] string strPath);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string RemoveBackslash([In, MarshalAs(UnmanagedType.BStr)] string strPath);
        /// <summary>
        /// The directory part and the relative path arrive as two separate strings, and the
        /// component decides how they are joined.
        /// </summary>
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string BuildFullPath([In, MarshalAs(UnmanagedType.BStr)] string sDirPart, [In, MarshalAs(UnmanagedType.BStr)] string sRelativePath);
    }

    /// <summary>
    /// PerformanceCounterClass repeats these two members with the same DispIds, so any change here
    /// must be made there too.
    /// </summary>
    [Guid("962CFF5F-94C3-4143-A4DB-75843F447AAA"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), ComImport]
    public interface IPerformanceCounter
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002)]
        void Start();
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall)]
        void Finish();
    }

    /// <summary>
    /// StringBuilderClass implements this interface, so its instances accept these edits. Positions
    /// and lengths are plain 32-bit ints, passed through unchanged.
    /// </summary>
    [ComImport, Guid("0DDCD94A-535C-4A77-8B5B-2E104D0A8844"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IStringBuilder
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002)]
        void Append([In, MarshalAs(UnmanagedType.BStr)] string strTail);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)]
        void Insert([In] int nPosBefore, [In, MarshalAs(UnmanagedType.BStr)] string strTarget);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)]
        void Remove([In] int nStartPos, [In] int nLength);
        /// <summary>
        /// Start, length and new text go in one call, so the text does not pass through an
        /// intermediate state between a removal and an insertion.
        /// </summary>
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall)]
        void Replace([In] int nStartPos, [In] int nLength, [In, MarshalAs(UnmanagedType.BStr)] string strNew);
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall)]
        void Reverse();
    }

    /// <summary>
    /// Every property is read-only, and each read is a call into the component. Code that uses a
    /// value several times can read it once into a local.
    /// </summary>
    [Guid("3095CD42-A4BE-439B-9772-7100F17D5447"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), ComImport]
    public interface ISystemInfo
    {
        /// <summary>
        /// The structure is returned by value and marshaled using the layout declared on OSVERSION.
        /// </summary>
        [DispId(0x60020000)]
        OSVERSION OSVERSION { [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(0x60020001)]
        string ComputerName { [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        
        [DispId(0x60020002)]
        string LogonUser { [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        
        /// <summary>
        /// The result comes back as a bare IDispatch object with no typed interface. Callers must
        /// use late binding, such as dynamic or reflection, to read it.
        /// </summary>
        [DispId(0x60020003)]
        object LocalIPList { [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        
        [DispId(0x60020004)]
        int CurrentProcessID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)] get; }
        
        [DispId(0x60020005)]
        int CurrentThreadID { [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        /// <summary>
        /// WorkingSet, PhysicalMemory and AvailableMemory are signed 32-bit ints. Their units are
        /// defined by the component.
        /// </summary>
        [DispId(0x60020006)]
        int WorkingSet { [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(0x60020007)]
        int PhysicalMemory { [DispId(0x60020007), MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(0x60020008)]
        int AvailableMemory { [DispId(0x60020008), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// Marking object with UnmanagedType.Struct marshals it as a VARIANT. Both the parameter and
    /// the result of Run therefore cross as VARIANTs, while the context is passed as a typed
    /// interface pointer.
    /// </summary>
    [ComImport, Guid("E8B536DF-744D-48AD-8E77-EB4D8222686A"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITask
    {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Run([In, MarshalAs(UnmanagedType.Struct)] object vParamter, [In, MarshalAs(UnmanagedType.Interface)] ITaskContext oTaskContext);
    }
    
    /// <summary>
    /// Run receives an object of this type for the length of the task.
    /// </summary>
    [ComImport, Guid("BF0DA97F-77B7-4F71-ABDC-BB03C1744651"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITaskContext
    {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)]
        void RefreshStatus([In, MarshalAs(UnmanagedType.BStr)] string strStatus);
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall)]
        void RefreshProgress([In] double dblPercentage);
        
        /// <summary>
        /// A read-only flag, so code running a task can poll it between steps.
        /// </summary>
        [DispId(0x60020002)]
        bool TaskCanceled { [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    [ComImport, Guid("90FB73DB-BD8F-4B7D-BDED-529FA1C2E530"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITaskService
    {
        /// <summary>
        /// dictTask is passed as an IDispatch pointer and vParameter as a VARIANT. The returned
        /// BSTR is the kind of string that CancelTask and QueryTaskStatus take.
        /// </summary>
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string NewTask([In, MarshalAs(UnmanagedType.IDispatch)] object dictTask, [In, MarshalAs(UnmanagedType.Struct)] object vParameter);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)]
        bool CancelTask([In, MarshalAs(UnmanagedType.BStr)] string strTaskID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITaskStatus QueryTaskStatus([In, MarshalAs(UnmanagedType.BStr)] string strTaskID);
    }

    /// <summary>
    /// By default COM interop marshals the DateTime properties as OLE DATE values. Result comes
    /// back as an interface pointer typed as IAsyncResult.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("32E00D8C-FBF5-4E21-B1CB-F0835BA3AD5D")]
    public interface ITaskStatus
    {
        [DispId(0x60020000)]
        TaskStatusConst Status { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)] get; }
        [DispId(0x60020001)]
        DateTime StartTime { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)] get; }
        [DispId(0x60020002)]
        DateTime FinishTime { [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60020003)]
        IAsyncResult Result { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Encode and EncodeEx turn an array into a BSTR, and Decode turns a BSTR back into an array.
    /// When EncodeEx's nLen is omitted from C#, -1 is sent, the same as in IMessageDigest.UpdateEx.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("0F10204F-C2E3-465A-90A7-2CECF2E7EA27")]
    public interface ITextEncoder
    {
        [DispId(0x60020000)]
        string EncoderName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Encode([In, Out] ref Array srcArray);
        
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string EncodeEx([In, Out] ref Array srcArray, [In] int nStartIndex, [In, Optional, DefaultParameterValue(-1)] int nLen);
        
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall)]
        Array Decode([In, MarshalAs(UnmanagedType.BStr)] string strMsg);
    }

    /// <summary>
    /// Reading, writing and position queries share one object. For example, a reader can call
    /// ReadLine while EndOfFile is false, using Line to report where it is. Close is declared here
    /// alongside the other calls.
    /// </summary>
    [ComImport, Guid("67C75A93-FB7A-4FE3-BC3B-8969026F382B"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITextStream
    {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Read([In] int nChars);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ReadLine();
        
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)]
        void Skip([In] int nChars);
        
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)]
        void SkipLine();
        
        [DispId(0x60020004)]
        int Line { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)] get; }
        
        [DispId(0x60020005)]
        bool EndOfLine { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)] get; }
        [DispId(0x60020006)]
        bool EndOfFile { [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60020007), MethodImpl(MethodImplOptions.InternalCall)]
        void Write([In, MarshalAs(UnmanagedType.BStr)] string str);
        [DispId(0x60020008), MethodImpl(MethodImplOptions.InternalCall)]
        void WriteLine([In, MarshalAs(UnmanagedType.BStr)] string str);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009)]
        void Close();
    }

    /// <summary>
    /// The optional defaults (false for bBackslash, true for bRegister, "MD5" for strAlgID) are
    /// compiled into each caller's call site. Changing a default here therefore takes effect only
    /// after callers are recompiled.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("114DCB8A-600B-4580-968F-F927E42F53FD")]
    public interface IUtil
    {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFolderPath([In] CommonFolderConst folderIndex, [In, Optional, DefaultParameterValue(false)] bool bBackslash);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)]
        int GetObjectSize([In, MarshalAs(UnmanagedType.IDispatch)] object obj);
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetNewGUID();
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall)]
        void RegisterComponent([In, MarshalAs(UnmanagedType.BStr)] string strComponentPath, [In, Optional, DefaultParameterValue(true)] bool bRegister);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFileDigest([In, MarshalAs(UnmanagedType.BStr)] string strFilePath, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("MD5")] string strAlgID);
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVariantDigest([In, MarshalAs(UnmanagedType.Struct)] object vData, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("MD5")] string strAlgID);
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall)]
        void PostQuitMessage([In] int nExitCode);
    }

    /// <summary>
    /// The window handle and all message arguments are 32-bit ints, passed unchanged. SendMessage
    /// returns an int, while PostMessage returns nothing.
    /// </summary>
    [Guid("B4AE135A-A235-4A2C-9F79-89446186241F"), ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IWndAPI
    {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)]
        int SendMessage([In] int hWnd, [In] int nMsg, [In] int wParam, [In] int lParam);
        
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)]
        void PostMessage([In] int hWnd, [In] int nMsg, [In] int wParam, [In] int lParam);
    }

    /// <summary>
    /// Sequential layout with Pack=4 makes the fields sit in declaration order, at offsets that
    /// must match the native structure. Reordering fields or changing their types would misread
    /// every value that follows.
    /// </summary>
    [Guid("078A077A-66D4-4701-A7CF-6C84F8AA07C6"), StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct OSVERSION
    {
        public int MajorVer;
        public int MinorVer;
        public int BuildNumber;
        /// <summary>
        /// This field takes the size of WinPlatformConst's underlying type. Changing that type
        /// would shift the offset of ExtraInfo.
        /// </summary>
        public WinPlatformConst Platform;
        /// <summary>
        /// The string is held as a BSTR pointer in the native structure, and the marshaler converts
        /// it to and from a managed string.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ExtraInfo;
    }

    /// <summary>
    /// With ComImport, FCanCreate and a Guid, using new on this class makes the runtime create the
    /// COM object by that class ID. ClassInterface None means no class interface is generated, so
    /// callers work through the listed interfaces. The methods are virtual extern, and the runtime
    /// routes each call to the COM object.
    /// </summary>
    [Guid("2DE0F13C-44B0-4E85-A1EB-B5D3091C44D2"), ClassInterface(ClassInterfaceType.None), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class PerformanceCounterClass : IPerformanceCounter, PerformanceCounter
    {

        /// <summary>
        /// These DispIds must equal those on IPerformanceCounter, because both declarations
        /// describe the same members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002)]
        public virtual extern void Start();
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Finish();
    }

    /// <summary>
    /// The StringBuilder in the base list is not System.Text.StringBuilder, since System.Text is
    /// not imported here. The members below repeat IStringBuilder's signatures and DispIds.
    /// </summary>
    [Guid("970BE1C4-6AFC-4F05-A9DB-E0EF1CE0BC50"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
    public class StringBuilderClass : IStringBuilder, StringBuilder
    {

        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Append([In, MarshalAs(UnmanagedType.BStr)] string strTail);
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Insert([In] int nPosBefore, [In, MarshalAs(UnmanagedType.BStr)] string strTarget);
        [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Remove([In] int nStartPos, [In] int nLength);
        /// <summary>
        /// Keep the DispId and parameter marshaling identical to IStringBuilder.Replace, or the two
        /// declarations would disagree about the same method.
        /// </summary>
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Replace([In] int nStartPos, [In] int nLength, [In, MarshalAs(UnmanagedType.BStr)] string strNew);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020006)]
        public virtual extern void Reverse();
    }
}

/*
 * Declares a COM-imported class in which every method is an extern InternalCall carrying a DispId.
 * No managed body exists, and each call goes to the COM object registered under the Guid. Strings
 * cross as BSTRs, and most results come back as plain ints whose meaning the COM side sets. The
 * members fall into logon and privilege checks, service checks, a block of int-argument operations
 * from Add to Subt, and two machine queries at the end. Callers reach instances through the
 * IBaseUtil and BaseUtil interfaces it implements.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IXDEDOR {
    /// <summary>
    /// FCanCreate lets clients create instances directly. ClassInterfaceType.None generates no
    /// class interface, so callers bind through the implemented interfaces, and the Guid must match
    /// the registered class.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("114DCB9C-600B-4580-968F-F927E42F53FD")]
    [global::System.Runtime.InteropServices.TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
    public class BaseUtilClass : IBaseUtil, BaseUtil {
        /// <summary>
        /// DispIds run from 1 to 28 in declaration order. Late-bound callers invoke members by
        /// these numbers, so changing a DispId changes which native method a late-bound call
        /// reaches.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern int SSPLogonUser([In] [MarshalAs(UnmanagedType.BStr)] string bsDomain, [In] [MarshalAs(UnmanagedType.BStr)] string bsUser, [In] [MarshalAs(UnmanagedType.BStr)] string bsPwd);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern int IsAdministrator();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern int PipeLogonUser([In] [MarshalAs(UnmanagedType.BStr)] string bsDomain, [In] [MarshalAs(UnmanagedType.BStr)] string bsUser, [In] [MarshalAs(UnmanagedType.BStr)] string bsPwd);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern int NetUserIsAdmin([In] [MarshalAs(UnmanagedType.BStr)] string bsUser);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern int CheckServiceStatus([In] [MarshalAs(UnmanagedType.BStr)] string sServiceName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern int kfStartService([In] [MarshalAs(UnmanagedType.BStr)] string bsServiceName);

        /// <summary>
        /// From here to Subt every argument is an int. Only Cmp, Decf, Gete, Getl, Isf and
        /// LargeInit return an int, and the void members hand nothing back to managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void Add([In] int p, [In] int q);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern int Cmp([In] int p, [In] int q);

        /// <summary>
        /// CnvSt is the only member in this block that returns text, marshaled back as a BSTR and
        /// turned into a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string CnvSt([In] int p);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void Copyf([In] int p, [In] int q);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern int Decf([In] int p);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern void Divd([In] int p, [In] int d, [In] int q);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern int Gete([In] int p, [In] int j);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern int Getl([In] int p);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Inc([In] int p, [In] int a);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern int Isf([In] int p, [In] int a);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern int LargeInit([In] int ix);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern void Letf([In] int p, [In] int c);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern void Lsft([In] int p, [In] int r);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern void Moddiv([In] int p, [In] int m);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(21)]
        public virtual extern void Modmlt([In] int p, [In] int q, [In] int m);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(22)]
        public virtual extern void Modpwr([In] int p, [In] int q, [In] int m);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(23)]
        public virtual extern void Mult([In] int p, [In] int q, [In] int r);

        /// <summary>
        /// pbsVal is passed by ref with In and Out, so the caller's string is sent in, and whatever
        /// BSTR the COM side leaves in it replaces the caller's variable on return.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(24)]
        public virtual extern void Ratdec([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string pbsVal, [In] int p, [In] int q);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(25)]
        public virtual extern void Rsft([In] int p, [In] int r);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(26)]
        public virtual extern void Subt([In] int p, [In] int q);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(27)]
        public virtual extern int IsInSideVirtualMachine();

        /// <summary>
        /// Returns text as a BSTR, unlike the int codes the other query methods return.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(28)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string HDSerialNumRead();
    }
}

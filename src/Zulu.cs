/*
 * Declares the host's COM interfaces as embedded interop types, matched to the host by their
 * GUIDs. The connector exposes the Zulu object plus Lock and Unlock, Zulu opens named output
 * channels, and IOutputChannel writes text and takes a callback sink. Member order mirrors the COM
 * vtable, so declarations must not be reordered.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Zulu
{
    [ComImport]
    [Guid("12507228-0B01-11D2-B55D-444553540000")]
    [TypeIdentifier]
    public interface Zulu
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IOutputChannel OpenOutputChannel([In][MarshalAs(UnmanagedType.BStr)] string Name);
    }

    [ComImport]
    [Guid("12507229-0B01-11D2-B55D-444553540000")]
    [TypeIdentifier]
    public interface IPluginConnector
    {
        [DispId(1)]
        Zulu Zulu { [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)][return: MarshalAs(UnmanagedType.Interface)] get; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Lock();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Unlock();
    }

    [ComImport]
    [TypeIdentifier]
    [Guid("12507230-0B01-11D2-B55D-444553540000")]
    [DefaultMember("Name")]
    public interface IOutputChannel
    {
        [DispId(0)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Reserves three vtable slots between the Name getter and Put so Put is called at its real
        /// slot; removing it shifts every later call.
        /// </summary>
        [SpecialName]
        void _VtblGap1_3();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Put([In][MarshalAs(UnmanagedType.BStr)] string Text);

        /// <summary>
        /// Likewise reserves three slots before SetCallbackSink.
        /// </summary>
        [SpecialName]
        void _VtblGap2_3();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void SetCallbackSink([MarshalAs(UnmanagedType.IDispatch), In] object Callback);
    }
}

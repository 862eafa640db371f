/*
 * Declares a minimal Excel Range COM interface, reached through IDispatch late binding, with only
 * an Offset indexer, a Resize getter and Value get/set. TypeIdentifier marks it for type
 * equivalence, so it matches other declarations that carry the same GUID.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00020846-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Range : IEnumerable
    {
        /// <summary>
        /// The Offset indexer is dispatched as 0xfe, and either offset may be omitted.
        /// </summary>
        [DispId(0xfe), IndexerName("Offset")]
        Range this[[Optional, MarshalAs(UnmanagedType.Struct), In] object RowOffset, [MarshalAs(UnmanagedType.Struct), Optional, In] object ColumnOffset] { [DispId(0xfe)] [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Resize is exposed as a getter method with optional row and column sizes, and it returns
        /// a new Range.
        /// </summary>
        [DispId(0x100), SpecialName, MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Range get_Resize([MarshalAs(UnmanagedType.Struct), Optional, In] object RowSize, [MarshalAs(UnmanagedType.Struct), Optional, In] object ColumnSize);
        /// <summary>
        /// Value is split into get_ and set_ methods sharing DispId 6; on set, p1 carries the value
        /// to store.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6), SpecialName]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_Value([MarshalAs(UnmanagedType.Struct), In, Optional] object RangeValueDataType);
        [SpecialName, MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
        void set_Value([In, Optional, MarshalAs(UnmanagedType.Struct)] object RangeValueDataType, [MarshalAs(UnmanagedType.Struct), Optional, In] object p1);
    }
}

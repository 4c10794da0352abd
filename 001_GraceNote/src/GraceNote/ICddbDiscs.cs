/*
 * Declares a dual COM collection of ICddbDisc items that can be read by index, enumerated with
 * foreach, or reached through the default indexer.
 */
namespace GraceNote
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("B0528CDF-F67E-11D2-8F8E-00C04F4C3B9F")]
    public interface ICddbDiscs
    {
        [DispId(1)]
        int Count { get; }

        [DispId(2)]
        ICddbDisc GetDisc(int DiscIndex);

        /// <summary>
        /// DispId -4 is the standard new-enum id. The custom marshaler wraps the native
        /// IEnumVARIANT as an IEnumerator, so a foreach over the matched discs works.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();

        /// <summary>
        /// DispId 0 makes this the default member. It returns a VARIANT as object that needs a
        /// cast, whereas GetDisc returns ICddbDisc directly.
        /// </summary>
        [DispId(0)]
        object this[int lIndex]
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }
    }
}

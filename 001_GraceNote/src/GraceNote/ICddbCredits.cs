/*
 * Declares a dual COM collection of ICddbCredit items that can be read by index, enumerated with
 * foreach, or reached through the default indexer.
 */
namespace GraceNote
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("F5F6A237-301B-11D3-B030-00C04F4C0826")]
    public interface ICddbCredits
    {
        [DispId(1)]
        int Count { get; }

        [DispId(2)]
        ICddbCredit GetCredit(int CreditIndex);

        /// <summary>
        /// DispId -4 is the standard new-enum id. The custom marshaler wraps the native
        /// IEnumVARIANT as an IEnumerator, so a foreach over this collection works.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();

        /// <summary>
        /// DispId 0 makes this the default member. It returns a VARIANT as object, so each item
        /// needs a cast, whereas GetCredit returns ICddbCredit directly.
        /// </summary>
        [DispId(0)]
        object this[int lIndex]
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }
    }
}

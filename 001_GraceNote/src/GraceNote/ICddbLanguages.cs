/*
 * Declares the COM dual interface over a disc's languages, which callers reach by count, by index
 * or by enumeration.
 */
namespace GraceNote
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The languages of a disc (ICddbDisc.Languages), a list in the style of ICddbLanguageList.
    /// </summary>
    [Guid("6A1F2C4E-5B7D-4E39-9C0A-3D8E2F1B7A64")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICddbLanguages
    {
        [DispId(1)]
        int Count { get; }

        /// <summary>
        /// Dispatch id 0 makes the indexer the default member, so script callers can index the list
        /// directly, and the item comes back marshaled as a VARIANT.
        /// </summary>
        [DispId(0)]
        object this[int lIndex]
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }

        [DispId(2)]
        ICddbLanguage GetLanguage(int LanguageIndex);

        /// <summary>
        /// Dispatch id -4 marks the enumeration member, and the custom marshaler turns the managed
        /// enumerator into an IEnumVARIANT for COM callers.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }
}

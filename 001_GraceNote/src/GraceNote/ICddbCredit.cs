/*
 * Declares a dual COM interface for one credit, with settable id, name, notes and ICddbFullName,
 * and an int-returning query on whether a given property is certified.
 */
namespace GraceNote
{
    using System;
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("BBF37BA3-2F4F-11D3-B02F-00C04F4C0826")]
    public interface ICddbCredit
    {
        [DispId(1)]
        string Id { get; set; }

        [DispId(2)]
        string Name { get; set; }

        [DispId(3)]
        string Notes { get; set; }

        [DispId(4)]
        ICddbFullName FullName { get; set; }

        [DispId(5)]
        int IsPropertyCertified(CDDBProperty Property);
    }
}

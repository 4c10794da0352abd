/*
 * Declares a dual COM interface describing one field by its display name, name, description, type,
 * length, enum count, table and target, all read-only strings. Length and EnumCount are strings
 * too, so callers must parse them to get numbers.
 */
namespace GraceNote
{
    using System;
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("BBF37B9B-2F4F-11D3-B02F-00C04F4C0826")]
    public interface ICddbField
    {
        [DispId(1)]
        string DisplayName { get; }

        [DispId(2)]
        string Name { get; }

        [DispId(3)]
        string Description { get; }

        [DispId(4)]
        string Type { get; }

        [DispId(5)]
        string Length { get; }

        [DispId(6)]
        string EnumCount { get; }

        [DispId(7)]
        string Table { get; }

        [DispId(8)]
        string Target { get; }
    }
}

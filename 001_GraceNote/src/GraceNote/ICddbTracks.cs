/*
 * Declares the COM dual interface for a track collection. Count and GetTrack give indexed access,
 * and the -4 enumerator, converted by a custom marshaler, lets foreach walk the collection. The
 * default indexer returns each element as a VARIANT-boxed object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;

namespace GraceNote
{   
  [
	InterfaceType(ComInterfaceType.InterfaceIsDual),
	Guid("8B67BD60-1238-11D3-8F9D-00C04F4C3B9F"),
  ]
  public interface ICddbTracks
  {   
    [DispId(1)]  int   Count { get; }
    
    [DispId(2)]  ICddbTrack   GetTrack( int TrackIndex);
    
    [DispId(-4)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")] IEnumerator GetEnumerator();
    
    [DispId(0)]  object   this[ int lIndex] { [return: MarshalAs(UnmanagedType.Struct)] get ; }
  }
  
}

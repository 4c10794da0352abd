/*
 * Declares the COM dual interfaces through which managed code drives a CDDB client: UI option
 * settings, URL entries and their lists, a URL manager, a URL tree and user info. ICddbURLManager
 * takes an ICddbDisc and returns ICddbURLList objects. Each list hands out ICddbURL entries by
 * index or by enumeration, and can build an ICddbURLTree whose lists are reached by category name
 * or by index. The Guid on each interface and the DispId on each member must match the ones the
 * COM server uses, because late-bound callers dispatch by those ids.
 */
namespace GraceNote {

  using System;
  using System.Runtime.InteropServices;
  using System.Collections;

  /// <summary>
  /// A dual interface is reached both through its vtable and through IDispatch. Declaration order
  /// fixes the vtable slots, so members here must not be reordered or inserted between others.
  /// </summary>
  [ 
	InterfaceType(ComInterfaceType.InterfaceIsDual),
	Guid("017dd7c6-623b-4bcc-8f4a-6bbb8db00a01")
  ]
  public interface ICddbUIOptions {
    
    [DispId(1)] void GetCurrent  (CDDBUIFlags Flags);
    
    [DispId(2)] void SetCurrent  (CDDBUIFlags Flags);
    
    [DispId(3)]  int   ParentHWND      {  get;  set; }

    [DispId(4)]  int   Left            {  get;  set; }
    
    [DispId(5)]  int   Top             {  get;  set; }
    
    [DispId(6)]  int   Right           {  get;  set; }
    
    [DispId(7)]  int   Bottom          {  get;  set; }
    
    [DispId(8)]  int   ResourceHINSTANCE         {  get;  set; }
    
    [DispId(9)]  int   ProgressResourceID        {  get;  set; }
    
    [DispId(10)] int   StaticResourceID         {  get;  set; }
    
    [DispId(11)] int   Frames          {  get;  set; }
    
    [DispId(12)] int   BonusResourceID           {  get;  set; }
  }

  [
	InterfaceType(ComInterfaceType.InterfaceIsDual),
	Guid("BBF37B9F-2F4F-11D3-B02F-00C04F4C0826")
  ]
  public interface ICddbURL {
   
    [DispId(1)] string  Href          { get;  set; }  // BSTR
    
    [DispId(2)] string  DisplayLink   { get;  set; }  // BSTR
    
    [DispId(3)] string  Description   { get;  set; }  // BSTR
    
    [DispId(4)] string  Type          { get;  set; }  // BSTR
    
    [DispId(5)] string  Category      { get;  set; }  // BSTR
    
    [DispId(6)] string  Weight        { get;  set; }  // BSTR
    
    [DispId(7)] string  Size          { get;  set; }  // BSTR
    
    [DispId(8)] string  DisplayText   { get;  set; }  // BSTR
    
    /// <summary>
    /// The result is an int rather than a bool, so callers get the raw integer the server returns
    /// for the given property.
    /// </summary>
    [DispId(9)] int     IsPropertyCertified([In] CDDBProperty Property);

  }
  
  [
	InterfaceType(ComInterfaceType.InterfaceIsDual),
	Guid("F5F6A239-301B-11D3-B030-00C04F4C0826")
  ]
  public interface ICddbURLList
  {
    [DispId(1)] int     Count    { get; }
    
    [DispId(2)] string  Category { get; }  // BSTR
    
    [DispId(3)] ICddbURL GetURL([In] int URLIndex);

    [DispId(4)] ICddbURLTree CreateURLTree();
    
    /// <summary>
    /// DispId -4 is the standard new-enum id. The named custom marshaler wraps the server's
    /// IEnumVARIANT as an IEnumerator so the list works with foreach, and it is loaded by that
    /// exact assembly name and version.
    /// </summary>
    [DispId(-4)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")] IEnumerator GetEnumerator();
    
    /// <summary>
    /// DispId 0 makes this the default member. Each element comes back as a VARIANT boxed in an
    /// object, so callers must cast the result to the type they expect.
    /// </summary>
    [DispId(0)]  object   this[ int lIndex] { [return: MarshalAs(UnmanagedType.Struct)] get; }
    
  }
  
  [
	InterfaceType(ComInterfaceType.InterfaceIsDual),
	Guid("AF1A9403-6CA9-11D3-B053-00C04F4C0826")
  ]
  public interface ICddbURLManager
  {
    
    [DispId(1)]  ICddbURLList  GetCoverURLs     ([In] ICddbDisc Disc);
    
    [DispId(2)]  ICddbURLList  GetInfoURLs      ([In] ICddbDisc Disc);
    
    [DispId(3)]  ICddbURLList  GetAdURLs        ([In] ICddbDisc Disc);
    
    [DispId(4)]  ICddbURLList  GetMenuURLs      ([In] ICddbDisc Disc);
    
    [DispId(5)]  ICddbURLList  GetSkinURLs      ([In] ICddbDisc Disc);
    
    [DispId(6)]  ICddbURLList  GetPluginURLs    ([In] ICddbDisc Disc);
    
    /// <summary>
    /// Unlike the fixed Get*URLs calls above, this lets the caller choose the kind of URL with
    /// Type. GetAssociatedURLs narrows the result further by a Property/Value pair.
    /// </summary>
    [DispId(7)]  ICddbURLList  GetTypedURLs     ([In] ICddbDisc Disc, [In] string Type);
    
    [DispId(8)]  ICddbURLList  GetAssociatedURLs([In] ICddbDisc Disc, [In] string Type, [In] string Property, [In] string Value);
    
    [DispId(9)]  ICddbURLList  GetURLAssociations();
    
    [DispId(10)] string GetCurrentURL    ([In] ICddbDisc Disc, [In] string URL);
    
    [DispId(11)] void   SubmitURL        ([In] ICddbDisc Disc, [In] ICddbURL URL);
    
    [DispId(12)] void   DeleteURL        ([In] ICddbURL URL);
    
    [DispId(13)] void   GotoURL          ([In] ICddbURL URL, [In] string RawURL);
    
  }

  [
	InterfaceType(ComInterfaceType.InterfaceIsDual),
	Guid("F5F6A23B-301B-11D3-B030-00C04F4C0826")
  ]
  public interface ICddbURLTree {
    
    [DispId(1)] int Count { get; }
    
    [DispId(-4)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")] IEnumerator GetEnumerator();
    
    [DispId(0)]  object   this[ int lIndex] { [return: MarshalAs(UnmanagedType.Struct)] get ; }
    
    /// <summary>
    /// Lists in the tree are reached either by category name here or by position through
    /// GetURLList.
    /// </summary>
    [DispId(3)] ICddbURLList CategoryList ([In] string Category);
    
    [DispId(4)] ICddbURLList GetURLList   ([In] int ListIndex);
  }
  
  [
	InterfaceType(ComInterfaceType.InterfaceIsDual),
	Guid("16E3D1CC-FB21-43F1-97DB-B6F23B92E748")
  ]
  public interface ICddbUserInfo {
   
    [DispId(1)]  string  EmailAddress  { get;  set; }  // BSTR
    
    [DispId(2)]  string  UserHandle    { get;  set; }  // BSTR
    
    [DispId(3)]  string  Password      { get;  set; }  // BSTR
    
    [DispId(4)]  string  PasswordHint  { get;  set; }  // BSTR
    
    [DispId(5)]  string  RegionId      { get;  set; }  // BSTR
    
    [DispId(6)]  string  PostalCode    { get;  set; }  // BSTR
    
    [DispId(7)]  string  Age           { get;  set; }  // BSTR
    
    [DispId(8)]  string  Sex           { get;  set; }  // BSTR
    
    /// <summary>
    /// These plain ints cross the boundary as 32-bit integers, not as VARIANT_BOOL, so callers set
    /// them to numbers rather than true or false.
    /// </summary>
    [DispId(9)]  int     AllowEmail    { get;  set; }
    
    [DispId(10)] int     AllowStats    { get;  set; }
  }          

}

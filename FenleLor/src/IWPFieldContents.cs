/*
 * Declares the COM dual interface of a field object inside a document. Through it, managed code
 * loads an image, text or picture into the field and reads or writes the field's name, command,
 * format and value. It also runs commands against the field and reaches related objects: the
 * embedded and field objects, the attributes, and the current report band and group. Each of those
 * related objects comes back as another COM interface pointer, which the runtime wraps in its own
 * interface type.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleLor
{
  [ComImport, ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [Guid("3A9F60B7-68DE-4685-8C4E-9CA5CB6BA0A1")]
  public interface IWPFieldContents
  {
    [ComVisible(true), DispId(201)]
    void LoadImage([In, MarshalAs(UnmanagedType.BStr)] string filename, [In] int w, [In] int h);
    [ComVisible(true), DispId(202)]
    void LoadText([In, MarshalAs(UnmanagedType.BStr)] string filename);
    [ComVisible(true), DispId(203)]
    string FieldName { get; set; }
    [ComVisible(true), DispId(204)]
    string FieldCommand { get; set; }
    [ComVisible(true), DispId(205)]
    string StringValue { get; set; }
    /// <summary>
    /// Picture is passed as a raw IUnknown pointer, so any COM object can be handed over; w and h
    /// travel as plain integers, as in LoadImage.
    /// </summary>
    [ComVisible(true), DispId(206)]
    void LoadPicture([In, MarshalAs(UnmanagedType.IUnknown)] object Picture, [In] int w, [In] int h);
    /// <summary>
    /// The return is marshaled as an interface pointer; a null pointer from the native side arrives
    /// as null.
    /// </summary>
    [ComVisible(true), DispId(207)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IWPTextObj EmbeddedObject();
    [ComVisible(true), DispId(208)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IWPTextObj FieldObject();
    [ComVisible(true), DispId(209)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IWPAttrInterface FieldAttr();
    [ComVisible(true), DispId(210)]
    void DeleteField();
    [ComVisible(true), DispId(211)]
    void InputHyperlink([In, MarshalAs(UnmanagedType.BStr)] string URL, [In, MarshalAs(UnmanagedType.BStr)] string LinkName);
    [ComVisible(true), DispId(212)]
    void AddTable([In] int ColCount, [In] int RowCount, [In] bool Border, [In] int EventParam, [In] bool CreateHeader, [In] bool CreateFooter);
    [ComVisible(true), DispId(213)]
    void ExecStrCommand([In] int CommandID, [In] int param, [In, MarshalAs(UnmanagedType.BStr)] string StrParam);
    [ComVisible(true), DispId(214)]
    void ContinueOptions([In] int OptionBits);
    [ComVisible(true), DispId(215)]
    double FloatValue { get; set; }
    /// <summary>
    /// Value is marshaled as a VARIANT, so one call can take a string, number or other automation
    /// type, alongside the typed StringValue and FloatValue properties.
    /// </summary>
    [ComVisible(true), DispId(216)]
    void SetValue([In, MarshalAs(UnmanagedType.Struct)] object Value);
    [ComVisible(true), DispId(217)]
    string Format { get; set; }
    /// <summary>
    /// There is no setter, so managed callers can only query this flag.
    /// </summary>
    [ComVisible(true), DispId(218)]
    bool  IsMergefield { get; }
    [ComVisible(true), DispId(219)]
    string Title { get; set; }
    [ComVisible(true), DispId(220)]
    string Description { get; set; }
    [ComVisible(true), DispId(221)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IWPReportBand CurrentBand();
    [ComVisible(true), DispId(222)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IWPReportBand CurrentGroup();
  }
}  // namespace

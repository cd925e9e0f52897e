/*
 * Declares the COM dual interface of a button object implemented outside .NET. Managed code uses
 * it to read and set the button's caption, state flags, hint, image and action, and to rebuild its
 * item list with ItemsClear and ItemsAdd.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleLor
{
  /// <summary>
  /// ComImport with a dual interface means early-bound calls use vtable slots in declaration order,
  /// and late-bound callers go through IDispatch by DispId.
  /// </summary>
  [ComImport, ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [Guid("8F6368D4-20D7-47C0-BF15-BE84DC7A19B2")]
  public interface IWPDllButton
  {
    [ComVisible(true), DispId(201)]
    string Caption { get; set; }
    [ComVisible(true), DispId(202)]
    bool  Selected { get; set; }
    [ComVisible(true), DispId(203)]
    bool  Disabled { get; set; }
    [ComVisible(true), DispId(204)]
    bool  ShowCaption { get; set; }
    [ComVisible(true), DispId(205)]
    int    WPActionStyle { get; set; }
    [ComVisible(true), DispId(206)]
    string param { get; set; }
    [ComVisible(true), DispId(207)]
    string Hint { get; set; }
    [ComVisible(true), DispId(209)]
    int IParam { get; set; }
    [ComVisible(true), DispId(210)]
    int Image { get; set; }
    [ComVisible(true), DispId(211)]
    string Action { get; set; }
    [ComVisible(true), DispId(212)]
    bool  Visible { get; set; }
    [ComVisible(true), DispId(213)]
    void ItemsClear();
    [ComVisible(true), DispId(214)]
    void ItemsAdd([In, MarshalAs(UnmanagedType.BStr)] string Text, [In] int param);
    [ComVisible(true), DispId(216)]
    int Typ { get; set; }
    /// <summary>
    /// Font and Name come after Typ even though their DispIds are lower; moving them would shift
    /// the vtable slots that early-bound calls depend on.
    /// </summary>
    [ComVisible(true), DispId(208)]
    string Font { get; set; }
    [ComVisible(true), DispId(215)]
    string Name { get; set; }
  }
}  // namespace

/*
 * Declares the COM dual interface of a label definition. It exposes the column and row counts, a
 * start number, a set of float measurements such as sheet and label sizes and padding, the
 * UnitIsInch flag, and name, caption and text properties.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleLor
{
  /// <summary>
  /// ComImport maps members to native vtable slots in declaration order; the DispIds here also
  /// ascend in that order, so nothing may be reordered or inserted.
  /// </summary>
  [ComImport, ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [Guid("36A5EC1D-A642-45FB-8BFF-A4903A66BEFA")]
  public interface IWPLabelDef
  {
    [ComVisible(true), DispId(201)]
    bool  Active { get; set; }
    [ComVisible(true), DispId(202)]
    int    StartNr { get; set; }
    [ComVisible(true), DispId(203)]
    int    ColumnCount { get; set; }
    [ComVisible(true), DispId(204)]
    int    RowCount { get; set; }
    [ComVisible(true), DispId(205)]
    bool  UnitIsInch { get; set; }
    /// <summary>
    /// These measurements are single-precision floats, marshaled as 4-byte COM floats, unlike the
    /// double used for FloatValue in IWPFieldContents.
    /// </summary>
    [ComVisible(true), DispId(206)]
    float  Left { get; set; }
    [ComVisible(true), DispId(207)]
    float  Right { get; set; }
    [ComVisible(true), DispId(208)]
    float  Top { get; set; }
    [ComVisible(true), DispId(209)]
    float  Bottom { get; set; }
    [ComVisible(true), DispId(210)]
    float  Horizontal { get; set; }
    [ComVisible(true), DispId(211)]
    float  Vertical { get; set; }
    [ComVisible(true), DispId(212)]
    string AsText { get; set; }
    [ComVisible(true), DispId(213)]
    string Name { get; set; }
    [ComVisible(true), DispId(214)]
    float  SheetWidth { get; set; }
    [ComVisible(true), DispId(215)]
    float  SheetHeight { get; set; }
    [ComVisible(true), DispId(216)]
    float  Padding { get; set; }
    [ComVisible(true), DispId(217)]
    float  LabelWidth { get; set; }
    [ComVisible(true), DispId(218)]
    float  LabelHeight { get; set; }
    [ComVisible(true), DispId(219)]
    string Caption { get; set; }
  }
}  // namespace

// The two halves of the admin program use each other's classes: RelateAdmin's dialogs and data
// classes and SytaVo's main form and settings (TorviVia holds the RelateFunctions members they call,
// RelateMessage is the message box helper that frm_ShrinkDlg calls PelnoTra).
global using RelateAdmin;
global using SytaVo;
global using RelateFunctions = SytaVo.TorviVia;
global using PelnoTra = RelateAdmin.RelateMessage;

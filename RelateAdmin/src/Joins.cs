// The two halves of the admin program use each other's classes: RelateAdmin's dialogs and data
// classes and SytaVo's main form and settings (RelateFunctions).
global using RelateAdmin;
global using SytaVo;

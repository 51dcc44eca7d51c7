// The TELSAVAN names are the A2X logger and UI bases under another name.
global using TELSAVAN = A2X;
global using TELSAVAN_UI_Base = A2X_UI_Base;
global using TELSAVAN_PopupBase = A2X_PopupBase;

// The TELSAVAN names are the A2X logger and UI bases under another name.
global using TELSAVAN = A2X;
global using TELSAVAN_UI_Base = A2X_UI_Base;
global using TELSAVAN_PopupBase = A2X_PopupBase;
// Constants.X is the shared enums' namespace under a short name.
global using Constants = Dalsanex.Net.Constants;
// Actors written without the Constants using take its IFFType as it is.
global using IFFType = Dalsanex.Net.Constants.IFFType;
// PopAllySummon's AlchemyScene is the forge scene under its older name.
global using AlchemyScene = ForgeScene;

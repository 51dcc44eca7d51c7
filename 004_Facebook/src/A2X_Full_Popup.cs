/// <summary>
/// Base of the popups that cover the whole screen.
/// </summary>
public class A2X_Full_Popup : A2X_UI_Base
{
}

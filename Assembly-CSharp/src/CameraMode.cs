// The camera PlayerControlManager.ChangeCamera switches to.
public enum CameraMode
{
	Battle,
	Field,
}

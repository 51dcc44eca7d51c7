// Stand-in for Unity Standard Assets' MotionBlur: a plain holder of its settings; it renders nothing.
public class MotionBlur : ImageEffectBase
{
	public float blurAmount = 0.8f;
}

// Stand-in for Unity Standard Assets' GrayscaleEffect: a plain holder of its shader (ImageEffectBase); it renders nothing.
public class GrayscaleEffect : ImageEffectBase
{
}

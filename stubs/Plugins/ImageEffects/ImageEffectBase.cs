// Stand-in for Unity Standard Assets' ImageEffectBase: a camera's post effect, a plain holder of its shader; it
// renders nothing.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
}

/*
 * An empty MonoBehaviour that declares no fields or messages.
 */
using UnityEngine;

public class SliderImage : MonoBehaviour
{
}

/*
 * Declares an empty class with no base type, fields or methods.
 */
using UnityEngine;

public class CharacterOptionData
{
}

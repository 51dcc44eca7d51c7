/// <summary>
/// The parts of a model's mesh that an armour can hide (ArmorScript's hide checks).
/// </summary>
public enum MeshSlot
{
	Hair,
	Face,
	Body,
	Pants,
	Hand,
	Foot,
}

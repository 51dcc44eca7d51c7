/*
 * Base for traps fired from outside through Excute, with each subclass deciding what firing does.
 */
using UnityEngine;

public abstract class TimingTrap : Trap
{
	public abstract void Excute();
}

/*
 * Lists three damage sources: power-up, flame and shot.
 */
using UnityEngine;
using UnityEngine.UI;

public enum DamageSource
{
	PowerUp,
	Flame,
	Shot
}

/*
 * Enumeration of particle event kinds: none, attack or UI.
 */
using UnityEngine;

public enum ParticleEvent
{
	None,
	Attack,
	UI,
}

/*
 * Enumeration choosing a cube or sphere gizmo shape.
 */
using UnityEngine;

public enum GizmoShape
{
	Cube,
	Sphere,
}

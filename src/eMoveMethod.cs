using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public enum eMoveMethod {LeftRight,UpDown,CircularXY_Clockwise,CircularXY_CounterClockwise,CircularXZ_Clockwise,CircularXZ_CounterClockwise,CircularYZ_Clockwise,CircularYZ_CounterClockwise}

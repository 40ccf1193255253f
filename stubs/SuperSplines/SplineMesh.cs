// Stands in for the SuperSplines plug-in's SplineMesh component; the plug-in itself is not here.
// The game's scripts only name this type (in src/SplineMeshModifier.cs's method signatures) and
// never build a mesh along a spline, so it is an empty component.
using UnityEngine;

public class SplineMesh : MonoBehaviour { }

using System.Collections.Generic;
using UnityEngine;

/// <summary>The spots of a ground where things may be put down, for PositionController.</summary>
public class ScribbleCheckData : ScriptableObject
{
    public List<Vector2> checkPoints = new List<Vector2>();
}

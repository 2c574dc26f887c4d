// Stand-in for 2D Toolkit's tk2dTextMesh: keeps its text, colour and scale; Commit() draws nothing.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;
    public Vector3 scale { get; set; } = Vector3.one;

    /// <summary>Rebuilds the mesh after a change (nothing is drawn here).</summary>
    public void Commit() { }
}

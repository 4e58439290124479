// Stand-in for 2D Toolkit's tk2dTextMesh: keeps the text and colour it shows; Commit() has no mesh to rebuild.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
	public Color color = Color.white;

	public void Commit()
	{
	}
}

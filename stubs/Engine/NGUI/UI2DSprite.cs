// Stands in for NGUI's UI2DSprite: keeps its sprite and shader (and colour, from UIWidget).
using UnityEngine;

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D { get; set; }

	public Shader shader { get; set; }

	/// <summary>
	/// Nothing is drawn, so there is no size to fit.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}

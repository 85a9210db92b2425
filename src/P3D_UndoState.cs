/*
 * Snapshot of a texture's size and pixels that Perform writes back onto the same texture. A null
 * texture gives an empty state.
 */
using UnityEngine;

[System.Serializable]
public class P3D_UndoState
{
	public Texture2D Texture;
	public int       Width;
	public int       Height;
	public Color32[] Pixels;

	public P3D_UndoState(Texture2D newTexture)
	{
		if (newTexture != null)
		{
			Texture = newTexture;
			Width   = newTexture.width;
			Height  = newTexture.height;
			Pixels  = newTexture.GetPixels32();
		}
	}

	public void Perform()
	{
		if (Texture != null)
		{
			if (Texture.width != Width || Texture.height != Height)
			{
				// The size is restored first so the pixel array matches the texture dimensions
				// again.
				Texture.Resize(Width, Height);
			}

			Texture.SetPixels32(Pixels);
			Texture.Apply();
		}
	}
}

/*
 * Each frame, clears a square of texture pixels to transparent around a point 100 units along the
 * camera ray under the mouse. The texture is bound to the material in Start.
 */
using UnityEngine;

public class paintTest : MonoBehaviour
{

	public Texture2D rt;
	public Material  mat;
	// Use this for initialization
	void Start()
	{
		mat.SetTexture("_FilTex",rt);
	}

	// Update is called once per frame
	void Update()
	{
		Vector2 point =(Vector2) Input.mousePosition;

		Debug.Log(point);
		// The world x and y of that point are used directly as pixel coordinates.
		point = (Vector2) Camera.main.ScreenPointToRay (Input.mousePosition).GetPoint (100);
		Debug.Log("PPP"+point);
		// For a point (50.7, 30.2), casting gives 50 and 30, so the clear covers x 40 to 59 and y
		// 20 to 39, a 20 by 20 block.
		int minx = (int)point.x-10;
		int maxx = (int)point.x+10;

		int miny =(int) point.y-10;
		int maxy = (int)point.y+10;
		for (int x = minx; x < maxx; x++) {
			for (int y = miny; y < maxy; y++) {
				rt.SetPixel(x,y,new Color(0,0,0,0));
			}
		}
		rt.Apply ();
	}
}

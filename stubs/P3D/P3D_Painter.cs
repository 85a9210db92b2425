// Stand-in for the Paint in 3D painter: while the mouse is held it paints its brush into TargetTexture where the pointer is.
using System;
using UnityEngine;

[Serializable]
public class P3D_Brush
{
    public Vector2 Size = new Vector2(8, 8);
    public Color Color = Color.white;
}

public class P3D_Painter : MonoBehaviour
{
    public P3D_Brush Brush = new P3D_Brush();
    public Texture2D TargetTexture;

    bool m_Painting;
    Vector2 m_LastPixel;
    Texture2D m_LastTexture;

    void Update()
    {
        Texture2D texture = TargetTexture;
        if (!Input.GetMouseButton(0) || texture == null || Screen.width <= 0 || Screen.height <= 0)
        {
            m_Painting = false;
            return;
        }
        // A plain stand-in for the mesh hit: the screen maps onto the whole texture.
        Vector3 mouse = Input.mousePosition;
        Vector2 pixel = new Vector2(mouse.x / Screen.width * texture.width, mouse.y / Screen.height * texture.height);
        if (m_Painting && m_LastTexture == texture)
        {
            // The stroke from the last frame's place, in steps of half the brush so it leaves no gaps.
            float step = Mathf.Max(0.5f, Mathf.Min(Brush.Size.x, Brush.Size.y) * 0.5f);
            int steps = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(m_LastPixel, pixel) / step));
            for (int i = 1; i <= steps; i++)
            {
                Stamp(texture, Vector2.Lerp(m_LastPixel, pixel, (float)i / steps));
            }
        }
        else
        {
            Stamp(texture, pixel);
        }
        texture.Apply();
        m_Painting = true;
        m_LastPixel = pixel;
        m_LastTexture = texture;
    }

    // A filled ellipse of Brush.Size pixels: every whole pixel whose centre lies inside, and always the pixel under the centre.
    void Stamp(Texture2D texture, Vector2 centre)
    {
        float rx = Brush.Size.x * 0.5f;
        float ry = Brush.Size.y * 0.5f;
        if (rx <= 0f || ry <= 0f)
        {
            return;
        }
        int xMin = Math.Max(0, Mathf.FloorToInt(centre.x - rx));
        int xMax = Math.Min(texture.width - 1, Mathf.CeilToInt(centre.x + rx));
        int yMin = Math.Max(0, Mathf.FloorToInt(centre.y - ry));
        int yMax = Math.Min(texture.height - 1, Mathf.CeilToInt(centre.y + ry));
        int cx = Mathf.FloorToInt(centre.x);
        int cy = Mathf.FloorToInt(centre.y);
        for (int y = yMin; y <= yMax; y++)
        {
            for (int x = xMin; x <= xMax; x++)
            {
                float dx = (x + 0.5f - centre.x) / rx;
                float dy = (y + 0.5f - centre.y) / ry;
                if (dx * dx + dy * dy <= 1f || x == cx && y == cy)
                {
                    texture.SetPixel(x, y, Brush.Color);
                }
            }
        }
    }
}

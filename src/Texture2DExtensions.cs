using UnityEngine;

/// <summary>
/// Reads and sets the alpha of the salon's paint masks. The callers call Apply themselves.
/// </summary>
public static class Texture2DExtensions
{
    /// <summary>
    /// The share of pixels, 0 to 100, whose alpha is not 0: a quarter of the mask painted gives 25.
    /// </summary>
    public static float HasAlphaPixels(this Texture2D texture)
    {
        Color32[] pixels = texture.GetPixels32();
        int painted = 0;
        for (int i = 0; i < pixels.Length; i++)
        {
            if (pixels[i].a != 0)
            {
                painted++;
            }
        }
        return painted * 100f / pixels.Length;
    }

    /// <summary>
    /// Full alpha everywhere, so the top layer shows over the whole face.
    /// </summary>
    public static void RevelTheTexture(this Texture2D texture)
    {
        SetAlpha(texture, 255);
    }

    public static void HideTheTexture(this Texture2D texture)
    {
        SetAlpha(texture, 0);
    }

    static void SetAlpha(Texture2D texture, byte alpha)
    {
        Color32[] pixels = texture.GetPixels32();
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i].a = alpha;
        }
        texture.SetPixels32(pixels);
    }
}

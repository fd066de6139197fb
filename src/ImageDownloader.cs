/*
 * Keeps a cache of sprites keyed by URL and offers a helper that masks a texture to a circle. The
 * cache is static, so every instance and scene shares it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ImageDownloader : MonoBehaviour {

	//dictionary containing images
	private static Dictionary<string, Sprite> _imageBuffer = new Dictionary<string, Sprite>();
	
	public static Sprite getImage(string URL)
	{
		Sprite spr = null; 
		// Returns null when the URL has not been cached.
		_imageBuffer.TryGetValue(URL, out spr);
		return spr;
	}
	
	public static void setImage(string URL, Sprite SPR)
	{
		// The first sprite stored for a URL wins, and later ones for the same URL are ignored.
		if (!_imageBuffer.ContainsKey(URL))
		{
			_imageBuffer.Add(URL,SPR);
		}
	}
	
	//this method re-draws the image as a circle
	public static Texture2D CalculateTexture(int WIDTH, int HEIGHT, float RADIUS, float CENTERX, float CENTERY, Texture2D SCRTEX)
	{
		// Source pixels are read with the destination's row width, so the source must be WIDTH
		// wide and hold at least WIDTH*HEIGHT pixels.
		Color[] pixels = SCRTEX.GetPixels(0, 0, SCRTEX.width, SCRTEX.height);
		Texture2D tex = new Texture2D(WIDTH, HEIGHT);
		
		for (int i = 0; i < HEIGHT * WIDTH; i++)
		{
			// Splits the flat index into coordinates. With WIDTH 4, an i of 6 gives y 1 and x 2.
			int y = Mathf.FloorToInt(i / WIDTH);
			int x = Mathf.FloorToInt(i - (y * WIDTH));
			
			// Pixels exactly on the circle's edge are kept, and everything outside becomes
			// transparent.
			if (( RADIUS * RADIUS ) >= (( x - CENTERX ) * (x - CENTERX) + (y - CENTERY) * (y - CENTERY) ))
			{
				tex.SetPixel(x, y, pixels[i]);
			}
			else
			{
				tex.SetPixel(x, y, Color.clear);
			}
		}
		
		// Apply uploads the SetPixel changes to the texture before it is returned.
		tex.Apply();
		return tex;
	}
	
}

/*
 * Erases a private copy of the object's texture in circles and reports when enough of it is
 * transparent. DrawFilledCircle lowers alpha over a disk, uploads the texture, then counts fully
 * transparent pixels. The first time more than half are transparent, it sends revealObject up the
 * hierarchy and raises the static event. The copy is made in Start, so drawing must wait until
 * Start has run.
 */
using System;
using UnityEngine;

public class TextureModify : MonoBehaviour 
{
	private const float DENSITY = 1.0f;
	private const float PERCENT_REMOVED = 0.5f;
		
	Texture2D texture;

    public static event Action objectRevealedEvent;
    bool isRevealedEnough;

    Color color = new Color(0, 0, 0, 0);
	
	void Start () 
	{
		// create a copy so we don't alter the original texture
		texture = Instantiate(renderer.material.mainTexture) as Texture2D;
		renderer.material.mainTexture = texture;
	}
	
	/// <summary>
	/// Midpoint circle outline: each step sets the eight symmetric pixels to transparent, and
	/// radiusError decides when x moves in. There is no Apply call here.
	/// </summary>
	public void DrawCircle(int x0, int y0, int radius)
	{
		int x = radius;
		int y = 0;
		int radiusError = 1-x;
		
		while(x >= y)
		{
			texture.SetPixel(x + x0, y + y0, color);
			texture.SetPixel(y + x0, x + y0, color);
			texture.SetPixel(-x + x0, y + y0, color);
			texture.SetPixel(-y + x0, x + y0, color);
			texture.SetPixel(-x + x0, -y + y0, color);
			texture.SetPixel(-y + x0, -x + y0, color);
			texture.SetPixel(x + x0, -y + y0, color);
			texture.SetPixel(y + x0, -x + y0, color);
			y++;
			if (radiusError<0)
			{
				radiusError += 2 * y + 1;
			}
			else
			{
				x--; 
				radiusError += 2 * (y - x + 1);
			}
		}
	}
	
	public void DrawFilledCircle(float xo, float yo, int radius)
	{
        // The centre arrives as a 0..1 fraction of the texture. For example, 0.5 on a 256-wide
        // texture gives x0 = 128, while radius stays in pixels.
        xo *= texture.width;
        yo *= texture.height;

        int x0 = (int)xo;
        int y0 = (int)yo;
       
		int x = radius;
	    int y = 0;
		
		int xChange = 1 - (radius << 1);
		int yChange = 0;
		int radiusError = 0;

        Color c1;
        Color c2;
		
		while (x >= y)
		{		
	        for (int i = x0 - x; i <= x0 + x; i++)
			{
                c1 = texture.GetPixel(i, y0+y);
                c2 = texture.GetPixel(i, y0-y);

				// An opaque pixel (alpha 1) ends at alpha 0, which is the value checkTexture
				// counts.
				texture.SetPixel(i, y0 + y, new Color(c1.r, c1.g, c1.b, c1.a - 1));
                texture.SetPixel(i, y0 - y, new Color(c2.r, c2.g, c2.b, c2.a - 1));
			}

	        for (int i = x0 - y; i <= x0 + y; i++) 
			{				
                c1 = texture.GetPixel(i, y0+x);
                c2 = texture.GetPixel(i, y0-x);

				texture.SetPixel(i, y0 + x, new Color(c1.r, c1.g, c1.b, c1.a - 1));
				texture.SetPixel(i, y0 - x, new Color(c2.r, c2.g, c2.b, c2.a - 1));
			}

			y++;
			radiusError += yChange;
			yChange += 2;

			// x moves in once the doubled error plus xChange turns positive. For radius 2, xChange
			// starts at -3, so after the first row 0*2 - 3 < 0 and x stays 2.
			if (((radiusError << 1) + xChange) > 0)
			{
				x--;
				radiusError += xChange;
				xChange += 2;
			}
		}
		
		texture.Apply();
        checkTexture();
	}

    void checkTexture()
    {
        Color[] pixels = texture.GetPixels(0, 0, texture.width, texture.height);

        int totalMonitoredPixels = texture.width * texture.height;
        int count = 0;
        
        for(int i = 0; i < pixels.Length; i++)
        {
            if(pixels[i].a == 0)
            {
                count++;
            }
        }

        // Pixels are counted on every call, but the reveal fires only once.
        if(isRevealedEnough)
            return;

        // For example, a 256x256 texture has 65536 pixels and needs more than 32768 with alpha
        // exactly 0.
        if((float)count / (float)totalMonitoredPixels > PERCENT_REMOVED)
        {
            isRevealedEnough = true;
            gameObject.SendMessageUpwards("revealObject", SendMessageOptions.DontRequireReceiver);
            fireObjectRevealedEvent();
        }
    }

    void fireObjectRevealedEvent()
    {
        if(objectRevealedEvent != null)
        {
            objectRevealedEvent();
        }
    }

    void OnDestroy()
    {
        if(texture != null)
        {
            Destroy(texture);
        }
        texture = null;
    }
}

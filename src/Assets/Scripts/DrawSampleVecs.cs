/*
 * Draws editor gizmo lines out from the object's position. Its own up, forward and right axes are
 * drawn at length 2 in full green, blue and red, and the world axes at length 1 in the same
 * colours at half strength.
 */
using UnityEngine;

public class DrawSampleVecs : MonoBehaviour 
{
    public DrawSampleVecs()
    {
    }

    void OnDrawGizmos()
    {
        // Draw the orientation with colored lines
        // Up = Green
        Color color = Color.green;
        DrawHelperAtCenter(transform.up, color, 2f);
        
        // Lowers green from 1 to 0.5, so the world axis is drawn darker than the local one.
        color.g = color.g - 0.5f;
        DrawHelperAtCenter(Vector3.up, color, 1f);
        
        // Forward = Blue		
        color = Color.blue;
        DrawHelperAtCenter(transform.forward, color, 2f);
        
        color.b = color.b - 0.5f;
        DrawHelperAtCenter(Vector3.forward, color, 1f);
        
        // Right = Red		
        color = Color.red;
        DrawHelperAtCenter(transform.right, color, 2f);
        
        color.r = color.r - 0.5f;
        DrawHelperAtCenter(Vector3.right, color, 1f);
    }
    
    void DrawHelperAtCenter(Vector3 direction, Color color, float scale)
    {
        Gizmos.color = color;
        Vector3 destination = transform.position + direction * scale;
        Gizmos.DrawLine(transform.position, destination);
    }
}

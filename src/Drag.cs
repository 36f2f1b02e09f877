/*
 * Moves the attached object sideways under the mouse and keeps its renderer bounds inside the
 * camera view, raising optional events on press, on each drag step and on release. Each drag frame
 * first follows the pointer on x, then clamps x and y to the viewport edges at the object's depth.
 */
using System;
using UnityEngine;

public class Drag : MonoBehaviour
{
   
    Vector3 screenPoint;
    Vector3 offset;
    public event Action ActionDownEvent;
    public event Action ActionMoveEvent;
    public event Action ActionUpEvent;

    void OnMouseDown()
    {
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        // The null check lets the object be dragged with no subscribers attached.
        if (ActionDownEvent != null)
        {
            ActionDownEvent();
        }
    }

    void OnMouseDrag()
    {
        
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, transform.position.y - Camera.main.transform.position.y, transform.position.z - Camera.main.transform.position.z));

        // Limit the y and z position for any case
        worldPos.y = transform.position.y;
        worldPos.z = transform.position.z;

        transform.position = worldPos;


        Vector3 objectSize = gameObject.GetComponent<Renderer>().bounds.size;


        // Depth from the camera along z, so the viewport corners map to world points at the
        // object's own distance.
        float objectDistanceZPos = (transform.position - Camera.main.transform.position).z;
        // Edges are inset by half the bounds size so the whole object stays visible; for a left
        // edge at world x -5 and a width of 1, the minimum centre x is -4.5.
        float minimumXPosInWorldPoint = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, objectDistanceZPos)).x + objectSize.x / 2;
        float maximumXPosInWorldPoint = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, objectDistanceZPos)).x - objectSize.x / 2;
        float minimumYPosInWorldPoint = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, objectDistanceZPos)).y + objectSize.y / 2;
        float maximumYPosInWorldPoint = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, objectDistanceZPos)).y - objectSize.y / 2;

        transform.position = new Vector3(Mathf.Clamp(
         transform.position.x, minimumXPosInWorldPoint, maximumXPosInWorldPoint),
         Mathf.Clamp(transform.position.y, minimumYPosInWorldPoint, maximumYPosInWorldPoint),
         transform.position.z);
        // Listeners see the position after clamping.
        if (ActionMoveEvent != null)
        {
            ActionMoveEvent();
        }
    }

    void OnMouseUp()
    {
        if (ActionUpEvent != null)
        {
            ActionUpEvent();
        }
    }
}

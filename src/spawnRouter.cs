/*
 * Lets a placed router be dragged with the mouse while canMove is true, and tracks whether it
 * overlaps a trigger collider.
 */
using UnityEngine;

public class spawnRouter : MonoBehaviour
{    
    public dragDropScript x;
    private bool validPlacement = false;
    public bool canMove = true;

    private void checkIfValid()
    {
        if (validPlacement == false)
            Destroy(this.gameObject);
    }
    public bool isValid()
    {
        return validPlacement;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider sets the flag, and leaving any one collider clears it even if another still
        // overlaps.
        validPlacement = true;
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        validPlacement = false;
    }

    bool dragged = false;
    /// <summary>
    /// A press toggles dragging on or off, and OnMouseUp always ends it.
    /// </summary>
    public void OnMouseDown()
    {
        if (canMove)
        {
            if (!dragged)
            {
                dragged = true;
            }
            else
                dragged = false;
        }
    }
    public void OnMouseUp()
    {
        dragged = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (dragged)
        {
            transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,  Camera.main.ScreenToWorldPoint(Input.mousePosition).y,0);
        }
    }
}

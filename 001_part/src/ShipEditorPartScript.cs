/*
 * Lets a part already placed on the ship be dragged by the mouse. It moves the nearest
 * DropshipElement at or above the clicked mesh, at the ship's depth from the camera and never
 * below local y 0. It relies on the collider ShipEditorItemScript adds.
 */
using UnityEngine;

public class ShipEditorPartScript : MonoBehaviour
{
    public ShipEditorScript ship_editor_script_link;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnMouseDrag()
    {
        float distance = Vector3.Distance(Camera.main.transform.position, ship_editor_script_link.ship_parent.transform.position);

        Transform part_transform = gameObject.GetComponentInParent<DropshipElement>().gameObject.transform;

        part_transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance));

        if (part_transform.localPosition.y < 0f)
        {
            part_transform.localPosition = new Vector3(part_transform.localPosition.x, 0f, part_transform.localPosition.z);
        }
    }
}

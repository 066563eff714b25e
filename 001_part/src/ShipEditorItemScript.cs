/*
 * Handles a part entry in the editor list that spawns a copy of its part onto the ship when
 * dragged. OnBeginDrag builds the copy under ship_parent, gives each mesh a collider and a
 * ShipEditorPartScript so the copy can be dragged again later, and resolves placeholder
 * DropshipElement ids. OnDrag then moves the copy under the mouse. The list entry carries its
 * prefab and editor link, set by ShipEditorScript.SetList.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShipEditorItemScript : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IEventSystemHandler
{
    private GameObject itemBeingDragged;

    public GameObject item;

    public ShipEditorScript ship_editor_script_link;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        itemBeingDragged = Instantiate(item);

        itemBeingDragged.transform.SetParent(ship_editor_script_link.ship_parent.transform);
        itemBeingDragged.transform.localPosition = Vector3.zero;
        itemBeingDragged.transform.localEulerAngles = Vector3.zero;
        // This is the same 0.0375 scale SpawnItem uses for whole ships, so parts match the ship's
        // size.
        itemBeingDragged.transform.localScale = new Vector3(0.0375f, 0.0375f, 0.0375f);

        foreach (MeshRenderer mesh_renderer in itemBeingDragged.GetComponentsInChildren<MeshRenderer>())
        {
            mesh_renderer.gameObject.AddComponent<MeshCollider>();
        }

        // This loop runs after colliders were added, so it also covers meshes that had no collider
        // before. Each one gets a part script linked to the editor.
        foreach (MeshCollider mesh_collider in itemBeingDragged.GetComponentsInChildren<MeshCollider>())
        {
            mesh_collider.gameObject.AddComponent<ShipEditorPartScript>();
            mesh_collider.gameObject.GetComponent<ShipEditorPartScript>().ship_editor_script_link = ship_editor_script_link;
        }

        foreach (DropshipElement element in itemBeingDragged.GetComponentsInChildren<DropshipElement>())
        {
            // An id of -5 marks an element whose part has not been resolved yet.
            if (element.id == -5)
            {
                bool found = false;

                for (int list_index = 0; list_index < ship_editor_script_link.lists.Count && !found; list_index++)
                {
                    for (int part_index = 0; part_index < ship_editor_script_link.lists[list_index].Count; part_index++)
                    {
                        // The match is by prefab name with "(Clone)" stripped. The list's position
                        // in ShipEditorScript.lists becomes the part type, and the position within
                        // it becomes the id; for example, the third hull resolves to type 5 and id
                        // 2.
                        if (ship_editor_script_link.lists[list_index][part_index].name == element.name.Replace("(Clone)", ""))
                        {
                            element.id = part_index;
                            element.ship_part_type = (Constants.ship_part_type)list_index;

                            // The inner break leaves only the part loop, so found is what stops
                            // the outer loop at the first match.
                            found = true;
                            break;
                        }
                    }
                }
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The camera-to-ship distance is used as the depth, so the part stays at the ship's depth
        // from the camera.
        float distance = Vector3.Distance(Camera.main.transform.position, ship_editor_script_link.ship_parent.transform.position);

        itemBeingDragged.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance));

        // The y clamp keeps the part at or above ship_parent's local floor.
        if (itemBeingDragged.transform.localPosition.y < 0f)
        {
            itemBeingDragged.transform.localPosition = new Vector3(itemBeingDragged.transform.localPosition.x, 0f, itemBeingDragged.transform.localPosition.z);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}

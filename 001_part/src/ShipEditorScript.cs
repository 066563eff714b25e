/*
 * Drives the ship editor. It fills the scrolling list with entries for one part category, keeps
 * the categories in a fixed order that gives part-type numbers, and spawns premade ships under
 * ship_parent. Saving switches to the mod page and captures a preview and an icon. SetList is the
 * shared path for every Get* button. ClearList empties the list first, and each entry gets a
 * ShipEditorItemScript pointing back here and a small layer-5 preview model. TakeScreenShot runs
 * over several frames, switching cameras, writing two PNGs into Application.dataPath/Mods, then
 * loading the preview into Preview_Image.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ShipEditorScript : MonoBehaviour
{
    public GameObject list_prefab;
    public GameObject list;

    public GameObject ship_parent;
    public GameObject Ship;

    public GameObject Main_Camera;
    public GameObject Screenshot_Camera;
    public GameObject Icon_Camera;

    public GameObject Part_Page;
    public GameObject Mod_Page;

    public GameObject Preview_Image;

    /// <summary>
    /// Index order here is the part-type number that ShipEditorItemScript casts to
    /// Constants.ship_part_type. ships is left out, so premade ships cannot resolve placeholder
    /// ids.
    /// </summary>
    public List<List<GameObject>> lists = new List<List<GameObject>>();

    public List<GameObject> ships = new List<GameObject>();
    public List<GameObject> antennas = new List<GameObject>();
    public List<GameObject> cockpits = new List<GameObject>();
    public List<GameObject> cargoBays = new List<GameObject>();
    public List<GameObject> engines = new List<GameObject>();
    public List<GameObject> fins = new List<GameObject>();
    public List<GameObject> hulls = new List<GameObject>();
    public List<GameObject> landingGears = new List<GameObject>();
    public List<GameObject> wings = new List<GameObject>();

    void Start()
    {
        // Reordering these Adds changes which part type every resolved element gets.
        lists.Add(antennas);
        lists.Add(cockpits);
        lists.Add(cargoBays);
        lists.Add(engines);
        lists.Add(fins);
        lists.Add(hulls);
        lists.Add(landingGears);
        lists.Add(wings);
    }

    void Update()
    {
    }

    public void GetPremadeShips()
    {
        SetList(ships);
    }

    public void GetAntennas()
    {
        SetList(antennas);
    }

    public void GetCockpits()
    {
        SetList(cockpits);
    }

    public void GetCargoBays()
    {
        SetList(cargoBays);
    }

    public void GetEngines()
    {
        SetList(engines);
    }

    public void GetFins()
    {
        SetList(fins);
    }

    public void GetHulls()
    {
        SetList(hulls);
    }

    public void GetLandingGears()
    {
        SetList(landingGears);
    }

    public void GetWings()
    {
        SetList(wings);
    }

    public void SetList(List<GameObject> items)
    {
        // Clearing first means only the chosen category shows. Destroy takes effect at the end of
        // the frame, so old entries are still present during this call.
        ClearList();

        foreach (GameObject item in items)
        {
            GameObject list_entry = Instantiate(list_prefab);

            list_entry.transform.SetParent(list.transform);
            list_entry.transform.localPosition = Vector3.zero;
            list_entry.transform.localEulerAngles = Vector3.zero;
            list_entry.transform.localScale = Vector3.one;

            list_entry.GetComponent<ShipEditorItemScript>().item = item;
            list_entry.GetComponent<ShipEditorItemScript>().ship_editor_script_link = this;

            GameObject preview = Instantiate(item);

            preview.transform.SetParent(list_entry.transform);
            // The copy sits 2 units in front of the entry, turned 180 degrees, and flattened to
            // 0.5 in depth, so it reads as an icon inside the list row.
            preview.transform.localPosition = new Vector3(0f, 0f, -2f);
            preview.transform.localEulerAngles = new Vector3(0f, -180f, 0f);
            preview.transform.localScale = new Vector3(10f, 10f, 0.5f);

            // UI layer
            list_entry.layer = 5;
            preview.layer = 5;

            // This sets layer 5 on the preview and every descendant, so the whole model renders
            // with the UI.
            foreach (Transform child in preview.GetComponentsInChildren<Transform>())
            {
                child.gameObject.layer = 5;
            }
        }
    }

    private IEnumerator TakeScreenShot()
    {
        string preview_path = Application.dataPath + "/Mods/preview.png";
        string icon_path = Application.dataPath + "/Mods/icon.png";

        Main_Camera.SetActive(false);
        Screenshot_Camera.SetActive(true);

        // Each yield waits one frame, so camera activation and the screenshot capture take effect
        // before the next step.
        yield return null;

        Application.CaptureScreenshot(preview_path);

        yield return null;

        Icon_Camera.SetActive(true);
        Screenshot_Camera.SetActive(false);

        yield return null;

        // Screenshot renders Camera.main, so the icon comes from whichever active camera carries
        // the MainCamera tag at this point.
        SaveScreenshotToFile(icon_path);

        yield return null;

        Main_Camera.SetActive(true);
        Icon_Camera.SetActive(false);

        yield return null;

        // Preview_Image is updated only after the main camera is back and the preview file is on
        // disk. If the file is absent, an error is logged and the image is left as it was.
        if (File.Exists(preview_path))
        {
            byte[] image_bytes = File.ReadAllBytes(preview_path);

            Preview_Image.GetComponent<RawImage>().texture = DrawPreviewImage(image_bytes);
        }
        else
        {
            Debug.LogError("File not found: " + preview_path);
        }

        yield return null;
    }

    private void ClearList()
    {
        // As in the save panel, the list's own Transform is returned too, and the name check
        // spares the "Content" object.
        Transform[] children = list.GetComponentsInChildren<Transform>();

        foreach (Transform child in children)
        {
            if (child.gameObject.name != "Content")
            {
                Destroy(child.gameObject);
            }
        }
    }

    private void SpawnItem(GameObject item)
    {
        // Only one premade ship is kept; spawning another destroys the previous one.
        if (Ship != null)
        {
            Destroy(Ship);
        }

        Ship = Instantiate(item);

        Ship.transform.SetParent(ship_parent.transform);
        Ship.transform.localPosition = Vector3.zero;
        Ship.transform.localEulerAngles = Vector3.zero;
        Ship.transform.localScale = new Vector3(0.0375f, 0.0375f, 0.0375f);
    }

    public void SaveButtonPress()
    {
        StartCoroutine(TakeScreenShot());

        Part_Page.SetActive(false);
        Mod_Page.SetActive(true);
    }

    public void BackButtonPress()
    {
        Part_Page.SetActive(true);
        Mod_Page.SetActive(false);
    }

    private Texture2D DrawPreviewImage(byte[] Image)
    {
        // The 2x2 size is only a starting point, because LoadImage resizes the texture to the
        // decoded image. Null is returned when the bytes do not decode.
        Texture2D texture = new Texture2D(2, 2);

        if (texture.LoadImage(Image))
        {
            print("Image loaded succesfuly");

            return texture;
        }

        print("Image load failed");

        return null;
    }

    private Texture2D Screenshot()
    {
        Camera camera = Camera.main;

        int width = camera.pixelWidth;
        int height = camera.pixelHeight;

        RenderTexture render_texture = new RenderTexture(width, height, 32);

        // Rendering into a RenderTexture with a 32-bit depth buffer captures the camera's view at
        // its own pixel size, without going through the screen.
        camera.targetTexture = render_texture;

        Texture2D screenshot = new Texture2D(width, height, TextureFormat.ARGB32, false);

        camera.Render();

        RenderTexture.active = render_texture;

        // ReadPixels copies from RenderTexture.active, so the texture must be made active before
        // this. Apply uploads the pixels.
        screenshot.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
        screenshot.Apply();

        // Both are reset, so the camera draws to the screen again and later reads do not hit the
        // destroyed texture.
        camera.targetTexture = null;
        RenderTexture.active = null;

        Destroy(render_texture);

        return screenshot;
    }

    private Texture2D SaveScreenshotToFile(string fileName)
    {
        Texture2D screenshot = Screenshot();

        byte[] png_bytes = screenshot.EncodeToPNG();

        // File.WriteAllBytes throws if the Mods folder does not exist. The returned texture is not
        // used by TakeScreenShot.
        File.WriteAllBytes(fileName, png_bytes);

        return screenshot;
    }
}

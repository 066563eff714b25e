/*
 * Turns ship designs from the ship editor into starship types. SaveStarshipMod writes the editor's
 * parts to test.txt under the Mods folder. LoadMod and LoadStarshipMod read such a file back,
 * rebuild the ship from the editor's part prefabs, fill in fixed stats and queue the type in
 * starship_mods. Once the simulation master exists, Update calls LoadStarShipMods a single time to
 * append the queued types to the starship manager's list, so only mods loaded before that moment
 * get registered.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class AssetBundleManager : MonoBehaviour
{
    public GameObject ShipEditor;
    /// <summary>
    /// Types built by LoadStarshipMod wait here until LoadStarShipMods registers them, and each
    /// keeps starship_type_id -5 until then.
    /// </summary>
    public List<Starship_Manager.class_starship_type> starship_mods = new List<Starship_Manager.class_starship_type>();

    public GameObject ship_prefab;
    public Sprite PlaceHolderShipPic;
    /// <summary>
    /// Set by LoadStarShipMods itself, so registration runs on one frame only.
    /// </summary>
    bool mods_loaded = false;


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Registration writes into the simulation master's starship manager, so it has to wait
        // until that object exists.
        if(!mods_loaded && Globals.simulation_master != null)
        {
            LoadStarShipMods();
        }
    }

    public void LoadMod(string path)
    {
        // A folder counts as a mod only if it holds test.txt, the file that LoadStarshipMod reads.
        if (ES2.Exists(path + "/test.txt"))
        {
            LoadStarshipMod(path);
        }
    }

    void LoadAssetBundle(string path, string assetBundleName)
    {
        StartCoroutine(AssetBundleLoading(path,assetBundleName));
    }

    IEnumerator AssetBundleLoading(string path, string assetBundleName)
    {
        print(Path.Combine(path, assetBundleName));
        var bundleLoadRequest = AssetBundle.LoadFromFileAsync(Path.Combine(path, assetBundleName));
        // Wait for async loading to complete
        yield return bundleLoadRequest;

        var myLoadedAssetBundle = bundleLoadRequest.assetBundle;
        // When the file cannot be loaded, the request's assetBundle is null and the coroutine ends
        // here.
        if (myLoadedAssetBundle == null)
        {
            print("Failed to load AssetBundle!");
            yield break;
        }	

        var assetloadRequest = myLoadedAssetBundle.LoadAllAssets<GameObject>();
        yield return assetloadRequest;
    }

    public void LoadStarShipMods()
    {
        mods_loaded = true; //don't want to run it again, and this is the first possible point to run when the simulation master is initialised
        foreach(var ship_type in starship_mods)
        {
            // The id is the list's count before the add, so it equals the index the type lands at;
            // with 12 types already present, two mods get ids 12 and 13.
            ship_type.starship_type_id = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types.Count;
            Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types.Add(ship_type);
        }
    }

    public void SaveStarshipMod()
    {
        using (ES2Writer writer = ES2Writer.Create(Application.dataPath+"/Mods/" + "test.txt"))
        { //save parts
            DropshipElement[] parts = ShipEditor.GetComponent<ShipEditorScript>().ship_parent.GetComponentsInChildren<DropshipElement>();
            // Parts with id -5 are left out, so the count written first matches exactly the
            // records that follow; LoadStarshipMod uses that count to know how many records to
            // read.
            int parts_to_save = 0;
            foreach (DropshipElement part in parts)
            {
                if (part.id != -5)
                {
                    parts_to_save++;
                }
            }
            writer.Write<int>(parts_to_save);
            foreach (DropshipElement part in parts)
            {
                if(part.id != -5)
                {
                    // Each record is two ints (part id, part type) and then nine floats: local
                    // position, local Euler angles and local scale, each as x, y, z.
                    // LoadStarshipMod reads them back in this exact order, so both methods must
                    // change together.
                    writer.Write<int>(part.id);
                    writer.Write<int>((int)part.ship_part_type);
                    writer.Write<float>(part.transform.localPosition.x);
                    writer.Write<float>(part.transform.localPosition.y);
                    writer.Write<float>(part.transform.localPosition.z);
                    writer.Write<float>(part.transform.localEulerAngles.x);
                    writer.Write<float>(part.transform.localEulerAngles.y);
                    writer.Write<float>(part.transform.localEulerAngles.z);
                    writer.Write<float>(part.transform.localScale.x);
                    writer.Write<float>(part.transform.localScale.y);
                    writer.Write<float>(part.transform.localScale.z);
                }
                else
                {
                    Debug.LogError("can't save part with id of -5");
                }
            }
            writer.Save(false);
        }
    }

    public void LoadStarshipMod(string file)
    {
        using (ES2Reader reader = ES2Reader.Create(file+"/test.txt"))
        {
            Starship_Manager.class_starship_type new_starship_type = new Starship_Manager.class_starship_type();
            // The ship prefab is spawned under this object at the editor ship's position and
            // rotation, at a fixed 0.075 scale, and the loaded parts are parented to its
            // DropshipElementController.
            var new_ship = Instantiate(ship_prefab, gameObject.transform);
            new_ship.transform.position = ShipEditor.GetComponent<ShipEditorScript>().ship_parent.transform.position;
            new_ship.transform.eulerAngles = ShipEditor.GetComponent<ShipEditorScript>().ship_parent.transform.eulerAngles;
            new_ship.transform.localScale = new Vector3(0.075f, 0.075f, 0.075f);
            int size = reader.Read<int>();
            for (int i = 0; i < size; i++)
            {
                int id = reader.Read<int>();
                Constants.ship_part_type type = (Constants.ship_part_type)reader.Read<int>();
                float pos_x = reader.Read<float>();
                float pos_y = reader.Read<float>();
                float pos_z = reader.Read<float>();
                float rot_x = reader.Read<float>();
                float rot_y = reader.Read<float>();
                float rot_z = reader.Read<float>();
                float scale_x = reader.Read<float>();
                float scale_y = reader.Read<float>();
                float scale_z = reader.Read<float>();
                    // The saved id is an index into the editor's prefab array for that part type,
                    // so it only points at the same part while those arrays keep their order.
                    var new_part = Instantiate(GetShipPart(id,type), new_ship.GetComponentInChildren<DropshipElementController>().transform);
                    new_part.transform.localPosition = new Vector3(pos_x, pos_y, pos_z);
                    new_part.transform.localEulerAngles = new Vector3(rot_x, rot_y, rot_z);
                    new_part.transform.localScale = new Vector3(scale_x, scale_y, scale_z);
            }
            // -5 marks the type as not yet registered, and LoadStarshipMod's caller never sets it;
            // LoadStarShipMods replaces it with the list index. The stats below are the same for
            // every mod ship and are not read from the file.
            new_starship_type.starship_type_id = -5;
            new_starship_type.starship_type_prefab = new_ship;
            new_starship_type.starship_type_name = "test mod ship";
            new_starship_type.base_reliability = 0.5f;
            new_starship_type.refit_time = 10;
            new_starship_type.build_time = 30;
            new_starship_type.cargo_slots = 50;
            new_starship_type.star_system_top_speed = 2f;
            new_starship_type.interstellar_speed = 0f;
            new_starship_type.time_to_reach_top_speed = 30;
            new_starship_type.day_to_begin_sales = 0;
            new_starship_type.day_to_end_sales = 7200;
            new_starship_type.price_of_ship = 2000;
            new_starship_type.base_fuel_usage_escaping_gravity_per_earth_mass = 10f;
            new_starship_type.fuel_usage_escaping_gravity_per_occupied_cargo_per_earth_mass = 0.02f;
            new_starship_type.base_fuel_usage_per_day_of_acceleration = 2.1f;
            // Only a missing preview falls back to the placeholder sprite; a preview that exists
            // but fails to decode leaves the picture null, as returned by DrawPreviewImage.
            if (File.Exists(file+"/preview.png"))
            {
                byte[] bytes = File.ReadAllBytes(file+"/preview.png");
                new_starship_type.starship_ui_picture = DrawPreviewImage(bytes);
            }
            else
            {
                new_starship_type.starship_ui_picture = PlaceHolderShipPic;
            }
            starship_mods.Add(new_starship_type);
            // The built ship stays inactive under this object and serves as the type's prefab.
            new_ship.SetActive(false);
        }
    }

    GameObject GetShipPart(int id,Constants.ship_part_type ship_part_type)
    {
        // Any part type not listed here gives null.
        switch (ship_part_type)
        {
            case Constants.ship_part_type.Antenna:
                return ShipEditor.GetComponent<ShipEditorScript>().antennas[id];
            case Constants.ship_part_type.Cockpit:
                return ShipEditor.GetComponent<ShipEditorScript>().cockpits[id];
            case Constants.ship_part_type.CargoBay:
                return ShipEditor.GetComponent<ShipEditorScript>().cargoBays[id];
            case Constants.ship_part_type.Engine:
                return ShipEditor.GetComponent<ShipEditorScript>().engines[id];
            case Constants.ship_part_type.Fin:
                return ShipEditor.GetComponent<ShipEditorScript>().fins[id];
            case Constants.ship_part_type.Hull:
                return ShipEditor.GetComponent<ShipEditorScript>().hulls[id];
            case Constants.ship_part_type.LandingGear:
                return ShipEditor.GetComponent<ShipEditorScript>().landingGears[id];
            case Constants.ship_part_type.Wing:
                return ShipEditor.GetComponent<ShipEditorScript>().wings[id];
        }

        return null;
    }

    Sprite DrawPreviewImage(byte[] Image)
    {
        Texture2D SampleTexture = null;
        // The 2x2 size is only a starting size, because LoadImage resizes the texture to the
        // decoded image.
        SampleTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);


        if (SampleTexture.LoadImage(Image)) //This loads the image from the file into a texture object
        {
            print("Image loaded succesfuly");
            // The sprite covers the whole texture, with its pivot in the centre and 100 pixels per
            // unit.
            Sprite sprite = Sprite.Create(SampleTexture, new Rect(0,0,SampleTexture.width,SampleTexture.height), new Vector2(0.5f, 0.5f),100.0f);
            return sprite;
        }
        else
        {
            print("Image load failed");
            return null;
        }
    }
}

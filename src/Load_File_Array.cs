/*
 * On start, reads the saved "data" string from PlayerPrefs, splits it on commas and writes the
 * values back into the static Stuff fields. It uses the same slot layout that Cloud_file_create
 * writes, with each group starting at a fixed slot.
 */
using UnityEngine;

public class Load_File_Array : MonoBehaviour {

    /// <summary>
    /// This is static, and the split result replaces it, so after loading its length is the number
    /// of comma fields in the stored string, not 420.
    /// </summary>
    public static string[] cloud_array = new string[420];
    public static string loaded_super_string = string.Empty;
	
	// Use this for initialization
	void Start () {
        if (PlayerPrefs.HasKey("data"))
        {
            loaded_super_string = PlayerPrefs.GetString("data");
       
        }
        // Parsing happens only when a nonempty string was read. With no saved key, Stuff keeps its
        // current values.
        if (loaded_super_string != string.Empty)
        {
            cloud_array = loaded_super_string.Split(',');
            SplitCode();
        }
    }

    private void SplitCode()
    {
        // Slot 10+x goes back to items_check[x]. Each of these indexes needs the stored string to
        // have enough fields.
        for (int x = 0; x < Stuff.items_check.Length; x++) { Stuff.items_check[x] = cloud_array[(x + 10)]; }
        // int.Parse throws on any field that is not an integer, and that stops the rest of the
        // load.
        for (int x = 0; x < Stuff.equip.Length; x++) { Stuff.equip[x] = int.Parse(cloud_array[(x + 90)]); }
        for (int x = 0; x < Stuff.items_list.Length; x++) { Stuff.items_list[x] = cloud_array[(x + 160)]; }
        for (int x = 0; x < Stuff.mg_player_array.Length; x++) { Stuff.mg_player_array[x] = int.Parse(cloud_array[(x + 240)]); }
        for (int x = 0; x < Stuff.locked_slots.Length; x++) { Stuff.locked_slots[x] = cloud_array[(x + 260)]; }
        for (int x = 0; x < Stuff.mg_bin_array.Length; x++) { Stuff.mg_bin_array[x] = int.Parse(cloud_array[(x + 280)]); }
        for (int x = 0; x < Stuff.weapon_ammo.Length; x++) { Stuff.weapon_ammo[x] = int.Parse(cloud_array[(x + 300)]); }
        for (int x = 0; x < Stuff.current_missions_infinite.Length; x++) { Stuff.current_missions_infinite[x] = int.Parse(cloud_array[(x + 330)]); }

        // Only the exact lowercase text "true" sets the flag. Any other text, including "True",
        // sets it to false.
        if (cloud_array[87] == "true") { Stuff.autofire_on = true; }
        else { Stuff.autofire_on = false; }

        if (cloud_array[88] == "true") { Stuff.auto_buyammo = true; }
        else { Stuff.auto_buyammo = false; }

        if (cloud_array[89] == "true") { Stuff.buttons_180 = true; }
        else { Stuff.buttons_180 = false; }
        
        

        Stuff.tech_slot_equipped[14] = cloud_array[236];
        Stuff.tech_slot_equipped[15] = cloud_array[237];
        Stuff.tech_slot_equipped[16] = cloud_array[238];
        Stuff.tech_slot_equipped[17] = cloud_array[239];

        Stuff.weapons_equipped[0] = cloud_array[274];
        Stuff.weapons_equipped[1] = cloud_array[275];
        Stuff.armor_equipped = cloud_array[276];
        Stuff.helmet_equipped = cloud_array[277];

        Stuff.tech_slot_equipped[0] = cloud_array[294];
        Stuff.tech_slot_equipped[1] = cloud_array[295];
        Stuff.tech_slot_equipped[2] = cloud_array[296];
        Stuff.tech_slot_equipped[3] = cloud_array[297];
        Stuff.tech_slot_equipped[4] = cloud_array[298];
    }
}

using UnityEngine;
using System;

/// <summary>
/// Saves Stuff's progress under the PlayerPrefs key "data" as 420 comma-separated slots, in the
/// layout Load_File_Array reads back, with armor_store_stock from slot 340 and the save mark "1zo1"
/// in slot 0 that googleplay_cloudfile_check looks for.
/// </summary>
public static class MasterSave_ES2 {

    public static void Save()
    {
        string[] slots = new string[420];
        for (int x = 0; x < slots.Length; x++) { slots[x] = "0"; }
        slots[0] = "1zo1";

        Stuff.items_check.CopyTo(slots, 10);
        Array.ConvertAll(Stuff.equip, Convert.ToString).CopyTo(slots, 90);
        Stuff.items_list.CopyTo(slots, 160);
        Array.ConvertAll(Stuff.mg_player_array, Convert.ToString).CopyTo(slots, 240);
        Stuff.locked_slots.CopyTo(slots, 260);
        Array.ConvertAll(Stuff.mg_bin_array, Convert.ToString).CopyTo(slots, 280);
        Array.ConvertAll(Stuff.weapon_ammo, Convert.ToString).CopyTo(slots, 300);
        Array.ConvertAll(Stuff.current_missions_infinite, Convert.ToString).CopyTo(slots, 330);
        Array.ConvertAll(Stuff.armor_store_stock, Convert.ToString).CopyTo(slots, 340);

        // Load_File_Array takes only lowercase "true".
        slots[87] = Stuff.autofire_on ? "true" : "false";
        slots[88] = Stuff.auto_buyammo ? "true" : "false";
        slots[89] = Stuff.buttons_180 ? "true" : "false";

        Array.Copy(Stuff.tech_slot_equipped, 14, slots, 236, 4);
        Stuff.weapons_equipped.CopyTo(slots, 274);
        slots[276] = Stuff.armor_equipped;
        slots[277] = Stuff.helmet_equipped;
        Array.Copy(Stuff.tech_slot_equipped, 0, slots, 294, 5);

        PlayerPrefs.SetString("data", string.Join(",", slots));
    }
}

/*
 * Packs the player's saved game state from the static Stuff fields into one string. It fills a
 * 420-slot text array, where each group of values has a fixed starting slot, and then joins every
 * slot with spaces into cloud_super_string. Start runs this once, when the component starts.
 */
using UnityEngine;

public class Cloud_file_create : MonoBehaviour {

    /// <summary>
    /// Holds 420 slots, so every offset used below must stay under 420.
    /// </summary>
    public string[] cloud_array = new string[420];
    public string cloud_super_string = string.Empty;
    
	// Use this for initialization
	void Start () {
        CreateCloudFile();
	}
    private void CreateCloudFile()
    {
        // Every slot starts as "0", so any slot that no source writes still has a value in the
        // joined string.
        for (int x = 0; x < cloud_array.Length; x++) { cloud_array[x] = "0"; }

        // Slot 10+x holds items_check[x], so items_check[0] lands in slot 10. The other loops use
        // the same pattern, each with its own base slot.
        for (int x = 0; x < Stuff.items_check.Length; x++) { cloud_array[(x + 10)] = Stuff.items_check[x]; }
        for (int x = 0; x < Stuff.equip.Length; x++) { cloud_array[(x + 90)] = "" + Stuff.equip[x]; }
        for (int x = 0; x < Stuff.items_list.Length; x++) { cloud_array[(x + 160)] = Stuff.items_list[x]; }
        for (int x = 0; x < Stuff.mg_player_array.Length; x++) { cloud_array[(x + 240)] = "" + Stuff.mg_player_array[x]; }
        for (int x = 0; x < Stuff.locked_slots.Length; x++) { cloud_array[(x + 260)] = Stuff.locked_slots[x]; }
        for (int x = 0; x < Stuff.mg_bin_array.Length; x++) { cloud_array[(x + 280)] = "" + Stuff.mg_bin_array[x]; }
        for (int x = 0; x < Stuff.weapon_ammo.Length; x++) { cloud_array[(x + 300)] = "" + Stuff.weapon_ammo[x]; }
        for (int x = 0; x < Stuff.current_missions_infinite.Length; x++) { cloud_array[(x + 330)] = "" + Stuff.current_missions_infinite[x]; }

        // bool.ToString writes "True" or "False", with a capital first letter.
        cloud_array[87] = Stuff.autofire_on.ToString();
        cloud_array[88] = Stuff.auto_buyammo.ToString();
        cloud_array[89] = Stuff.buttons_180.ToString();

        cloud_array[236] = Stuff.tech_slot_equipped[14];
        cloud_array[237] = Stuff.tech_slot_equipped[15];
        cloud_array[238] = Stuff.tech_slot_equipped[16];
        cloud_array[239] = Stuff.tech_slot_equipped[17];

        cloud_array[274] = Stuff.weapons_equipped[0];
        cloud_array[275] = Stuff.weapons_equipped[1];
        cloud_array[276] = Stuff.armor_equipped;
        cloud_array[277] = Stuff.helmet_equipped;

        cloud_array[294] = Stuff.tech_slot_equipped[0];
        cloud_array[295] = Stuff.tech_slot_equipped[1];
        cloud_array[296] = Stuff.tech_slot_equipped[2];
        cloud_array[297] = Stuff.tech_slot_equipped[3];
        cloud_array[298] = Stuff.tech_slot_equipped[4];

        for (int x = 0; x < cloud_array.Length; x++)
        {
            // Each slot is followed by one space, including the last one, so 420 slots produce 420
            // separators.
            cloud_super_string += cloud_array[x] + " ";
        }
    }
}

/*
 * Two timed polls watch the shared Stuff flags. One marks the first Google Play login and shows a
 * sync notice. The other waits until the local and server save strings are ready and picks between
 * them. Valid strings are split on commas. Slot 240 of the chosen file, which holds
 * mg_player_array[0], decides whether the cloud copy is copied into Stuff. Otherwise the local
 * data is kept, and the only result is a debug line.
 */
using UnityEngine;

public class googleplay_cloudfile_check : MonoBehaviour {

    string[] cloud_array = new string[420];
    string[] serverData_array = new string[420];
	// Use this for initialization
	void Start () {
        for (int x = 0; x < cloud_array.Length; x++) { cloud_array[x] = "0"; }
        // Both checks repeat every 0.2 seconds, starting at 0.1 and 0.3 seconds. This component
        // never cancels them.
        InvokeRepeating("FirstLoginCheck", 0.1f, 0.2f);
        InvokeRepeating("ExamineCloudFile", 0.3f, 0.2f);
	}
    private void FirstLoginCheck()
    {
        if (Stuff.GPGS_loggedin)
        {
            if (Stuff.startup_cloud_checked == false)
            {
                // Setting this flag ensures the notice and message appear only once, on the first
                // check after login.
                Stuff.startup_cloud_checked = true;
                Stuff.cloud_sync_notice = true;
                Stuff.debug = "Logged in\nLoading from Cloud...";
            }
        }
    }

    private void ExamineCloudFile()
    {
        if (Stuff.cloudfile_ready)
        {
            // The ready flag is cleared first, so each pair of strings is examined only once.
            Stuff.cloudfile_ready = false;
            Stuff.debug += "\nChecking Cloud File...";
            // Either string shorter than 8 characters, or not starting with the same
            // four-character prefix, means the local data is kept.
            if (Stuff.cloud_localData_string.Length < 8 || Stuff.cloud_serverData_string.Length < 8) { UploadLocalData(); }
            else if (Stuff.cloud_localData_string.Substring(0, 4) != "1zo1" || Stuff.cloud_serverData_string.Substring(0, 4) != "1zo1") { UploadLocalData(); }
            else if (Stuff.cloud_localData_string == Stuff.cloud_serverData_string) { SplitCode(Stuff.cloud_localData_string); }
            else { CompareCode(); }
        }
    }

    private void CompareCode()
    {
        cloud_array = Stuff.cloud_localData_string.Split(',');
        serverData_array = Stuff.cloud_serverData_string.Split(',');
        if (cloud_array[240] != null && serverData_array[240] != null)
        {
            // The local file wins ties. For example, local 50 against server 50 keeps local, and
            // server 60 picks the server string.
            if (int.Parse(cloud_array[240]) >= int.Parse(serverData_array[240])) { SplitCode(Stuff.cloud_localData_string); }
            else { SplitCode(Stuff.cloud_serverData_string); }
        }
        else { UploadLocalData(); }
    }

   

    private void SplitCode(string data)
    {
        Stuff.debug += "  Splitting file to array...";
        cloud_array = data.Split(',');

        Stuff.debug += "  Comparing XP from CLOUD to LOCAL...";
        // Cloud data is loaded only when its value is strictly greater than the current
        // mg_player_array[0]. An equal value keeps local.
        if (cloud_array[240] != null && int.Parse(cloud_array[240]) > Stuff.mg_player_array[0]) { Stuff.debug += "\nCLOUD file is newer.  Using CLOUD file"; DownloadCloudData(); }
        else{ UploadLocalData(); }
    }

    /// <summary>
    /// Only adds a status line to the debug text.
    /// </summary>
    private void UploadLocalData()
    {
        Stuff.debug += "\nLOCAL file is newer.  Uploading LOCAL file";
        
    }

    private void DownloadCloudData()
    {

        for (int x = 0; x < Stuff.items_check.Length; x++) { Stuff.items_check[x] = cloud_array[(x + 10)]; }
        for (int x = 0; x < Stuff.equip.Length; x++) { Stuff.equip[x] = int.Parse(cloud_array[(x + 90)]); }
        for (int x = 0; x < Stuff.items_list.Length; x++) { Stuff.items_list[x] = cloud_array[(x + 160)]; }
        for (int x = 0; x < Stuff.mg_player_array.Length; x++) { Stuff.mg_player_array[x] = int.Parse(cloud_array[(x + 240)]); }
        for (int x = 0; x < Stuff.locked_slots.Length; x++) { Stuff.locked_slots[x] = cloud_array[(x + 260)]; }
        for (int x = 0; x < Stuff.mg_bin_array.Length; x++) { Stuff.mg_bin_array[x] = int.Parse(cloud_array[(x + 280)]); }
        for (int x = 0; x < Stuff.weapon_ammo.Length; x++) { Stuff.weapon_ammo[x] = int.Parse(cloud_array[(x + 300)]); }
        for (int x = 0; x < Stuff.current_missions_infinite.Length; x++) { Stuff.current_missions_infinite[x] = int.Parse(cloud_array[(x + 330)]); }
        // Besides the groups that the other loaders read, this also restores armor_store_stock
        // from slot 340 onward.
        for (int x = 0; x < Stuff.armor_store_stock.Length; x++) { Stuff.armor_store_stock[x] = int.Parse(cloud_array[(x + 340)]); }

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

        // Clears the sync notice that FirstLoginCheck turned on.
        Stuff.cloud_sync_notice = false;
    }
}

using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The game's static state. The arrays follow the 420-slot save layout of Cloud_file_create,
/// Load_File_Array and googleplay_cloudfile_check.
/// </summary>
public static class Stuff {

    // progress, saved in slots 10-86, 90-159, 160-235, 240-259, 260-273, 280-293, 300-329, 330-339 and 340-419
    public static string[] items_check = Enumerable.Repeat("0", 77).ToArray();
    /// <summary>
    /// Tests use [11] as the energy bar count, capped at 9, [59] as the portal value, [60] as the
    /// paid login bonus mark and [62] as 100 once publish_actions was asked for. [0] is saved in
    /// slot 90.
    /// </summary>
    public static int[] equip = new int[70];
    /// <summary>
    /// 76 entries, the size of slots 160-235.
    /// </summary>
    public static string[] items_list = Enumerable.Repeat("0", 76).ToArray();
    public static int[] mg_player_array = new int[20];    // [0] XP, [10] money, [11] gold
    /// <summary>
    /// 14 entries, one of the two 14-slot ranges.
    /// </summary>
    public static string[] locked_slots = Enumerable.Repeat("0", 14).ToArray();
    // A new player has no money and no gold: [4] = (0 + 1283) * 9, [5] = 0 * 7 + 15987,
    // [7] = (0 + 1457) * 6, [10] = 0 * 13 + 2763.
    public static int[] mg_bin_array = new int[14] { 0, 0, 0, 0, 11547, 15987, 0, 8742, 0, 0, 2763, 0, 0, 0 };
    public static int[] weapon_ammo = new int[30];
    public static int[] current_missions_infinite = new int[10];
    public static int[] armor_store_stock = new int[80];

    /// <summary>
    /// Saved in slot 87 as "True", but loading turns a flag on only for a lowercase "true".
    /// </summary>
    public static bool autofire_on;
    /// <summary>
    /// Saved in slot 88.
    /// </summary>
    public static bool auto_buyammo;
    public static bool buttons_180;
    /// <summary>
    /// Entry [4] lands in slot 298 of the cloud string.
    /// </summary>
    public static string[] tech_slot_equipped = Enumerable.Repeat("0", 18).ToArray();
    public static string[] weapons_equipped = Enumerable.Repeat("0", 2).ToArray();
    public static string armor_equipped = "0";
    public static string helmet_equipped = "0";

    // facebook
    public static string netVerified = Application.internetReachability.ToString();
    public static List<string> invited_list = new List<string>();
    public static string invited_string = string.Empty;
    public static string[] rewarded_invites = new string[0];
    public static List<string> rewarded_invites_list = new List<string>();
    public static int news_number;
    public static bool news_shown;
    public static int animate_star_FB;
    public static bool player_request_energy;
    public static bool show_likes_reward;
    public static bool tracked_organicOpen;
    /// <summary>
    /// Set to one of the deep link's request ids, never to the ref value.
    /// </summary>
    public static string facebook_requestId = string.Empty;
    /// <summary>
    /// Set when a deep link request turns out to be an energy gift; friend_request_energybar is the
    /// same for an ask.
    /// </summary>
    public static bool friend_sent_energybar;
    public static bool friend_request_energybar;

    // google play
    public static bool GPGS_loggedin;
    public static bool startup_cloud_checked;
    public static bool cloud_sync_notice;
    public static bool cloudfile_ready;
    public static string cloud_localData_string = string.Empty;
    public static string cloud_serverData_string = string.Empty;
    /// <summary>
    /// Collects the cloud check log; tests compare its ending.
    /// </summary>
    public static string debug = string.Empty;

    // video ads
    public static int videoad_provider;
    public static int vungle_step;
    public static bool video_ad_started;
    /// <summary>
    /// Set by the Chartboost video but not by Tapjoy.
    /// </summary>
    public static bool ad_showing;
    public static bool tapjoy_video_toggle;
    public static bool tapjoy_OFF_buffer;
}

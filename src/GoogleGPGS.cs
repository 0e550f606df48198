using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Google Play Games: signs in at Start, and once signed in loads the cloud save, so that
/// googleplay_cloudfile_check can compare it with the local one.
/// </summary>
public class GoogleGPGS : MonoBehaviour {

    static GoogleGPGS instance;

    public static GoogleGPGS Instance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Login();
    }

    public void Login()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            Stuff.GPGS_loggedin = success;
            if (success) { CloudSlot.Read(CloudLoaded); }
        });
    }

    private void CloudLoaded(string serverData)
    {
        Stuff.cloud_localData_string = PlayerPrefs.GetString("data");
        Stuff.cloud_serverData_string = serverData;
        Stuff.cloudfile_ready = true;
    }
}

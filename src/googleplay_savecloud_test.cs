using UnityEngine;
using System.Text;

public class googleplay_savecloud_test : MonoBehaviour {

    int random_number = 0;
    string data = string.Empty;
	void OnClick()
    {
        if (Stuff.GPGS_loggedin) 
        {
            // The int overload excludes the maximum, so the result is 1000 to 9998.
            random_number = Random.Range(1000,9999);
            data = "This is a random number  " + random_number;
            byte[] dataAsUTF8 = Encoding.UTF8.GetBytes(data);
            // The bytes are listed by value; the array itself would print only its type name.
            Stuff.debug = "Saving random number: " + random_number + "\nbyte date:  " + string.Join(" ", dataAsUTF8);
        }
        else
        {
            Stuff.debug = "Not logged in";
        }
    }
}

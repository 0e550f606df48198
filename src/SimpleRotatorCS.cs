using UnityEngine;


/// <summary>
/// Spins the object around its local axes at rotSpeed degrees per second, on top of the rotation it
/// started with.
/// </summary>
[AddComponentMenu("ControlFreak-Demos-CS/SimpleRotatorCS")]  // Add specific menu path for this demo. This is not neccessary, you can add the script anywhere you like.
public class SimpleRotatorCS : MonoBehaviour
{


    private Quaternion initialRot;   // The initial rotation of the object
    /// <summary>
    /// This value is never reset and keeps growing, but Quaternion.Euler wraps angles, so y = 450
    /// faces the same way as y = 90.
    /// </summary>
    private Vector3 curRot;          // The current rotation of the object
    public Vector3 rotSpeed = new Vector3(0.0f, 90.0f, 0.0f);   // The amount of rotation in EULER (degrees per second). This vector is public to tweak it from the inspector.



    private void Start()   // Actually this is a magic Unity function called Start, not just any function.
    {
        // This is stored once so the spin is added to the starting pose instead of replacing it.
        initialRot = transform.localRotation;  // Read the initial local rotation
    }

    private void Update()   // Another magic Unity function called Update.
    {

        curRot += rotSpeed * Time.deltaTime;   // Accumulate the rotation. Time.deltaTime tells how much time past from previous update. This feature of the Unity makes the speed of rotation independent from the actual number of frames per second the game is able to run it.

        transform.localRotation = Quaternion.Euler(curRot) * initialRot;  // Set the local rotation. Please note, quaternion must be "multiplied" specifically in the order shown.

    }
}

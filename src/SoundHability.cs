/*
 * Manages a battery-charged sound. Pickups add charge up to the number of battery icons, and the
 * sound key spends one charge to place soundObj at the owner's position and activate it.
 */
using UnityEngine;

public class SoundHability : MonoBehaviour
{
    public KeyCode soundKey;

    public GameObject[] batteryObjArray;
    public GameObject soundObj;

    public int batteryCharge;
    public int maxCharge;

    private void Start()
    {
        batteryCharge = 0;
        maxCharge = batteryObjArray.Length;
        soundObj.SetActive(false);
    }

    private void Update()
    {
        MakeSound ();
    }
    private void MakeSound()
    {
        if (Input.GetKeyDown(soundKey) && batteryCharge > 0)
        {
            batteryCharge -= 1;
            // Decrementing first makes batteryCharge the index of the last lit icon; with charge
            // 2, one use drops it to 1 and hides icon 1.
            batteryObjArray[batteryCharge].SetActive(false);
            soundObj.transform.position = transform.position;
            soundObj.SetActive(true);
        }
    }

    private void VisualCharge ()
    {
        // Runs before the increment, so it lights the icon at the current charge; from 0 it lights
        // icon 0.
        batteryObjArray[batteryCharge].SetActive(true);
    }

    public void AddCharge ()
    {
        if (batteryCharge < maxCharge)
        {
            VisualCharge();
            batteryCharge += 1;
        }
    }
}

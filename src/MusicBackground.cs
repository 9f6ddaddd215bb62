/*
 * Keeps one background music object alive across scene loads: the first instance stores itself in
 * the static field, and later ones destroy their own object.
 */
using UnityEngine;

public class MusicBackground : MonoBehaviour
{
    public static MusicBackground backgroundMusicScript;

    private void Awake()
    {
        if (!backgroundMusicScript)
        {
            backgroundMusicScript = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}

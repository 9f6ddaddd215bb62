using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Exit : MonoBehaviour
{
    public Animator transition;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Escape()
    {
        StartCoroutine(TransitionQuit());
    }

    /// <summary>
    /// Waits one second so the transition animation plays before the application quits.
    /// </summary>
    IEnumerator TransitionQuit()
    {
        // Application.Quit does nothing in the editor.
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(1f);
        Application.Quit();
    }
}

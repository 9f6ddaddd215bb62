using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChange : MonoBehaviour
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

    public void Change(string sceneName)
    {
        StartCoroutine(TransitionLoadScene(sceneName));
    }

    /// <summary>
    /// The one-second wait lets the "Start" transition play before loading.
    /// </summary>
    IEnumerator TransitionLoadScene(string sceneName)
    {
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(1f);
        // sceneName must be in the build settings or loading fails.
        SceneManager.LoadScene(sceneName);
    }
}

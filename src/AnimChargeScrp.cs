using UnityEngine;

public class AnimChargeScrp : MonoBehaviour
{
    public Animator anim;
    void Start()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        // Fires on every activation, including once before Start hides it.
        anim.SetTrigger("Animation");
    }

}

/*
 * Sets the animator's "Playing" bool back to false when called.
 */
using UnityEngine;

public class SweatAnimator : MonoBehaviour
{
    public Animator anim;

    public void SetBoolToFalse()
    {
        anim.SetBool("Playing", false);
    }
}

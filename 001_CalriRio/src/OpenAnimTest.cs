/*
 * Each mouse click on this object's collider flips a flag and writes it to the Animator's "open"
 * parameter.
 */
using UnityEngine;

public class OpenAnimTest : MonoBehaviour
{
	private Animator anim;

	private bool open;

    void Start() {
    	anim = GetComponent<Animator>();
    }

    void OnMouseDown() {
    	if ( !open ) {
    		open = true;
    		anim.SetBool( "open", open );
    	} else {
    		open = false;
    		anim.SetBool( "open", open );
    	}
    }
}

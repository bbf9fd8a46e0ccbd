/*
 * Clicking the object sets the jump animator flags and pushes the rigidbody up. The next collision
 * switches to the landing flags and allows another jump 0.25 seconds later.
 */
using UnityEngine;

public class PlayerJumpTest : MonoBehaviour
{
	private Animator anim;

	private Rigidbody rb;

	private bool jump;

    void Start()
    {
    	anim = GetComponent<Animator>();

    	rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        
    }

    void OnMouseDown() {
    	// The jump flag ignores further clicks until JumpReset clears it.
    	if ( !jump ) {
    		jump = true;

    		anim.SetBool( "jump", true );
    		anim.SetBool( "land", false );

    		rb.AddForce( Vector3.up * 200f );
    	}
    }

    /// <summary>
    /// Any collision counts as landing while a jump is active.
    /// </summary>
    void OnCollisionEnter() {
    	if ( jump ) {
    		Invoke( "JumpReset", 0.25f );

    		anim.SetBool( "jump", false );
    		anim.SetBool( "land", true );
    	}
    }

    void JumpReset() {
    	jump = false;
    }
}

/*
 * Runs the bushing's detach and attach sequence as a four-state machine. When attached, a drag in
 * positive x turns it to PreAttachedAngle (preattached), then to DetachedAngle (predetached). It
 * then slides along AttachBounds to the bounds' first child and comes free (detached). The reverse
 * path reconnects when connectPoint is seen within AttachBounds' collider while dragging in
 * negative x with the barrel attached, and returns to attached only if the recoil guide is
 * detached. onUpdate applies motion for the current state and then calls CheckState to switch
 * states.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
public class ttBushing : DetailController {
	public enum State{detached=0,predetached=1,preattached=2,attached=3};
	public State state = State.attached;
	public GameObject DetachBounds;
	public GameObject AttachBounds;
    //-----------------------------------------------
    public Vector3 AttachedAngle;
    public Vector3 PreAttachedAngle;
    public Vector3 DetachedAngle;
	//--------------------------------
	public GameObject connectPoint;
	//--------------------------------
	ttSlide slideObj;
    ttBarrel barrelObj;
    ttRecoilGuide recoilGuideObj;
    //+++++++++++++++++++++++++++++++++++++++++++++
    public AudioClip soundConnect;
    public AudioClip soundDisconnect;
    public AudioClip soundReleaseSpring;
    public AudioClip soundAttach;
    //---------------------------

	public override void onStart ()
	{
        base.onStart();
        slideObj = ((ttGameCtrl)game).slideObj;
        barrelObj = ((ttGameCtrl)game).barrelObj;
        recoilGuideObj = ((ttGameCtrl)game).recoilGuideObj;
	}

    /// <summary>
    /// Makes the bushing a free physics body under the frame; Detach also turns its MeshCollider
    /// on.
    /// </summary>
    public override void onAllDetach()
    {
        Detach();
        transform.parent = ((ttGameCtrl)game).TT_frame.transform;
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        base.onAllDetach();
    }

    public override void onAllAttach()
    {
        Attach();
        transform.localEulerAngles = AttachedAngle;
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
        base.onAllAttach();
    }

	/// <summary>
	/// Detached is the only state that enables the MeshCollider; every other transition turns it
	/// off.
	/// </summary>
	void Detach()
	{
		state = State.detached;
		moveBoundsObj=DetachBounds;
        gameObject.GetComponent<MeshCollider>().enabled = true;
	}
	void PreDetach()
	{
        state = State.predetached;
		transform.parent = slideObj.transform;
		moveBoundsObj = AttachBounds;
		gameObject.GetComponent<MeshCollider>().enabled = false;
	}
	/// <summary>
	/// Snaps to the start of AttachBounds so the rotation pivots from a fixed point.
	/// </summary>
	void PreAttach()
	{
		state = State.preattached;
        fromAngle = PreAttachedAngle;
        toAngle = DetachedAngle;
		transform.parent = slideObj.transform;
		moveBoundsObj = AttachBounds;
        transform.position = AttachBounds.transform.position;
		gameObject.GetComponent<MeshCollider>().enabled = false;
	}
	public void Attach()
	{
		state = State.attached;
        fromAngle = AttachedAngle;
        toAngle = PreAttachedAngle;
		transform.parent = slideObj.transform;
		moveBoundsObj = AttachBounds;
        transform.position = AttachBounds.transform.position;
		gameObject.GetComponent<MeshCollider>().enabled = false;
	}

    /// <summary>
    /// In the detached state, a held bushing follows the slide.
    /// </summary>
    public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
    {
        base.onTouchDown(touch_position, pivot_point, touchIndex);
        if(state == State.detached)
            transform.parent = slideObj.transform;
    }
    /// <summary>
    /// When released while detached, the bushing drops to the frame and falls under physics; in any
    /// other state it stays kinematic.
    /// </summary>
    public override void onTouchUp()
    {
        base.onTouchUp();
        if (state == State.detached)
        {
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            transform.parent = ((ttGameCtrl)game).TT_frame.transform;
        }
        else
        {
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }

    }
    /// <summary>
    /// Angle tests round localEulerAngles.x to whole degrees and compare for equality, so 89.6
    /// matches a target x of 90; targets must be whole numbers in the 0–360 range that
    /// localEulerAngles reports. The blocks are plain ifs, so a state changed earlier in a call is
    /// tested again by the later blocks in the same frame.
    /// </summary>
    public void CheckState()
    {
        if (state == State.attached)
            if (touchedDown)
            {
                if (getLocalMoveDirection().x > 0)
                {
                    if (Mathf.Round(transform.localEulerAngles.x) == PreAttachedAngle.x)
                    {
                        PreAttach();
                        // The spring sound plays only when the recoil guide is attached_on_slide.
                        if (recoilGuideObj.state == ttRecoilGuide.State.attached_on_slide)
                        {
                            GetComponent<AudioSource>().PlayOneShot(soundReleaseSpring);
                        }
                    }
                }
            }
        if (state == State.preattached)
        {
            if (touchedDown)
            { 
                if(getLocalMoveDirection().x > 0)
                {
                    if (Mathf.Round(transform.localEulerAngles.x) == DetachedAngle.x)
                    {
                        PreDetach();
                    }
                }
            }
            if (touchedDown)
            { 
                if(getLocalMoveDirection().x < 0)
                {
                    // Returning to attached requires the recoil guide to be detached. onTouchUp is
                    // then called, which in attached state makes the rigidbody kinematic.
                    if (Mathf.Round(transform.localEulerAngles.x) == PreAttachedAngle.x)
                        if (recoilGuideObj.state == ttRecoilGuide.State.detached)
                    {
                       Attach();
                       GetComponent<AudioSource>().PlayOneShot(soundAttach);
                       onTouchUp();
                       ((ttGameCtrl)game).moveAttachingProgress(3);
                    }
                }
            }
        }
        if (state == State.predetached)
        {
            // Predetached transitions need exact position equality with the start of AttachBounds
            // (back to preattached) or its first child (detached).
            if (transform.position == AttachBounds.transform.position)
                if (getLocalMoveDirection().x < 0)
                {
                    PreAttach();
                }
            if (transform.position == AttachBounds.transform.GetChild(0).transform.position)
                if (getLocalMoveDirection().x > 0)
                {
                    Detach();
                    ((ttGameCtrl)game).moveDetachingProgress(6);
                    GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                }
        }   
		// Reconnection needs all four conditions: the detached state, connectPoint colliding with
		// AttachBounds as seen from the camera, a drag in negative x, and a barrel in
		// attached_unmove or attached_move.
		if(state == State.detached)
		if(isPointCollidesFromCamera(AttachBounds.GetComponent<Collider>(),connectPoint.transform.position))
			if(getLocalMoveDirection().x < 0)
				if(barrelObj.state == ttBarrel.State.attached_unmove || barrelObj.state == ttBarrel.State.attached_move)
				{
					PreDetach();
                    GetComponent<AudioSource>().PlayOneShot(soundConnect);
				}
	}
	public override void onUpdate ()
	{
        base.onUpdate();
		if(touchedDown)
		{
            if (state == State.attached)
                if (getLocalMoveDirection().x > 0)
                {
                    // Rate is 270 × deltaTime × 2, which is 540 degrees per second, or 9 degrees
                    // per frame at 60 fps.
                    SpringRotate(270 * Time.deltaTime*2f, PreAttachedAngle);
                }
            if (state == State.attached)
                if (getLocalMoveDirection().x < 0)
                {
                    SpringRotate(270 * Time.deltaTime*2f, AttachedAngle);
                }
            if (state == State.preattached)
                if (getLocalMoveDirection().x > 0)
                {
                    SpringRotate(270 * Time.deltaTime*2f, DetachedAngle);
                }
            if (state == State.preattached)
                if (getLocalMoveDirection().x < 0)
                {
                    SpringRotate(270 * Time.deltaTime*2f, PreAttachedAngle);
                }
            if (state == State.predetached)
                deltaMove(DetachedAngle);
            if (state == State.detached)
                freeMove(DetachedAngle);
	    }

        else if (state == State.attached)
        {
            SpringRotate(270 * Time.deltaTime*2f, AttachedAngle);
        }

        // CheckState runs after this frame's motion, so transitions see the updated angle and
        // position.
        CheckState();
	}
}
}

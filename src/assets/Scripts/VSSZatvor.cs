/*
 * Runs a draggable part through three states (detached, preattached, attached), with the base
 * class handling touch and movement. Each onUpdate moves the part, then calls CheckState, which
 * changes state by comparing its position with attachedBounds and that object's first child.
 * onTouchUp settles a preattached part at whichever end is nearer. Detach and Attach swap the
 * parent, the move bounds and the mesh collider, and report progress to the game. onStart must run
 * first, because the detached branch of CheckState reads the cached objZatvornayaRama.
 */
using UnityEngine;
using Assets.Scripts;
namespace Assets.Scripts
{
public class VSSZatvor : DetailController
{
    public  enum State{
        detached,
        preattached,
        attached};
    /// <summary>
    /// Starts attached, so the part begins seated until it is dragged or detached.
    /// </summary>
    public State state = State.attached;

    public GameObject detachedBounds;
    public GameObject attachedBounds;

    public GameObject UdarnikAttached2;
    public GameObject UdarnikVzvod2;
    public GameObject UdarnikVzvod2saved;

    public Transform DetachedParent;
    public Transform AttachedParent;
    public Transform UdarnikPusherPoint;
    VSSZatvornayaRama objZatvornayaRama;

    public AudioClip soundAttach;
    public AudioClip soundConnect;
    public AudioClip soundDetach;

    public override void onStart()
    {
        base.onStart();
        // The cast throws if game is not a VSSGameController.
        objZatvornayaRama = ((VSSGameController)game).ZatvornayaRama;
    }

    public override void onAllDetach()
    {
        Detach();
        GetComponent<Rigidbody>().isKinematic = false;
        base.onAllDetach();
    }


    public override void onAllAttach()
    {
        Attach();
        GetComponent<Rigidbody>().isKinematic = true;
        base.onAllAttach();
    }

    public void DetachByShaking()
    {
        // Moves the part to the attachedBounds origin, which CheckState and onTouchUp treat as the
        // detached end of the track.
        gameObject.transform.position = attachedBounds.transform.position;
        Detach();
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<AudioSource>().PlayOneShot(soundDetach);
    }
    public void Detach()
    {
        state = State.detached;
        moveBoundsObj = detachedBounds;
        gameObject.transform.parent = DetachedParent;
        gameObject.GetComponent<MeshCollider>().enabled = true;  
        game.moveDetachingProgress(10);
    }

    public void Preattach()
    {
        state = State.preattached;
        moveBoundsObj = attachedBounds;
        gameObject.transform.parent = AttachedParent;
        gameObject.GetComponent<MeshCollider>().enabled = false;

    }
    public void Attach()
    {
        state = State.attached;
        moveBoundsObj = attachedBounds;
        gameObject.transform.parent = AttachedParent;
        gameObject.transform.localEulerAngles = toAngle;
        // The first child of attachedBounds is the seated point, so this places the part exactly
        // where CheckState tests for attached.
        gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;
        gameObject.GetComponent<MeshCollider>().enabled = false;
        game.moveAttachingProgress(4);
    }

    void CheckState()
    {
        if (state == State.attached)
        {
            // Dragging a seated part off its seated point drops it back to preattached.
            if (touchedDown)
                if(  gameObject.transform.position!=attachedBounds.transform.GetChild(0).transform.position)
                {
                    Preattach();
                }
        }
        // These are separate ifs, so a part set to preattached above is checked again in the same
        // call.
        if (state == State.preattached)
        {

            // Unity's Vector3 == allows a small tolerance, so reaching either end counts without
            // an exact float match.
            if (gameObject.transform.position == attachedBounds.transform.GetChild(0).transform.position)
            {
                Attach();
                GetComponent<AudioSource>().PlayOneShot(soundAttach);
            }
            if (gameObject.transform.position == attachedBounds.transform.position)
            {
                // Detaches only while moving along negative local z at the detached end.
                if (getLocalMoveDirection().z < 0)
                {
                    Detach();
                    GetComponent<AudioSource>().PlayOneShot(soundDetach);
                }
            }
        }
        if (state == State.detached)
        {
            // Reattaching requires the frame object to be detached, the collider test to pass, and
            // movement along positive local x.
            if (touchedDown)
                if (objZatvornayaRama.state == VSSZatvornayaRama.State.detached)
                {
                    if(isPointCollidesFromCamera(attachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                    if (getLocalMoveDirection().x > 0)
                    {
                            Preattach();
                            GetComponent<AudioSource>().PlayOneShot(soundConnect);
 
                    }
                }
        }
    }

    public override void onTouchUp()
    {
        base.onTouchUp();
        if (state == State.preattached)
        {
            float distanceToAttached = (gameObject.transform.position - attachedBounds.transform.GetChild(0).transform.position).magnitude;
            float distanceToDetached = (gameObject.transform.position - attachedBounds.transform.position).magnitude;
            // Example: 0.3 from the seated point and 0.5 from the detached end gives Attach; a tie
            // also attaches.
            if (distanceToAttached > distanceToDetached)
            {
                Detach();
            }
            else
            {
                Attach();
            }
        }
        // A preattached part has become attached or detached by now, so physics turns on only when
        // it is detached.
        if (state != State.detached)
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
        else
            gameObject.GetComponent<Rigidbody>().isKinematic = false;

        

    }

    public override void onUpdate()
    {
        base.onUpdate();

        if (touchedDown)
        {
            // A held part moves with deltaMove when not detached and with freeMove when detached.
            if (state != State.detached)
                deltaMove(toAngle);
            else
                freeMove(fromAngle);
        }
        else
        {

            if (state != State.detached)
            {
                UdarnikAttached2.transform.position = UdarnikPusherPoint.position;
                // UdarnikVzvod2 follows the pusher point only while the saved position lies at
                // negative local z relative to it; otherwise it goes back to the saved position.
                if (getLocalRelativePosition(UdarnikVzvod2saved.transform.position,UdarnikPusherPoint.position).z < 0)
                {

                    UdarnikVzvod2.transform.position = UdarnikPusherPoint.position;  

                }
                else
                {

                    UdarnikVzvod2.transform.position = UdarnikVzvod2saved.transform.position;  
                }              
            }

        }
        // Runs every frame, whether or not the part is held.
        CheckState();
    }
}
}

/*
 * Runs a part through a drag-driven state machine. Each state method picks which bounds object
 * constrains movement (moveBoundsObj). onUpdate moves the part by touch or by spring and then
 * calls CheckState. CheckState changes state from the sign of the local move direction, exact
 * matches against bounds positions, and the states of sibling parts fetched in onStart. Pulling
 * back in the attached states drives BulletEmmiterObj from magazin to zatvor to emmited and back.
 * Fire sets isFireBack, which onUpdate turns into a recoil spring.
 */
using UnityEngine;
using Assets.Scripts;
namespace Assets.Scripts
{
public class VSSZatvornayaRama : DetailController
{
    public  enum State{
        detached,
        predetached,
        preattached_move,
        attached_reload,
        attached_blocked,
        attached};
    /// <summary>
    /// The sibling references below stay null until onStart runs, so onUpdate, Fire and the state
    /// methods depend on it having run first.
    /// </summary>
    public State state = State.attached;

    public GameObject detachedBounds;
    public GameObject predetachedBounds;
    public GameObject preattachedBounds;
    public GameObject attachedReloadBounds;
    public GameObject attachedBlockedBounds;

    VSSPredohranitel PredohranitelObj;
    BulletEmmiter BulletEmmiterObj;
    VSSUdarnik UdarnikObj;
    VSSZatvor ZatvorObj;
    VSSPrujinaVozvrat PrujinaVozvratObj;
    VSSGazTube GazTubeObj;
    VSSMagazin MagazinObj;
    public Transform BulletPos;
    public Transform BulletOutOfMagazinPos;
    public Transform BulletEmmitPos;

    /// <summary>
    /// Set by Fire and cleared by onTouchDown or when the recoil spring reaches its end bound;
    /// while set, the return spring is suppressed.
    /// </summary>
    public bool isFireBack = false;

    public AudioClip soundConnect;
    public AudioClip soundReload1;
    public AudioClip soundReload2;
    public AudioClip soundRemove;
    public AudioClip soundPreattach;

    /// <summary>
    /// Casts game to VSSGameController each time; any other controller type throws
    /// InvalidCastException.
    /// </summary>
    public override void onStart() {

        base.onStart();
        UdarnikObj = ((VSSGameController)game).Udarnik;
        ZatvorObj = ((VSSGameController)game).Zatvor;
        PrujinaVozvratObj = ((VSSGameController)game).PrujinaVozvrat;
        PredohranitelObj = ((VSSGameController)game).Predohranitel;
        GazTubeObj = ((VSSGameController)game).GazTube;
        BulletEmmiterObj = ((VSSGameController)game).BulletEmmiter;
        MagazinObj = ((VSSGameController)game).Magazin;
    }

    /// <summary>
    /// Non-kinematic so physics takes over the loose part.
    /// </summary>
    public override void onAllDetach()
    {
        Detach();
        GetComponent<Rigidbody>().isKinematic = false;
        base.onAllDetach();
    }


    /// <summary>
    /// Snaps to the attached pose first, then freezes physics.
    /// </summary>
    public override void onAllAttach()
    {
        Attach();
        GetComponent<Rigidbody>().isKinematic = true;
        base.onAllAttach();
    }

    public void Detach()
    {
        state = State.detached;
        moveBoundsObj = detachedBounds;
        game.moveDetachingProgress(9);
    }

    /// <summary>
    /// Entering this state discards whatever BulletEmmiterObj holds, and moves the safety out of
    /// hold by calling Firing.
    /// </summary>
    public void PreAttachMove()
    {
        state = State.preattached_move;
        moveBoundsObj = preattachedBounds;
        BulletEmmiterObj.Unload();
        if(PredohranitelObj.state == VSSPredohranitel.State.hold)
            PredohranitelObj.Firing();            
    }


    public void Predetach()
    {
        state = State.predetached;
        moveBoundsObj = predetachedBounds;
    }
    public void AttachReload()
    {
        state = State.attached_reload;
        moveBoundsObj = attachedReloadBounds;
    }
    public void AttachBlock()
    {
        state = State.attached_blocked;
        moveBoundsObj = attachedBlockedBounds;
        game.moveAttachingProgress(5);
    }


    /// <summary>
    /// Moves within attachedBlockedBounds but sits on that bounds' first child. CheckState treats
    /// leaving or reaching that child as the switch between attached and attached_blocked.
    /// </summary>
    public void Attach()
    {
        state = State.attached;
        moveBoundsObj = attachedBlockedBounds;
        gameObject.transform.localEulerAngles = toAngle;
        gameObject.transform.position = attachedBlockedBounds.transform.GetChild(0).transform.position;
    }

    /// <summary>
    /// Fires only with this part attached, the round on the zatvor, ZatvorObj attached and no round
    /// already fired; isFireBack then starts the recoil in onUpdate.
    /// </summary>
    public void Fire()
    {
        if (state == State.attached)
            if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor)
                if (ZatvorObj.state == VSSZatvor.State.attached)
                    if (!BulletEmmiterObj.isBulletFired())
                    {
                        BulletEmmiterObj.Fire();
                        if (state == State.attached)
                        {
                            isFireBack = true;
                        }
                    }
    }


    /// <summary>
    /// Equality tests use UnityEngine.Vector3 ==, which matches within about 1e-5, so a transition
    /// needs the part to land on the bounds position.
    /// </summary>
    void CheckState()
    {
        if (state == State.attached)
        {
            // Any +x drag off the resting child point starts the pull-back.
            if (getLocalMoveDirection().x>0)
            {
                if (attachedBlockedBounds.transform.GetChild(0).transform.position != gameObject.transform.position)
                {
                    AttachBlock();
                }
            }
        }
        else if (state == State.attached_blocked)
        {
            if (BulletEmmiterObj.state == BulletEmmiter.State.magazin)
            {
                // A round on the magazine moves onto the zatvor once BulletPos passes behind
                // BulletOutOfMagazinPos along local x.
                if (getLocalRelativePosition(BulletPos.position, BulletOutOfMagazinPos.position).x < 0)
                {
                    BulletEmmiterObj.OnZatvor();
                }
            }

            if (attachedBlockedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
            {
                Attach();
                GetComponent<AudioSource>().PlayOneShot(soundReload2);
            }

            // At the blocked bound's own origin, a further +x pull reaches the reload range,
            // unless the safety is in hold.
            if (gameObject.transform.position == attachedBlockedBounds.transform.position)
            {
                if (getLocalMoveDirection().x > 0&&PredohranitelObj.state!=VSSPredohranitel.State.hold)
                {
                    AttachReload();
                    GetComponent<AudioSource>().PlayOneShot(soundReload1);
                }
            }
        }
        else if (state == State.attached_reload)
        {
            if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor)
            {
                // The round is ejected once BulletPos passes BulletEmmitPos.
                if (getLocalRelativePosition(BulletPos.position, BulletEmmitPos.position).x > 0)
                {
                    BulletEmmiterObj.Emmit();
                }
            }
            if (BulletEmmiterObj.state == BulletEmmiter.State.emmited)
            {
                // A new round is fed only with ZatvorObj attached, an attached magazine and
                // ammo_size above zero; otherwise the emitter stays emmited.
                if(ZatvorObj.state==VSSZatvor.State.attached)
                    if (getLocalRelativePosition(BulletPos.position, BulletOutOfMagazinPos.position).x > 0)
                    {
                        if (MagazinObj.state == VSSMagazin.State.attached)
                            if (MagazinObj.ammo_size > 0)
                            {
                                BulletEmmiterObj.OnMagazin();
                            }
                    }
            }

            if (gameObject.transform.position == attachedBlockedBounds.transform.position)
            {
                if (getLocalMoveDirection().x < 0)
                {
                    AttachBlock();
                }
            }
            // The part can leave the reload range only when PrujinaVozvratObj is detached, and
            // only when pulled +x at the reload bound.
            if (getLocalMoveDirection().x > 0&&PrujinaVozvratObj.state==VSSPrujinaVozvrat.State.detached)
                if (attachedReloadBounds.transform.position == gameObject.transform.position)
                {
                    Predetach();
                }
        }
        else if (state == State.predetached)
        {
            // From predetached, a -x drag at the reload bound goes back to attached_reload.
            if (getLocalMoveDirection().x < 0)
                if (attachedReloadBounds.transform.position == gameObject.transform.position)
                {
                    AttachReload();
                }
            if (getLocalMoveDirection().x > 0)
            {
                // Going on to preattached_move also needs +z movement and UdarnikObj detached.
                if (getLocalMoveDirection().z > 0)
                    if (predetachedBounds.transform.position == gameObject.transform.position)
                        if (UdarnikObj.state == VSSUdarnik.State.detached)
                        {
                            PreAttachMove();
                        }
            }
        }
        else if (state == State.preattached_move)
        {
            if(getLocalMoveDirection().x>0)
            if (preattachedBounds.transform.position == gameObject.transform.position)
            {
                // The y angle is rounded to whole degrees before comparing, e.g. 89.7 matches a
                // toAngle.y of 90.
                if(Mathf.Round(gameObject.transform.localEulerAngles.y)==toAngle.y)
                {
                    Detach();
                }
            }
            if (getLocalMoveDirection().x < 0)
            {
                if (getLocalMoveDirection().z < 0)
                    if (predetachedBounds.transform.position == gameObject.transform.position)
                    {
                        Predetach();
                    }
            }
        }
        else if (state == State.detached)
        {                         
                 // A loose part re-enters when dragged -x onto the preattached collider as seen
                 // from the camera, held at fromAngle.y.
                 if (getLocalMoveDirection().x<0)
                 {
                    if(isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y)==fromAngle.y)
                     {
                            PreAttachMove();
                            GetComponent<AudioSource>().PlayOneShot(soundPreattach);
                        }
                 }
            // Shaking the loose part detaches ZatvorObj if it is still in it.
            if (ZatvorObj.state!=VSSZatvor.State.detached)
            if(game.mtCtrl.isShaking(gameObject))
            {
                ZatvorObj.DetachByShaking();
            }
        }

    }

    public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
    {
        base.onTouchDown(touch_position, pivot_point,touchIndex);
        isFireBack = false;
    }

    /// <summary>
    /// Released in an attached-family state it stays kinematic. Released mid-insertion it falls
    /// back to detached.
    /// </summary>
    public override void onTouchUp()
    {
        base.onTouchUp();
        if (state == State.predetached || state == State.attached_reload || state == State.attached_blocked || state == State.attached)
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
        else if (state == State.preattached_move)
        {
            Detach();
        }

    }

    public override void onUpdate()
    {
        base.onUpdate();

        // Only a detached part moves freely; every other state moves within moveBoundsObj.
        if (touchedDown)
        {
            if (state == State.detached)
                freeMove(fromAngle);
            else
                deltaMove(toAngle);
        }
        else
        {

            if (state == State.attached_reload||state==State.attached_blocked)
            {
                if(!isFireBack)
                    if(PrujinaVozvratObj.state==VSSPrujinaVozvrat.State.attached)
                        springMove(-transform.parent.right * Time.deltaTime * 10f * game.TimeScale, toAngle);
            }

            if(isFireBack)
            {
                if (state == State.attached || state == State.attached_reload || state == State.attached_blocked)
                {
                    // The recoil step is twice the return spring, 0.4 units in the same example,
                    // and points +parent.right.
                    springMove(transform.parent.right * Time.deltaTime * 20f*game.TimeScale, toAngle);
                    // With GazTubeObj attached, recoil ends at the reload bound and cocks
                    // UdarnikObj via Vzvod. Without it, recoil ends at the blocked bound and
                    // nothing is cocked.
                    if (GazTubeObj.state == VSSGazTube.State.attached)
                    {
                        if (gameObject.transform.position == attachedReloadBounds.transform.position)
                        {
                            isFireBack = false;
                            UdarnikObj.Vzvod();
                        }
                    }
                    else
                    {
                        if (gameObject.transform.position == attachedBlockedBounds.transform.position)
                        {
                            isFireBack = false;
                        }
                    }
                }
            }
        }
        // Runs after movement so the transitions see this frame's position.
        CheckState();
    }
}
}

/*
 * Models a GP30 grenade that goes through four states: detached, attached_move (in the barrel,
 * sliding), attached (seated) and firing. Each state change sets which bounds object limits
 * movement, the parent transform and whether the mesh collider is active. CheckState runs at the
 * end of every onUpdate and changes state from the drag direction along local x and from reaching
 * bounds positions, and loading requires the GP30 itself to be attached. The trigger calls TryFire
 * and the pusher calls BushByGP30Pusher; after firing, the grenade flies while untouched until it
 * leaves SkyBounds, then explodes and returns to RestartPos detached.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class AKS74GP30VOG25 : DetailController {
        public enum State { detached, attached_move, attached, firing };
        public State state = State.detached;
        public GameObject detachedBounds;
        public GameObject preattachedBounds;
        public GameObject attachedBounds;
        public GameObject PushedPos;
        public GameObject SkyBounds;
        public AudioClip soundAttach;
        public AudioClip soundDetach;
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public AudioClip soundExplosion;
        public Transform AttachedParent;
        public Transform DetachedParent;
        public Transform RestartPos;
        /// <summary>
        /// Composed onto the current rotation each flight frame and approached by at most
        /// Time.deltaTime degrees.
        /// </summary>
        public Quaternion SwirlDeltaAngle;

        AKS74GP30 GP30Obj;
        public AKS74FlameEmmiterGP30 FlameEmitterObj;
        public FireShaker FireShakerObj;

        public override void onStart() {
            base.onStart();
            GP30Obj = ((AKS74GameController)game).GP30Obj;
        }
        public override void onAllDetach() {
            // Both the detach-all and the attach-all paths leave the grenade detached and under
            // physics.
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach() {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllAttach();
        }

        private void RestartPosition()
        {
            // Does anything only in flight, from the SkyBounds exit check.
            if (state == State.firing)
            {
                onAllDetach();
                transform.position = RestartPos.position;
            }
        }

        public void BushByGP30Pusher()
        {
            // Leaves the grenade in attached_move at PushedPos, not seated, and kinematic so it
            // holds there.
            AttachMove();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            transform.position = PushedPos.transform.position;
        }
        public void DetachByGP30() {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            transform.position = preattachedBounds.transform.position;
        }

        public void Detach() {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            gameObject.transform.parent = DetachedParent;
            // The collider is enabled only in the detached state; the other states turn it off.
            gameObject.GetComponent<MeshCollider>().enabled = true;
        }
        public void AttachMove() {
            state = State.attached_move;
            moveBoundsObj = preattachedBounds;
            gameObject.transform.parent = AttachedParent;
            gameObject.GetComponent<MeshCollider>().enabled = false;
        }
        public void Attach() {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            gameObject.transform.parent = AttachedParent;
            gameObject.GetComponent<MeshCollider>().enabled = false;
            // Snaps to the seat, the first child of attachedBounds, then onTouchUp makes it
            // kinematic because the state is no longer detached.
            gameObject.transform.localEulerAngles = fromAngle;
            gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;
            onTouchUp();
        }

        public void TryFire(){
            // Only a seated grenade fires; a pull in any other state is ignored here.
            if (state == State.attached)
            {
                state = State.firing;
                // SkyBounds becomes the movement limit, and leaving its collider ends the flight.
                moveBoundsObj = SkyBounds;
                gameObject.GetComponent<MeshCollider>().enabled = false;
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
                FlameEmitterObj.Fire();
                FireShakerObj.Shake(5f);
            }
        }

        void CheckState()
        {
            if (state == State.detached)
            {
                // Loading needs all three: dragging toward local +x, a point inside the
                // preattached collider as seen from the camera, and an attached GP30.
                if (getLocalMoveDirection().x > 0 && isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider>(), gameObject.transform.position) && (GP30Obj.state == AKS74GP30.State.attached))
                {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundConnect);
                }
            }

            if (state == State.attached_move)
            {
                if (getLocalMoveDirection().x < 0 && preattachedBounds.transform.position == gameObject.transform.position)
                {
                    Detach();
                    GetComponent<AudioSource>().PlayOneShot(soundDetach);
                }
                // Seating needs the attachedBounds point reached while still pushing toward +x.
                if ((attachedBounds.transform.position == gameObject.transform.position))
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    }
                }
            }

            if (state == State.attached)
            {
                // This needs x below 0 and seating needed x above 0, so a grenade seated earlier
                // in this call is not unseated in the same call.
                if (getLocalMoveDirection().x < 0 && attachedBounds.transform.position == gameObject.transform.position)
                {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                }
            }
        }
        public override void onTouchUp()
        {
            base.onTouchUp();
            if (state != State.detached)
            {
                // Keeps a loaded grenade fixed in the barrel on release, while a detached one
                // stays under physics.
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }
        public override void onUpdate() {
            base.onUpdate();
            if (touchedDown) {
                if (state == State.detached)
                {
                    freeMove(toAngle);                    
                }
                else
                {
                    deltaMove(fromAngle);
                }
            }
            else
            {
                if (state == State.firing)
                {
                    // Flight moves along the parent's negative right axis at 20 times deltaTime
                    // per frame.
                    springMove(-transform.parent.right * 20 * Time.deltaTime, transform.localEulerAngles);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, transform.rotation * SwirlDeltaAngle, Time.deltaTime);
                    // Tests the collider's world bounding box, not its exact shape.
                    if (!SkyBounds.GetComponent<Collider>().bounds.Contains(transform.position))
                    {
                        // RestartPosition runs before the sound, so the explosion plays from the
                        // reset position.
                        RestartPosition();
                        GetComponent<AudioSource>().PlayOneShot(soundExplosion);
                    }
                }
            }
            CheckState();
        }
    }
}

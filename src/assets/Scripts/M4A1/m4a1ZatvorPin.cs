/*
 * Handles the same three-state touch part as m4a1Zatvor, but linked to it: seating or removing
 * this pin moves an attached m4a1Zatvor to its with-pin or without-pin pose. This part slides
 * along local z. It can only be inserted while the ZatvornayaRama and Udarnik are detached and the
 * Zatvor is attached. On release a preattached pin is always seated. m4a1ZatvornayaRama.Fire marks
 * a jam on any shot taken while this pin is not attached.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class m4a1ZatvorPin : DetailController
    {
        /// <summary>
        /// All three references come from the m4a1GameController in onStart. CheckState and Detach
        /// read them without checks.
        /// </summary>
        private m4a1ZatvornayaRama objZatvornayaRama;
        private m4a1Zatvor ZatvorObj;
        private m4a1Udarnik UdarnikObj;
        public GameObject detachedBounds;
        public GameObject attachedBounds;

        public Transform DetachedParent;
        public Transform AttachedParent;

        public AudioClip soundAttach;
        public AudioClip soundConnect;
        public AudioClip soundDetach;

        public enum State { detached, preattached, attached };
        public State state = State.attached;

        public override void onStart()

        {
            base.onStart();
            objZatvornayaRama = ((m4a1GameController)game).ZatvornayaRamaObj;
            ZatvorObj = ((m4a1GameController)game).ZatvorObj;
            UdarnikObj = ((m4a1GameController)game).UdarnikObj;
        }

        public override void onAllDetach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;

            gameObject.transform.parent = DetachedParent;

            gameObject.GetComponent<MeshCollider>().enabled = true;
            gameObject.GetComponent<Rigidbody>().isKinematic = false;

            base.onAllDetach();
        }

        /// <summary>
        /// Bulk reset to the same pose Attach uses (the first child of attachedBounds with
        /// toAngle), without moving the Zatvor, playing a sound or reporting progress.
        /// </summary>
        public override void onAllAttach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;

            gameObject.transform.parent = AttachedParent;
            gameObject.transform.localEulerAngles = toAngle;
            gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;


            gameObject.GetComponent<MeshCollider>().enabled = false;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }

        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;

            gameObject.transform.parent = DetachedParent;

            gameObject.GetComponent<MeshCollider>().enabled = true; 

            // Only an attached Zatvor is moved. It shifts to the pose it has without the pin.
            if (ZatvorObj.state == m4a1Zatvor.State.attached)
            {
                ZatvorObj.AttachWithoutPin();
            }

            GetComponent<AudioSource>().PlayOneShot(soundDetach);
        }

        public void Preattach()
        {
            state = State.preattached;
            moveBoundsObj = attachedBounds;

            gameObject.transform.parent = AttachedParent;
            gameObject.GetComponent<MeshCollider>().enabled = false;

            GetComponent<AudioSource>().PlayOneShot(soundConnect);
        }

        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;

            gameObject.transform.parent = AttachedParent;
            gameObject.transform.localEulerAngles = toAngle;
            gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;

            gameObject.GetComponent<MeshCollider>().enabled = false;

            // The Zatvor is put back into its with-pin pose each time the pin is seated.
            if (ZatvorObj.state == m4a1Zatvor.State.attached)
            {
                ZatvorObj.AttachWithPin();
            }

            GetComponent<AudioSource>().PlayOneShot(soundAttach);
            // Progress is reported on every Attach call, whether it comes from CheckState or from
            // release.
            game.moveAttachingProgress(1);
        }

        private void CheckState()
        {
            // prеattach
            
            if (state == State.attached)
            if (touchedDown)
            if (gameObject.transform.position != attachedBounds.transform.GetChild(0).transform.position)
            {
                Preattach();
            }

            if (state == State.preattached)  
            {
                // Between its ends, the pin seats when it reaches the first child of
                // attachedBounds. At attachedBounds itself, a drag with positive z pulls it out.
                if (gameObject.transform.position == attachedBounds.transform.GetChild(0).transform.position)
                {
                    Attach();
                }
                if (gameObject.transform.position == attachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().z > 0)
                    {
                        Detach();
                    }
                }
            }
            
            // attach
            
            if (state == State.detached)
            if (touchedDown)
            if (objZatvornayaRama.state == m4a1ZatvornayaRama.State.detached)
            if (ZatvorObj.state == m4a1Zatvor.State.attached) 
            if (UdarnikObj.state == m4a1Udarnik.State.detached) 
            if (isPointCollidesFromCamera(attachedBounds.GetComponent<Collider>(), gameObject.transform.position))
            {
                // Insertion needs all the checks above plus a drag inside attachedBounds, as seen
                // from the camera, that moves in negative z relative to AttachedParent.
                if (getLocalMoveDirection(AttachedParent).z < 0)
                {
                    Preattach();
                }
            }

        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            if (state == State.preattached)
            {
                // Unlike m4a1Zatvor, release never drops a preattached pin. It always seats it,
                // which also updates the Zatvor pose.
                Attach();
            }

            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            else
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (touchedDown)
            {
                // An attached pin moves with toAngle and a preattached one with fromAngle. A
                // detached pin moves freely with toAngle offset by AttachedParent's local angles.
                if (state == State.attached)
                {

                    deltaMove(toAngle);
                }
                if (state == State.preattached)
                {

                    deltaMove(fromAngle);
                }
                if (state == State.detached)
                {

                    freeMove(toAngle + AttachedParent.localEulerAngles);
                }
            }


            CheckState();
        }
    }
}

/*
 * Models the lower part of the assembly, which turns before it can separate. Its states are
 * attached, attached_rotate (pivoted but not free) and detached (moved freely). While touched,
 * onUpdate rotates or moves it; otherwise it springs it toward a rest angle. Then CheckState runs,
 * and its transitions depend on the drag direction along local z, the current angle, the two
 * m4a1LowerPin states and where ZatvornayaRamaObj sits. Attach, AttachRotate and Detach set the
 * state and angle limits, call ZaderjkaObj.trySetUp and, for the first two, notify kurokObj.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1Lower : DetailController
	{
        public enum State { detached, attached_rotate, attached };
        public State state = State.attached;
        /// <summary>
        /// These angles are compared mostly by their rounded y component, so their y values should
        /// be whole degrees.
        /// </summary>
        public Vector3
            attachAngle,
            rotateBeforeDetachBlockAngle,
            rotateBeforeAttachBlockAngle,
            detachAngle,
            rotateUnblockAngle;
        public AudioClip soundAttach, soundDetach;
        private m4a1LowerPin FrontPinObj, BackPinObj;
        private m4a1Zaderjka ZaderjkaObj;
        private m4a1ZatvornayaRama ZatvornayaRamaObj;
        private m4a1Kurok kurokObj;

        public GameObject attachPoint;

        /// <summary>
        /// These two meshes are swapped into the MeshCollider by SetBoundsWithMag.
        /// </summary>
        public Mesh BoundsWithMag, BoundsWithoutMag;

        public override void onStart()
        {
            base.onStart();
            FrontPinObj = ((m4a1GameController)game).FrontPin;
            BackPinObj = ((m4a1GameController)game).BackPin;
            ZaderjkaObj = ((m4a1GameController)game).ZaderjkaObj;
            ZatvornayaRamaObj = ((m4a1GameController)game).ZatvornayaRamaObj;
            kurokObj = ((m4a1GameController)game).KurokObj;
        }

        public override void onAllDetach()
        {
            // AttachRotate sets the state and notifies the other details first. Then the angle is
            // overwritten with detachAngle and the front pin is pushed in.
            AttachRotate();
            this.transform.localEulerAngles = detachAngle;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            FrontPinObj.Push();
        }

        public override void onAllAttach()
        {
            Attach();
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }

        public void SetBoundsWithMag(bool withMag)
        {
            if (withMag)
            {
                this.GetComponent<MeshCollider>().sharedMesh = BoundsWithMag;
            }
            else
            {
                this.GetComponent<MeshCollider>().sharedMesh = BoundsWithoutMag;
            }
        }

        public void Detach()
        {
            state = State.detached;
            this.gameObject.transform.localEulerAngles = detachAngle;
            ZaderjkaObj.trySetUp();
        }

        public void AttachRotate()
        {
            state = State.attached_rotate;
            this.gameObject.transform.position = attachPoint.transform.position;
            // Sets the limits for the pivoted state. CheckState may later replace fromAngle with
            // rotateBeforeAttachBlockAngle.
            fromAngle = attachAngle;
            toAngle = rotateUnblockAngle;
            ZaderjkaObj.trySetUp();
            // The hammer is told that the lower is detached even though the part is still at
            // attachPoint.
            kurokObj.onLowerDetach();
           
        }

        public void Attach()
        {
            state = State.attached;
            this.gameObject.transform.position = attachPoint.transform.position;
            this.gameObject.transform.localEulerAngles = attachAngle;
            fromAngle = attachAngle;
            toAngle = rotateBeforeDetachBlockAngle;
            ZaderjkaObj.trySetUp();
            kurokObj.onLowerAttach();
      
        }


        /// <summary>
        /// The state blocks are separate ifs, so a state set in one block can be checked again by a
        /// later block in the same call.
        /// </summary>
        private void CheckState()
        {
            if (state == State.attached)
            {
                if (getLocalMoveDirection().z < 0)
                {
                    // The 0.1 degree margin lets the turn count as reaching the limit when the
                    // angle stops slightly short of it.
                    if (this.gameObject.transform.localEulerAngles.y >= rotateBeforeDetachBlockAngle.y - 0.1f &&
                        BackPinObj.state == m4a1LowerPin.State.outed)
                    {
                        // Turning out is allowed only when ZatvornayaRamaObj sits at
                        // attachedPoint2Attached or is detached.
                        if(ZatvornayaRamaObj.transform.position == ZatvornayaRamaObj.attachedPoint2Attached.transform.position 
                            || ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.detached)
                        {
                            AttachRotate();
                            GetComponent<AudioSource>().PlayOneShot(soundDetach);
                            game.moveDetachingProgress(3);
                        }
                    }
                }
            }
            if (state == State.attached_rotate)
            {
                // While ZatvornayaRamaObj is present and away from attachedPoint2Attached, the
                // rest angle becomes rotateBeforeAttachBlockAngle instead of attachAngle.
                if(ZatvornayaRamaObj.state != m4a1ZatvornayaRama.State.detached &&
                    ZatvornayaRamaObj.transform.position != ZatvornayaRamaObj.attachedPoint2Attached.transform.position)
                {
                    fromAngle = rotateBeforeAttachBlockAngle;
                }
                else
                {
                    fromAngle = attachAngle;
                }

                // Separating needs a drag toward negative z, both pins out, and a rounded angle
                // past detachAngle.y.
                if (getLocalMoveDirection().z < 0 && FrontPinObj.state == m4a1LowerPin.State.outed &&
                    BackPinObj.state == m4a1LowerPin.State.outed)
                {
                    if (Mathf.Round(this.gameObject.transform.localEulerAngles.y) > detachAngle.y)
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundDetach);
                    }
                }
                if (getLocalMoveDirection().z > 0)
                {
                    // Attaching needs a drag toward positive z and a rounded angle exactly at
                    // attachAngle.y.
                    if (Mathf.Round(this.gameObject.transform.localEulerAngles.y) == attachAngle.y)
                    {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(soundAttach);
                        game.moveAttachingProgress(5);
                    }
                }
            }
            
            if (state == State.detached)
            {
                if (getLocalMoveDirection().z > 0)
                {
                    // A free part becomes pivoted again only when its angle matches and the camera
                    // test hits attachPoint's collider at its position. It is then set to
                    // detachAngle.
                    if (Mathf.Round(this.gameObject.transform.localEulerAngles.y) == attachAngle.y &&
                        isPointCollidesFromCamera(attachPoint.GetComponent<Collider>(), this.gameObject.transform.position))
                    {
                        AttachRotate();
                        this.gameObject.transform.localEulerAngles = detachAngle;
                        GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    }
                }

            }
            

        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            // A detached part keeps its current Rigidbody setting, while every other state is made
            // kinematic.
            if (state != State.detached)
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                if(state == State.detached)
                {
                    freeMove(attachAngle);
                }
                else
                {
                    Rotate();
                }
                
            }
            else
            {
                if (state == State.attached_rotate)
                {
                    // The pivoted part springs toward detachAngle at 360 degrees per second, but
                    // only while its angle is below detachAngle.
                    if (this.gameObject.transform.localEulerAngles.y < detachAngle.y)
                    {
                        SpringRotate(360 * Time.deltaTime, detachAngle);
                    }
                }
                if (state == State.attached)
                {
                    if (this.gameObject.transform.localEulerAngles.y != fromAngle.y)
                    {
                        SpringRotate(360 * Time.deltaTime, fromAngle);
                    }
                }
            }
            CheckState();
        }



	}
}

/*
 * Handles a hinged part with open and close states. The user rotates it between openAngle and
 * closeAngle, and on release its y angle compared with stateChangeAngle picks the state. While the
 * zatvor is preattached, the close limit follows zatvorToSkobaPusherPoint. Open and Close report
 * detaching or attaching progress to PMGameController according to the zatvor state. Every frame
 * objSkobaPin is moved to SkobaPinPusher and clamped.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_skoba : DetailController
    {
        public enum State
        {
            open,
            close
        };
        public State state;

        public Vector3 openAngle;
        public Vector3 stateChangeAngle;
        public Vector3 closeAngle;

        public AudioClip SoundOpen;
        public AudioClip SoundClose;

        public GameObject zatvorToSkobaPusherPoint;

        protected PM_zatvor objZatvor;

        public DetailController objSkobaPin;
        public GameObject SkobaPinPusher;

        public override void onStart()
        {
            base.onStart();
            objZatvor = ((PMGameController)game).objZatvor;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            Open();
            // Angles are set after the state calls, so a detached skoba rests at stateChangeAngle
            // rather than openAngle.
            gameObject.transform.localEulerAngles = stateChangeAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            Close();
            gameObject.transform.localEulerAngles = closeAngle;
        }

        public void Open()
        {
            state = State.open;
            ((PMGameController)game).moveDetachingProgress(3);
        }

        public virtual void Close()
        {
            state = State.close;

            // Closing reports attaching step 2 only with the zatvor attached, and detaching step 4
            // only with it detached. Other zatvor states report nothing.
            if (objZatvor.state == PM_zatvor.State.attached)
                ((PMGameController)game).moveAttachingProgress(2);
            
            if (objZatvor.state == PM_zatvor.State.detached)
            {
                ((PMGameController)game).moveDetachingProgress(4);
            }
            
        }

        protected float getToZatvorPushPointAngle()
        {
            if (objZatvor.state == PM_zatvor.State.preattached_rotate || objZatvor.state == PM_zatvor.State.preattached_move)
            {
                // Turns the pusher point to face away from this pivot, so its local y gives the
                // bearing. The limit is that plus 5 degrees but never below fromAngle.y; for
                // example, fromAngle.y 10 and a bearing of 20 give 25.
                zatvorToSkobaPusherPoint.transform.rotation = Quaternion.LookRotation(zatvorToSkobaPusherPoint.transform.position - transform.position, transform.parent.up);

                return Mathf.Max(fromAngle.y, zatvorToSkobaPusherPoint.transform.localEulerAngles.y + 5);
            }
            else
                return fromAngle.y;
        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            //если скоба открыта и скоба далеко отведена от упора, то поместить к упору
            if (transform.localEulerAngles.y >= stateChangeAngle.y)
            {
                Open();
                GetComponent<AudioSource>().PlayOneShot(SoundOpen);
            }
            else
            {
                Close();
                GetComponent<AudioSource>().PlayOneShot(SoundClose);
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            // closeAngle.y is recomputed every frame, so the set value is replaced by fromAngle.y
            // or by the zatvor-driven limit.
            closeAngle.y = getToZatvorPushPointAngle();

            if (touchedDown)
                Rotate(openAngle, closeAngle);
            else
            {
                // When open it springs toward stateChangeAngle with a step of 180 times deltaTime;
                // when closed it springs toward closeAngle at twice that step.
                if (state == State.open)
                    SpringRotate(Time.deltaTime * 180f, stateChangeAngle);

                if (state == State.close)
                    SpringRotate(Time.deltaTime * 360f, closeAngle);
            }

            // The pin is placed after the skoba has moved, so it tracks this frame's pose.
            objSkobaPin.transform.position = SkobaPinPusher.transform.position;
            objSkobaPin.keepInBounds();
        }
    }
}

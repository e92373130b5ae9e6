/*
 * Runs a hammer through three states. Cocked (onVzvod) holds it at toAngle. Released springs it
 * toward fromAngle; on landing with the ZatvornayaRama attached, it fires the carrier, counts the
 * shot and switches to onRamaMove. onRamaMove aims it at the carrier's pusher point. Kryuchok
 * calls Release, and Vzvod is public so callers can re-cock it.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Kurok : DetailController
    {
        public override void onStart()
        {
            base.onStart();
        }

        public State state = State.onVzvod;

        public Transform ZatvornayaRamaPusherPos;
        public ZatvornayaRama ZatvornayaRamaObj;
        public AudioClip soundFire;

        public int FireCount = 0;

        public enum State
        {
            onVzvod = 0,
            released = 1,
            onRamaMove = 2
        }

        public override void onAllDetach()
        {
            base.onAllDetach();

            Vzvod();
            FireCount = 0;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();

            RamaMove();
            FireCount = 0;
        }

        public void Vzvod()
        {
            state = State.onVzvod;
        }


        public void RamaMove()
        {
            state = State.onRamaMove;
        }

        public void Release()
        {
            state = State.released;
        }

        public bool isOnFire()
        {
            // True while released and not yet exactly at fromAngle; this is an exact float
            // compare, unlike the rounded check that triggers the shot.
            return state == State.released && !(gameObject.transform.localEulerAngles.y == fromAngle.y);
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (state == State.onRamaMove)
            {
                // The hammer faces the carrier's pusher point, using the parent's up axis as up,
                // so it follows the carrier as it moves.
                gameObject.transform.rotation = Quaternion.LookRotation((ZatvornayaRamaPusherPos.position - gameObject.transform.position).normalized, transform.parent.up);
            }

            if (state == State.released)
            {
                if (gameObject.transform.localEulerAngles.y != fromAngle.y)
                {
                    // Step size scales with game.TimeScale rather than Time.deltaTime.
                    SpringRotate(17 * game.TimeScale, fromAngle);
                }

                // The shot needs the hammer landed (rounded y equals fromAngle) and the carrier
                // attached. Switching to onRamaMove right away stops a second shot on the next
                // frame.
                if (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached
                    && Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                {
                    this.GetComponent<AudioSource>().PlayOneShot(soundFire);
                    RamaMove();
                    ZatvornayaRamaObj.Fire();

                    FireCount++;
                    game.moveDetachingProgress(2);
                }
            }

            if (state == State.onVzvod)
            {
                // A cocked hammer is pinned to toAngle every frame.
                gameObject.transform.localEulerAngles = toAngle;
            }


        }
    }
}

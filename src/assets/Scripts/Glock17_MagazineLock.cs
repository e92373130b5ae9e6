/*
 * Drives the magazine release button. While held, it springs along the parent's up axis toward the
 * first child of its bounds object and pushes an attached magazine. When let go, it creeps back
 * toward the bounds origin at a tenth of that speed. PushOnce jumps straight to the pressed
 * position.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_MagazineLock : DetailController
    {
        override public void onStart()
        {
            base.onStart();
        }
        override public void onAllDetach()
        {
            base.onAllDetach();
        }
        override public void onAllAttach()
        {
            base.onAllAttach();
        }


        public void PushOnce()
        {
            // The bounds object's first child marks the fully pressed position.
            transform.position = moveBoundsObj.transform.GetChild(0).transform.position;
        }
        override public void onUpdate()
        {
            base.onUpdate();

            if (touchedDown && transform.position != moveBoundsObj.transform.GetChild(0).transform.position)
            {
                springMove(transform.parent.up * Time.deltaTime, fromAngle);
                // Push is called on every frame the button is still moving while the magazine is
                // attached, not just once.
                if (((Glock17GameController)game).magazineObj.state == Glock17_magazine.State.attached)
                {

                    ((Glock17GameController)game).magazineObj.Push();
                }
            }
            if (!touchedDown && transform.position != moveBoundsObj.transform.position)
            {
                // The return speed is 0.1 of the press speed.
                springMove(-transform.parent.up * Time.deltaTime * 0.1f, fromAngle);
            }
        }



    }
}

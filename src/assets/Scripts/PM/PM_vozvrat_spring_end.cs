/*
 * Moves the spring end, which follows the spring part while it is dragged and relaxes once
 * released. onSpringTouched copies the spring's motion and swaps moveBoundsObj between
 * squeezedBounds and stretchBounds as the end leaves or returns to the squeezed position.
 * onSpringTouchReleased, with the zatvor detached, springs the end back toward squeezedBounds in
 * the direction matching the current bounds. Otherwise, while the spring is not detached, it snaps
 * the end to the zatvor's VozvratPoint whenever that point lies on the negative local x side of
 * squeezedBounds.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_vozvrat_spring_end : DetailController
    {
        public GameObject squeezedBounds;
        public GameObject stretchBounds;

        private PM_zatvor objZatvor;
        private PM_vozvrat objVozvrat;
        public override void onStart()
        {
            base.onStart();
            objZatvor = ((PMGameController)game).objZatvor;
            objVozvrat = ((PMGameController)game).objVozvrat;
        }

        public void onSpringTouchReleased()
        {
            if (objZatvor.state == PM_zatvor.State.detached)
            {
                if (transform.position != squeezedBounds.transform.position)
                {
                    if (moveBoundsObj == squeezedBounds)
                        springMove(transform.parent.right * Time.deltaTime * 10, fromAngle);

                    if (moveBoundsObj == stretchBounds)
                        springMove(-transform.parent.right * Time.deltaTime * 10, fromAngle);

                }
            }
            else if (objVozvrat.state != PM_vozvrat.State.detached)
            {
                if (getLocalRelativePosition(objZatvor.VozvratPoint.transform.position, squeezedBounds.transform.position).x < 0)
                    transform.position = objZatvor.VozvratPoint.transform.position;
            }
        }

        public void onSpringTouched(PM_vozvrat spring)
        {
            copyMove(spring);

            // At the squeezed position, outward motion switches to stretch bounds and inward
            // motion switches back. The opposite directions mean at most one switch happens per
            // call.
            if (moveBoundsObj == squeezedBounds)
                if (transform.position == squeezedBounds.transform.position)
                    if (getLocalMoveDirection().x > 0)
                        moveBoundsObj = stretchBounds;

            if (moveBoundsObj == stretchBounds)
                if (transform.position == squeezedBounds.transform.position)
                    if (getLocalMoveDirection().x < 0)
                        moveBoundsObj = squeezedBounds;
        }
    }
}

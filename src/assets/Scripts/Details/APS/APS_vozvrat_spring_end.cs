/*
 * Follows APS_vozvrat, which calls one of the two public methods each frame; this class defines no
 * onUpdate of its own. While touched, it copies the spring's motion and switches moveBoundsObj
 * between squeezedBounds and stretchBounds when at the squeezed position, according to the x
 * direction. When released with objZatvor detached, it moves back toward the squeezed position.
 * Otherwise, while the spring is not detached, it snaps to objZatvor.VozvratPoint when that point
 * gives a negative x against squeezedBounds.
 */
using UnityEngine;
namespace Assets.Scripts
{
    public class APS_vozvrat_spring_end : DetailController
    {
        public GameObject squeezedBounds;
        public GameObject stretchBounds;

        APS_zatvor objZatvor;
        APS_vozvrat objVozvrat;
        public override void onStart()
        {
            base.onStart();
            objZatvor = ((APSGameController)game).objZatvor;
            objVozvrat = ((APSGameController)game).objVozvrat;
        }

        public void onSpringTouchReleased()
        {
            if (objZatvor.state == APS_zatvor.State.detached)
            {
                if (transform.position != squeezedBounds.transform.position)
                {
                    if (moveBoundsObj == squeezedBounds)
                    {
                        // Both branches head toward squeezedBounds' position: +parent.right within
                        // squeezedBounds and -parent.right within stretchBounds.
                        springMove(transform.parent.right * Time.deltaTime * 10, fromAngle);
                    }
                    if (moveBoundsObj == stretchBounds)
                    {
                        springMove(-transform.parent.right * Time.deltaTime * 10, fromAngle);
                    }
                }
            }
            else
            {
                if (objVozvrat.state != APS_vozvrat.State.detached)
                {
                    // The x sign from getLocalRelativePosition decides whether the end is pinned
                    // to the point on objZatvor.
                    if (getLocalRelativePosition(objZatvor.VozvratPoint.transform.position, squeezedBounds.transform.position).x < 0)
                    {
                        transform.position = objZatvor.VozvratPoint.transform.position;
                    }
                }
            }
        }

        public void onSpringTouched(APS_vozvrat spring)
        {
            copyMove(spring);
            // The two checks run in order; after a switch to stretchBounds the second needs x < 0,
            // so the switch cannot undo itself in the same frame.
            if (moveBoundsObj == squeezedBounds)
            {
                if (transform.position == squeezedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        moveBoundsObj = stretchBounds;
                    }
                }
            }
            if (moveBoundsObj == stretchBounds)
            {
                if (transform.position == squeezedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        moveBoundsObj = squeezedBounds;
                    }
                }
            }

        }
    }
}

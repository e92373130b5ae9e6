/*
 * Positions a follower part along a column of 20 slots, built at start from moveBoundsObj and its
 * first child, and separately offsets podavatelPositions by one slot when pushed down. Callers
 * choose the placement each frame with moveByBullets or moveByZaderjka and set the push flag with
 * PushUp or PushDown; onUpdate then snaps podavatelPositions down or eases it back up.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class APS_podavatel : DetailController
    {
        public GameObject ZaderjkaPusherPoint;
        public GameObject[] bulletPositions;
        public GameObject podavatelPositions;
        public GameObject podavatelPositionsPushedUp;
        public GameObject podavatelPositionsPushedDown;
           
        private Vector3 oneBulletHigh;
        public bool pushedDownByZatvor;

        public override void onStart()
        {
            base.onStart();
            // One slot is a twentieth of the vector from moveBoundsObj to its first child. Slot i
            // sits 20 - i slots back from that child, e.g. slot 19 one slot back and slot 1
            // nineteen back; bulletPositions[0] is not moved.
            oneBulletHigh = (moveBoundsObj.transform.GetChild(0).transform.position - moveBoundsObj.transform.position) / 20;
            for (int i = 1; i < 20; i++)
            {
                bulletPositions[i].transform.position = moveBoundsObj.transform.GetChild(0).transform.position - oneBulletHigh * (20 - i);              
            }
            // The up position is the starting podavatelPositions; the down position is one slot
            // further along the column.
            podavatelPositionsPushedUp.transform.position = podavatelPositions.transform.position;
            podavatelPositionsPushedDown.transform.position = podavatelPositions.transform.position + oneBulletHigh;
        }

        

        public void moveByZaderjka()
        {
            // The slot positions were fixed at start, so moving the first child to slot 19 does
            // not shift them; the part then goes to ZaderjkaPusherPoint and is bounded.
            moveBoundsObj.transform.GetChild(0).transform.position = bulletPositions[19].transform.position;
            transform.position = ZaderjkaPusherPoint.transform.position;
            keepInBounds();
        }

        public void moveByBullets(int bulletNumber)
        {            
            // bulletNumber indexes bulletPositions directly, so it must lie within the array; no
            // keepInBounds follows.
            transform.position = bulletPositions[bulletNumber].transform.position;
        }

        public void PushUp()
        {
            pushedDownByZatvor = false;
        }

        public void PushDown()
        {
            pushedDownByZatvor = true;
        }

        public override void onUpdate()
        {
            base.onUpdate();            
            // Pushing down is instant, while the return up moves 30 units per second scaled by
            // TimeScale.
            if (pushedDownByZatvor)
            {
                podavatelPositions.transform.position = podavatelPositionsPushedDown.transform.position;
            }
            else
            {
                podavatelPositions.transform.position = Vector3.MoveTowards(podavatelPositions.transform.position, podavatelPositionsPushedUp.transform.position, 30f * Time.deltaTime * ((APSGameController)game).TimeScale);
            }
           
                
           
        }

    }
}

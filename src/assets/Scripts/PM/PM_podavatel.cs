/*
 * Lays out evenly spaced slots from its movement bounds and places the part on them, and moves a
 * second object between pushed-up and pushed-down markers each frame. onStart must run first,
 * since it computes the slot step and fills bulletPositions, which moveByZaderjka and
 * moveByBullets read. PushUp and PushDown only set pushedDownByZatvor, which onUpdate reads.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_podavatel : DetailController
    {
        //координаты соответствуют последней (самой нижней) гнезде для хранения патронов в магазине
        public GameObject ZaderjkaPusherPoint;
        //координаты соответствуют всем гнездам для хранения в магазине, кроме последнего (самого нижнего)
        public GameObject[] bulletPositions;



        public GameObject podavatelPositions;

        public GameObject podavatelPositionsPushedUp;

        public GameObject podavatelPositionsPushedDown;

        private Vector3 oneBulletHigh;

        public bool pushedDownByZatvor;

        public override void onStart()
        {
            base.onStart();

            // One eighth of the vector from moveBoundsObj to its first child. For example, a child
            // 8 units above gives a 1-unit step.
            oneBulletHigh = (moveBoundsObj.transform.GetChild(0).transform.position - moveBoundsObj.transform.position) / 8;

            // Entry 0 keeps its placed position. Slot i is set (8 - i) steps below the first
            // child, so slot 1 is 7 steps below it and slot 7 is 1 step below it. bulletPositions
            // needs at least 8 entries.
            for (var i = 1; i < 8; i++)
            {
                bulletPositions[i].transform.position = moveBoundsObj.transform.GetChild(0).transform.position - oneBulletHigh * (8 - i);
            }
        }

        public void moveByZaderjka()
        {
            // The bound's child is moved to slot 7 before the snap, so keepInBounds clamps against
            // the moved limit.
            moveBoundsObj.transform.GetChild(0).transform.position = bulletPositions[7].transform.position;

            transform.position = ZaderjkaPusherPoint.transform.position;

            keepInBounds();
        }

        public void moveByBullets(int bulletNumber)
        {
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

            // Pushed down, it snaps at once. Released, it moves back toward the pushed-up marker
            // at 15 units times deltaTime, scaled by the controller's TimeScale.
            if (pushedDownByZatvor)
            {
                podavatelPositions.transform.position = podavatelPositionsPushedDown.transform.position;
            }
            else
                podavatelPositions.transform.position = Vector3.MoveTowards(podavatelPositions.transform.position, podavatelPositionsPushedUp.transform.position, 15f * Time.deltaTime * ((PMGameController)game).TimeScale);
        }
    }
}

/*
 * Moves a bullet inside the magazine along a chain of bounds objects in which each parent is the
 * next position up, and the one named buletPosFinish is the top. moveUp advances one link,
 * moveByFollower interpolates along the current link by the follower's progress, and Reload
 * returns the bullet to the bottom. At the top it is hidden or shown according to hideUpperBullet.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_bulletInMagazine : DetailController
    {
        public bool isOutTheMagazine;
        public GameObject startPosition;
        private Transform currentBoundsStart, currentBoundsEnd;

        private void GetOutTheMagazine()
        {
            isOutTheMagazine = true;
            gameObject.SetActive(false);
        }

        public void moveUp()
        {
            // At the top link, moving up removes the bullet from the magazine and deactivates it.
            if (moveBoundsObj.transform.name == "buletPosFinish")
            {
                GetOutTheMagazine();
            }
            else
            {
                // The new segment runs from the current bounds to its parent, which becomes the
                // new bounds.
                currentBoundsStart = moveBoundsObj.transform;               
                currentBoundsEnd = moveBoundsObj.transform.parent;
                moveBoundsObj = moveBoundsObj.transform.parent.gameObject;
            }
        }

        public void Reload()
        {
            moveBoundsObj = startPosition;
            transform.position = startPosition.transform.position;
            // The first segment runs from startPosition's first child to startPosition.
            currentBoundsStart = startPosition.transform.GetChild(0).transform;
            currentBoundsEnd = startPosition.transform;
            isOutTheMagazine = false;
            gameObject.SetActive(true);
        }

        public void moveByFollower(float movePercent, bool hideUpperBullet)
        {
            // Linear interpolation: start (0,0,0), end (0,1,0) and movePercent 0.25 give
            // (0,0.25,0).
            transform.position = currentBoundsStart.position + (currentBoundsEnd.position - currentBoundsStart.position) * movePercent;

            if (hideUpperBullet)
            {
                // Only a top bullet that is still in the magazine is hidden or shown; bullets that
                // have left stay inactive.
                if (moveBoundsObj.transform.name == "buletPosFinish" && !isOutTheMagazine)
                {
                    gameObject.SetActive(false);
                }                
            } 
            if (!hideUpperBullet)
            {
              if (moveBoundsObj.transform.name == "buletPosFinish" && !isOutTheMagazine)
                {
                    gameObject.SetActive(true);
                }                
            }
            
        }
    }
}

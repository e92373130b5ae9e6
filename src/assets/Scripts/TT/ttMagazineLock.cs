/*
 * Moves the magazine release button: while held it is pushed along its parent's up axis toward the
 * pressed end, unlatching a latched magazine through Push, and once released it springs back
 * toward its rest position. PushOnce jumps it to the pressed end, which the magazine calls when
 * latching or unlatching.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ttMagazineLock : DetailController
    {

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {

            base.onAllDetach();
        }

        public override void onAllAttach()
        {

            base.onAllAttach();
        }



        public void PushOnce()
        {
          
            transform.position = moveBoundsObj.transform.GetChild(0).transform.position;
        }

      
        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                if (transform.position != moveBoundsObj.transform.GetChild(0).transform.position)
                {
                    springMove(transform.parent.up * Time.deltaTime, fromAngle);

                    if (((ttGameCtrl)game).magazineObj.state == ttMagazine.State.attached)
                    {
                        ((ttGameCtrl)game).magazineObj.Push();
                    }
                }
           
            }

            if (!touchedDown)
            {    
                if(transform.position != moveBoundsObj.transform.position)
                {
                    // The 0.05 factor makes the return far slower than the press.
                    springMove(-transform.parent.up * Time.deltaTime * 0.05f , fromAngle);                  
                }

            }
          
        }

   
 
    }
}

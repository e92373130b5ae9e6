/*
 * Couples this part to SlideObj: each frame SlideObj is pulled to EndPointObj and bounded, this
 * part turns to face it, and after three passes this part shifts by the remaining gap and is
 * bounded.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class APS_razobshitel : DetailController
    {

        public DetailController SlideObj;
        public DetailController EndPointObj;
        public bool isOn;

        

       
    
        private void Slide()
        {
            SlideObj.transform.position = EndPointObj.transform.position;
            SlideObj.keepInBounds();
            transform.rotation = Quaternion.LookRotation(SlideObj.transform.position - transform.position, transform.parent.up);
        }
        
        public override void onUpdate()
        {
            base.onUpdate();

            Slide();
            Slide();
            Slide();

            transform.position += SlideObj.transform.position - EndPointObj.transform.position;

            keepInBounds();

            
        }

    }
}

/*
 * Controls the Glock17 slide stoper's on or off state and rotates it between onStopAngle, taken
 * from toAngle, and offStopAngle, which is fromAngle with y raised by 1. setUpZaderjka turns it on
 * for an attached magazine with ammo_size 0 and off in the other cases; Glock17_slide calls it
 * when leaving its attachedZaderzkaBounds point. While on, or while touched, the part turns toward
 * onStopAngle when zaderjkaPoint is inside zaderjkaZone, the slide is detached, or a predetached
 * slide is past slidePreDetachStoperPosition, and otherwise toward offStopAngle. Glock17_slide
 * reads isZaderjkaReleased before it leaves attached_zaderzka.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class Glock17_slideStoper : DetailController
    {

        public enum State
        {
            on,
            off
        }

        public State state = State.off;

        Vector3 onStopAngle;
        Vector3 offStopAngle;

        public Transform zaderjkaPoint;

        public Transform slidePreDetachStoperPosition;

        public AudioClip soundOn;

        public Collider zaderjkaZone;

        private Glock17_slide objZatvor;
        private Glock17_magazine objMagazin;
        private Glock17_recoilSpring objVozvrat;
        private Glock17_slide slideObj;

        /// <summary>
        /// Set whenever the part sits at offStopAngle and cleared when soundOn plays, so the sound
        /// plays once per swing from off to on.
        /// </summary>
        private bool isSoundOn;

        public override void onStart()
        {

            base.onStart();

            onStopAngle = toAngle;
            offStopAngle = fromAngle;
            offStopAngle.y += 1;


            objZatvor = ((Glock17GameController)game).slideObj;
            objMagazin = ((Glock17GameController)game).magazineObj;
            objVozvrat = ((Glock17GameController)game).recoilSpringObj;
            slideObj = ((Glock17GameController)game).slideObj;
            
        }

        public override void onAllDetach()
        {

            Off();
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            
            setUpZaderjka();
            base.onAllAttach();
        }



        public void Off()
        {
            state = State.off;
        }

        public void On()
        {
            state = State.on;
        }

        public bool isZaderjkaReleased()
        {
            // Compares the rounded y angle with offStopAngle.y: with fromAngle.y = 10,
            // offStopAngle.y is 11, so 10.6 rounds to 11 and counts as released, while 11.6 rounds
            // to 12 and does not.
            return (Mathf.Round(transform.localEulerAngles.y) <= offStopAngle.y);
        }

        public void setUpZaderjka()
        {
            // An on stoper turns off when the magazine is detached or still has ammo, and either
            // the slide is not on its attachedZaderzkaBounds point or, with no attached magazine,
            // the recoil spring is not attached_deform.
            if (state == State.on)
            {
                if ((objMagazin.state != Glock17_magazine.State.attached) || (objMagazin.ammo_size != 0))
                {
                    if ((!objZatvor.stayOnZaderjka) || ((objMagazin.state != Glock17_magazine.State.attached) && (objVozvrat.state != Glock17_recoilSpring.State.attached_deform)))
                    {
                        Off();
                    }
                }
            }

            // The second check sees the state left by the first, so an attached empty magazine
            // switches an off stoper on in the same call.
            if ((state == State.off)&&(objMagazin.state == Glock17_magazine.State.attached) && (objMagazin.ammo_size == 0))
            {
                On();
            }
        }

        // Update is called once per frame

        public override void onUpdate()
        {
            base.onUpdate();
          
            if (Mathf.Round(transform.localEulerAngles.y) == offStopAngle.y)
            {
                isSoundOn = true;
            }

            if (touchedDown)
            {

                // While touched, both the on and the off branch aim at the same target, so the
                // state does not change where a touch turns the part.
                if (state == State.on)
                {

                    if ((zaderjkaZone.bounds.Contains(zaderjkaPoint.position)) || (objZatvor.state==Glock17_slide.State.detached)
                    || ((objZatvor.state == Glock17_slide.State.predetached) && (slideObj.getLocalRelativePosition(slideObj.transform.position, slidePreDetachStoperPosition.position).x>0)))
                    {
                        Rotate(onStopAngle, fromAngle);
                    }
                    else
                    {
                        Rotate(offStopAngle, fromAngle);
                    }

                }

                if (state == State.off)
                {


                    if ((zaderjkaZone.bounds.Contains(zaderjkaPoint.position)) || (objZatvor.state == Glock17_slide.State.detached)
                    || ((objZatvor.state == Glock17_slide.State.predetached) && (slideObj.getLocalRelativePosition(slideObj.transform.position, slidePreDetachStoperPosition.position).x > 0)))
                    {
                        Rotate(onStopAngle, fromAngle);
                    }
                    else
                    {
                        Rotate(offStopAngle, fromAngle);
                    }

                }
                
                // A touch switches the stoper on only with zaderjkaPoint in the zone, the part
                // turned beyond the released angle, and the recoil spring attached_deform.
                if (state == State.off)
                {
                   
                    if ((zaderjkaZone.bounds.Contains(zaderjkaPoint.position)) && (!isZaderjkaReleased()) && (objVozvrat.state == Glock17_recoilSpring.State.attached_deform))
                    {
                        On();
                    }
                }
            }
            else
            {
               
               

                if (state == State.on)
                {

                    if ((zaderjkaZone.bounds.Contains(zaderjkaPoint.position)) || (objZatvor.state == Glock17_slide.State.detached)
                    || ((objZatvor.state == Glock17_slide.State.predetached) && (slideObj.getLocalRelativePosition(slideObj.transform.position, slidePreDetachStoperPosition.position).x > 0)))
                    {

                        // Untouched and on, SpringRotate gets a step of 720 * Time.deltaTime
                        // toward the same target the touched case would choose.
                        SpringRotate(720 * Time.deltaTime, onStopAngle);
                    }
                    else
                    {
                        SpringRotate(720 * Time.deltaTime, offStopAngle);
                    }

                    // soundOn plays when the rounded y reaches onStopAngle.y while the slide is in
                    // attached_zaderzka.
                    if ((Mathf.Round(transform.localEulerAngles.y) == onStopAngle.y) && (isSoundOn)&&(objZatvor.state==Glock17_slide.State.attached_zaderzka))
                    {
                        GetComponent<AudioSource>().PlayOneShot(soundOn);
                        isSoundOn = false;
                    }
                }
                 
                if(state == State.off)
                {

                    // An off stoper returns toward fromAngle, not offStopAngle.
                    SpringRotate(720 * Time.deltaTime, fromAngle);
                }
            }
        }
    }
}

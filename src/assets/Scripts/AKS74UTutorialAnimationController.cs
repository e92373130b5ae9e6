namespace Assets.Scripts
{
    // the AK's tutorial animations, the AKS-74U's texts
    public class AKS74UTutorialAnimationController : AKTutorialAnimationController
    {
        public override void setDetachingStepAnimation(int step)
        {
            base.setDetachingStepAnimation(step);
            game.guiCtrl.setTutorString(i18nController.AKS74U_Tutor_dis[step]);
        }

        public override void setAttachingStepAnimation(int step)
        {
            base.setAttachingStepAnimation(step);
            game.guiCtrl.setTutorString(i18nController.AKS74U_Tutor_ass[step]);
        }
    }
}

namespace Assets.Scripts
{
    public class AKS74TutorialAnimationController : AKTutorialAnimationController
    {
        public override void setDetachingStepAnimation(int step)
        {
            base.setDetachingStepAnimation(step);
            game.guiCtrl.setTutorString(i18nController.AKS74_Tutor_dis[step]);
        }

        public override void setAttachingStepAnimation(int step)
        {
            base.setAttachingStepAnimation(step);
            game.guiCtrl.setTutorString(i18nController.AKS74_Tutor_ass[step]);
        }
    }
}

/*
 * Adds an Animator at wake-up that runs the assigned controller, then plays the show or hide state
 * by its precomputed hash. Hiding schedules the panel's deactivation for when the hide clip ends.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class GUIPanelAniCtrl
        : MonoBehaviour

    {

        /// <summary>
        /// 动画控制器
        /// </summary>
        public RuntimeAnimatorController aniCtrl;

        /// <summary>
        /// 隐藏面板动画名
        /// </summary>
        public string HideAnimName;

        /// <summary>
        /// 显示面板动画名
        /// </summary>
        public string ShowAnimName;

        //Use Animator.StringToHash to preserve performance

        private int HideAnimHash;
        private int ShowAnimHash;
        private Animator animator;

        void Awake()
        {
            animator = gameObject.AddComponent<Animator>();
            animator.runtimeAnimatorController = aniCtrl;
            HideAnimHash = Animator.StringToHash(HideAnimName);
            ShowAnimHash = Animator.StringToHash(ShowAnimName);
        }

        public void HidePanel()
        {
            animator.Play(HideAnimHash);
            float hideTime = 0;
            foreach (AnimationClip clip in aniCtrl.animationClips)
            {
                // If no clip has this name, hideTime stays 0 and deactivation happens at once;
                // with duplicate names the last match's length wins.
                if (clip.name == HideAnimName) hideTime = clip.length;
            }
            Invoke("Deactivate", hideTime);
        }

        void Deactivate()
        {
            gameObject.SetActive(false);
        }

        public void ShowPanel()
        {
            // Cancelling first stops a hide that is still playing from deactivating the panel
            // right after it is shown again.
            CancelInvoke("Deactivate");
            gameObject.SetActive(true);
            animator.Play(ShowAnimHash);
        }

    }

}

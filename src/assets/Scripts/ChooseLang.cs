/*
 * Language buttons: each one sets the i18nController language, raises the static
 * isStartFromLangChoose flag and loads the Init scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts
{
    public class ChooseLang : MonoBehaviour
    {
        public static bool isStartFromLangChoose;

        public void Russian()
        {
            i18nController.Russian();
            isStartFromLangChoose = true;
            SceneManager.LoadScene("Init");
        }

        public void English()
        {
            i18nController.English();
            isStartFromLangChoose = true;
            SceneManager.LoadScene("Init");
        }
    }
}

using UnityEngine;

namespace Assets.Scripts
{
    // гильза/патрон: модели для стреляного и целого патрона
    public class BulletShell : MonoBehaviour
    {
        public Mesh shellMesh;
        public Mesh bulletMesh;
    }
}

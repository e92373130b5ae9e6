/*
 * Reuses a fixed ring of BulletShell objects. Each EmmitNext takes the next shell in turn and
 * places it at this transform. It sets the fired or unfired mesh and throws the shell along
 * transform.right with an impulse of emmitForce.
 */
using UnityEngine;

namespace Assets.Scripts
{
    // выброс гильз (после выстрела) или целых патронов (при разрядке) по очереди из пула
    public class BulletPool : MonoBehaviour
    {
        public BulletShell[] shells;
        public float emmitForce = 1.0f;

        private int next;

        public void EmmitNext(bool isFired)
        {
            BulletShell shell = shells[next];
            // With three shells, next runs 0, 1, 2, 0, so the oldest shell is reused even if it is
            // still in flight.
            next = (next + 1) % shells.Length;

            shell.gameObject.SetActive(true);
            shell.transform.position = transform.position;
            shell.transform.rotation = transform.rotation;
            shell.GetComponent<MeshFilter>().mesh = isFired ? shell.shellMesh : shell.bulletMesh;

            Rigidbody body = shell.GetComponent<Rigidbody>();
            body.isKinematic = false;
            // The old velocity is cleared so a reused shell starts from rest before the impulse.
            body.velocity = Vector3.zero;
            body.AddForce(transform.right * emmitForce, ForceMode.Impulse);
        }
    }
}

/*
 * Animates the rounds in a magazine. onStart takes every child as a round, hides it, and builds
 * two rows of target slots: positions1 at the first round's height and positions2 at the second's,
 * with rotations alternating so that consecutive slots zig-zag. Reload, ReloadAll and RemoveOne
 * keep ammo_size plus bulletsFired equal to bulletCount minus 2 and set which rounds render. Each
 * frame onUpdate eases the remaining rounds toward their slots, shifting them one slot while the
 * bolt point is inside a zone and the emitter is not in its magazin state, and then places the
 * follower.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augMagazineBullets : MonoBehaviour
    {
        /// <summary>
        /// Replaced in onStart by every child in order. bulletCount is read before the two position
        /// holders are created and parented, so they are not counted as rounds.
        /// </summary>
        public GameObject[] bullets;

        public GameObject[] positions1;

        public GameObject[] positions2;

        private GameObject BulletPositions1;

        private GameObject BulletPositions2;

        /// <summary>
        /// Number of children at onStart. Capacity is bulletCount - 2, so 32 children give 30
        /// rounds.
        /// </summary>
        private int bulletCount;

        /// <summary>
        /// Rounds left, kept within 0..bulletCount - 2 by Reload and RemoveOne.
        /// </summary>
        public int ammo_size;

        /// <summary>
        /// Derived as (bulletCount - 2) - ammo_size. onUpdate starts its visibility toggle and its
        /// movement loop at this index.
        /// </summary>
        public int bulletsFired;

        public BoxCollider SliderToBulletInfluanceZone;

        public BoxCollider SliderToFollowerInfluanceZone;

        public GameObject BoltInfluancePoint;

        private float bullet1Y;

        private float bullet2Y;

        public GameObject FollowerObj;

        public GameObject FollowerPusherPoint;

        public GameObject FollowerNoAmmoPoint;

        /// <summary>
        /// Scratch vector used to copy a round's position and replace its y.
        /// </summary>
        private Vector3 tmpV = Vector3.zero;

        public void onStart()
        {
            this.bulletCount = this.transform.childCount;
            this.bullets = new GameObject[this.bulletCount];
            for (int i = 0; i < this.bulletCount; i++)
            {
                this.bullets[i] = this.transform.GetChild(i).gameObject;
                if (this.bullets[i].GetComponent<Renderer>())
                {
                    // Every round with a Renderer starts hidden; Reload later shows the first
                    // ammo_size of them.
                    this.bullets[i].GetComponent<Renderer>().enabled = false;
                }
            }

            // Needs at least two children, because the heights of rounds 0 and 1 define the two
            // rows.
            this.bullet1Y = this.bullets[0].transform.position.y;
            this.bullet2Y = this.bullets[1].transform.position.y;

            this.BulletPositions1 = new GameObject("BulletPositions1");
            this.BulletPositions1.transform.parent = this.transform;
            this.BulletPositions2 = new GameObject("BulletPositions2");
            this.BulletPositions2.transform.parent = this.transform;

            this.positions1 = new GameObject[this.bulletCount];
            this.positions1[0] = new GameObject("position1");
            this.positions1[0].transform.position = this.bullets[0].transform.position;
            this.positions1[0].transform.rotation = this.bullets[0].transform.rotation;
            this.positions1[0].transform.parent = this.BulletPositions1.transform;
            for (int i = 1; i < this.bulletCount; i++)
            {
                this.positions1[i] = new GameObject("position" + (i + 1));
                this.tmpV = this.bullets[i].transform.position;
                this.tmpV.y = this.bullet1Y;
                this.positions1[i].transform.position = this.tmpV;
                // Row 1 always takes an even round's rotation: even slots use their own round, and
                // odd slots use the one before. For example, slots 2 and 3 both use round 2.
                if (i % 2 == 0)
                {
                    this.positions1[i].transform.rotation = this.bullets[i].transform.rotation;
                }

                if (i % 2 == 1)
                {
                    this.positions1[i].transform.rotation = this.bullets[i - 1].transform.rotation;
                }

                this.positions1[i].transform.parent = this.BulletPositions1.transform;
            }

            this.positions2 = new GameObject[this.bulletCount];
            this.positions2[0] = new GameObject("position1");
            this.positions2[0].transform.position = this.bullets[0].transform.position;
            // Slot 0 of row 2 is round 0 moved to the second row's height, keeping round 0's
            // rotation.
            this.tmpV = this.bullets[0].transform.position;
            this.tmpV.y = this.bullet2Y;
            this.positions2[0].transform.position = this.tmpV;
            this.positions2[0].transform.rotation = this.bullets[0].transform.rotation;
            this.positions2[0].transform.parent = this.BulletPositions2.transform;
            for (int i = 1; i < this.bulletCount; i++)
            {
                this.positions2[i] = new GameObject("position" + (i + 1));
                this.tmpV = this.bullets[i].transform.position;
                this.tmpV.y = this.bullet2Y;
                this.positions2[i].transform.position = this.tmpV;
                // Row 2 mirrors row 1 with odd rounds: slot 2 uses round 1 and slot 3 uses round
                // 3.
                if (i % 2 == 0)
                {
                    this.positions2[i].transform.rotation = this.bullets[i - 1].transform.rotation;
                }

                if (i % 2 == 1)
                {
                    this.positions2[i].transform.rotation = this.bullets[i].transform.rotation;
                }

                this.positions2[i].transform.parent = this.BulletPositions2.transform;
            }
        }

        public void onAllDetach()
        {
        }

        public void onAllAttach()
        {
        }

        public bool ReloadAll()
        {
            // Refills only when below capacity. With 32 children, ammo_size 30 returns false and
            // changes nothing, while 12 reloads to 30.
            if (this.ammo_size < this.bulletCount - 2)
            {
                this.Reload(this.bulletCount - 2);
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Reload(int ammoSize)
        {
            // Clamped, so any request is limited to 0..bulletCount - 2. bulletsFired is the gap:
            // asking for 20 out of a capacity of 30 gives 10 fired.
            this.ammo_size = Mathf.Clamp(ammoSize, 0, this.bulletCount - 2);
            this.bulletsFired = (this.bulletCount - 2) - this.ammo_size;

            // Covers indexes 0 to bulletCount - 2 inclusive, showing the first ammo_size rounds
            // and hiding the rest; children without a Renderer are skipped.
            for (int i = 0; i <= this.bulletCount - 2; i++)
            {
                if (this.bullets[i].GetComponent<Renderer>())
                {
                    if (i < this.ammo_size)
                    {
                        this.bullets[i].GetComponent<Renderer>().enabled = true;
                    }
                    else
                    {
                        this.bullets[i].GetComponent<Renderer>().enabled = false;
                    }
                }
            }
        }

        public void RemoveOne()
        {
            // Clamping after the decrement keeps ammo_size at 0 when already empty, so
            // bulletsFired stays at capacity.
            this.ammo_size--;
            this.ammo_size = Mathf.Clamp(this.ammo_size, 0, this.bulletCount - 2);
            this.bulletsFired = (this.bulletCount - 2) - this.ammo_size;

            // Hides rounds 0 to bulletsFired - 1. No Renderer check is made here, so each of these
            // rounds needs one.
            for (int i = 0; i < this.bulletsFired; i++)
            {
                this.bullets[i].GetComponent<Renderer>().enabled = false;
            }
        }

        public void onUpdate()
        {
            // With ammo, the round at bulletsFired is hidden while the emitter is in its magazin
            // state and shown otherwise; with none it is hidden. At ammo 0, bulletsFired equals
            // bulletCount - 2, which is still a valid index.
            if (this.ammo_size > 0)
            {
                if (augGameCtrl.instance.BulletEmmiterObj.state == augBulletEmmiter.State.magazin)
                {
                    this.bullets[this.bulletsFired].GetComponent<Renderer>().enabled = false;
                }
                else
                {
                    this.bullets[this.bulletsFired].GetComponent<Renderer>().enabled = true;
                }
            }
            else
            {
                this.bullets[this.bulletsFired].GetComponent<Renderer>().enabled = false;
            }

            // addFire shifts every remaining round one slot up the rows while the bolt point is in
            // the bullet zone and the emitter is not in its magazin state.
            int addFire = 0;
            if (this.SliderToBulletInfluanceZone.bounds.Contains(this.BoltInfluancePoint.transform.position))
            {
                if (augGameCtrl.instance.BulletEmmiterObj.state != augBulletEmmiter.State.magazin)
                {
                    addFire = 1;
                }
            }

            // Odd rounds go to row 2 and even rounds to row 1, at slot i - bulletsFired + addFire.
            // With 32 children, 5 fired and addFire 1, round 5 targets positions2[1] and round 30
            // targets positions1[26]. The highest slot reached is bulletCount - 1.
            for (int i = this.bulletsFired; i <= this.bulletCount - 2; i++)
            {
                if (i % 2 == 1)
                {
                    // The factor Time.deltaTime * 30 eases the round a fraction of the way each
                    // frame. Lerp clamps it at 1, so frames longer than about 33 ms snap the round
                    // onto its slot.
                    this.bullets[i].transform.position = Vector3.Lerp(this.bullets[i].transform.position, this.positions2[i - this.bulletsFired + addFire].transform.position, Time.deltaTime * 30);
                    this.bullets[i].transform.rotation = Quaternion.Lerp(this.bullets[i].transform.rotation, this.positions2[i - this.bulletsFired + addFire].transform.rotation, Time.deltaTime * 30);
                }

                if (i % 2 == 0)
                {
                    this.bullets[i].transform.position = Vector3.Lerp(this.bullets[i].transform.position, this.positions1[i - this.bulletsFired + addFire].transform.position, Time.deltaTime * 30);
                    this.bullets[i].transform.rotation = Quaternion.Lerp(this.bullets[i].transform.rotation, this.positions1[i - this.bulletsFired + addFire].transform.rotation, Time.deltaTime * 30);
                }
            }

            // With ammo, the follower rides the pusher point. When empty, it does so only while
            // the bolt point is inside the follower zone, and otherwise it rests at the no-ammo
            // point.
            if (this.ammo_size > 0)
            {
                this.FollowerObj.transform.position = this.FollowerPusherPoint.transform.position;
                this.FollowerObj.transform.rotation = this.FollowerPusherPoint.transform.rotation;
            }
            else
            {
                if (this.SliderToFollowerInfluanceZone.bounds.Contains(this.BoltInfluancePoint.transform.position))
                {
                    this.FollowerObj.transform.position = this.FollowerPusherPoint.transform.position;
                    this.FollowerObj.transform.rotation = this.FollowerPusherPoint.transform.rotation;
                }
                else
                {
                    this.FollowerObj.transform.position = this.FollowerNoAmmoPoint.transform.position;
                    this.FollowerObj.transform.rotation = this.FollowerNoAmmoPoint.transform.rotation;
                }
            }
        }
    }
}

/*
 * Explodes the plane on a hard hit once a two-second start delay has passed. A hit on a
 * Plane-tagged collider faster than CrashSpeed spawns an Explosion parented to the plane. The
 * first such hit shows the popup, cuts the engine and starts the countdown that destroys the
 * plane.
 */
using UnityEngine;
using System.Collections;

namespace Dragon.Code
{
    /// <summary>
    /// only check plane as balance between wheels no colliders is needed.
    /// wheel rigidbodies don't cause physics glitches
    /// </summary>
    public class CollisionChecker : MonoBehaviour
    {
        /// <summary>
        /// Stays false for the first two seconds, so contacts at spawn are ignored.
        /// </summary>
        bool ActivateCollisions = false;
        public GameObject Explosion;
        public GameObject FinalExplosion;
        public float CrashSpeed = 50;

        private float RestartMissionDelay = 2;

        private bool FirstTime = true;
        
        // Use this for initialization
        void Start()
        {

             StartCoroutine(StartDelay());
        }

        // Update is called once per frame
        void Update()
        {

        }

        public IEnumerator StartDelay()
        {
            yield return new WaitForSeconds(2);
            ActivateCollisions = true;
        }

        void OnCollisionEnter(Collision hit)
        {
            if(ActivateCollisions)
            {
                for (int i = 0; i < hit.contacts.Length; i++)
                {
                    // thisCollider is this object's own collider in the contact, so only the
                    // tagged body can crash; other contacts just log.
                    if (hit.contacts[i].thisCollider.tag == "Plane")
                    {
                        // relativeVelocity magnitude is the closing speed; at the default of 50, a
                        // hit at 60 explodes while one at 40 does not.
                        if (hit.relativeVelocity.magnitude > CrashSpeed)
                        {
                            GameObject Obj = (GameObject)Instantiate(Explosion, hit.contacts[i].point, transform.rotation);
                            Obj.transform.parent = transform;
                            
                            // FirstTime makes the restart run only once, even when several
                            // contacts or hits exceed the speed.
                            if (FirstTime)
                            {
                                FirstTime = false;
                                RestartMission();
                            }
                         }
                     }
                     else
                     {
                         Debug.Log("wheels!");
                     }
                }
            }
        }

        private void RestartMission()
        {
			Instantiate(Resources.Load("houseadpop"));
            
			Fuel.FuelTank.CutEngine();
            StartCoroutine(BlowPlaneUp());
        }

        public IEnumerator BlowPlaneUp()
        {
            // Waits RestartMissionDelay, 2 seconds, before the final explosion; Destroy then
            // removes this object along with its parented explosions.
            yield return new WaitForSeconds(RestartMissionDelay);
            Instantiate(FinalExplosion, transform.position, transform.rotation);

            Input_Manager.IM.PlaneExploded();
            AudioController.Play("Explosion_Plane");
            Destroy(gameObject);
        }

        void OnCollisionExit(Collision hit)
        {

        }

        void OnCollisionStay(Collision hit)
        {

        }
    }

}
